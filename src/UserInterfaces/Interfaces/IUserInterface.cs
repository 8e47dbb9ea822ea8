/*
 * Internal contract for a user interface that can be shown.
 */
namespace LDDC.UserInterfaces.Interfaces
{
    interface IUserInterface
    {
        void Show();
    }
}
