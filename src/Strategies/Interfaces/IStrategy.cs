/*
 * Contract for a unit of work run through Execute.
 */
namespace LDDC.Strategies.Interfaces
{
    public interface IStrategy
    {
        void Execute();
    }
}
