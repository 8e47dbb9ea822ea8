/*
 * Contract for reporting status text, percentage progress from two indexes, and simulated progress
 * ticking at an interval.
 */
namespace LDDC.Services.Interfaces
{
    public interface IStatusDisplayService
    {
        void DisplayStatusMessage(string message);
        void DisplayPercentageProgress(string comment, int currentIndex, int targetIndex);
        void StartDisplayingProgressSimulation(int millisecondsInterval = 200);
        void StopDisplayingProgressSimulation();
    }
}
