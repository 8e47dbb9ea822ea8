/*
 * Writes progress-bar value, progress-bar text and status message onto one shared
 * AppProgressViewModel. Callers either report real progress through DisplayPercentageProgress, or
 * bracket a long operation with StartDisplayingProgressSimulation and
 * StopDisplayingProgressSimulation, which run a background loop stepping the bar from 0 to 100.
 * The CancellationTokenSource field is the only state linking start and stop. Each start cancels
 * any earlier loop before launching a new one.
 */
using LDDC.GUI.ViewModels;
using LDDC.Services.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LDDC.GUI.Services
{
    public class GuiStatusDisplayService : IStatusDisplayService
    {
        private readonly AppProgressViewModel vmAppProgress;
        private CancellationTokenSource pbCancellationTokenSource;

        public GuiStatusDisplayService(AppProgressViewModel vmAppProgress)
        {
            this.vmAppProgress = vmAppProgress;
        }

        public void DisplayPercentageProgress(string comment, int currentIndex, int targetIndex)
        {
            // The division is done in double, so a zero targetIndex gives Infinity or NaN instead
            // of an exception; e.g. 3 of 8 gives 0.375 * 100 = 37.5.
            var percentage = Math.Round((double)(currentIndex) / (double)(targetIndex) * 100, 2);

            vmAppProgress.ProgressBarValue = percentage;
            // The "00.00" format pads to two integer digits, so 37.5 shows as "37.50%", 5 as
            // "05.00%" and 100 as "100.00%".
            vmAppProgress.ProgressBarText = $"{percentage:00.00}%";

            vmAppProgress.StatusBarMessage = comment;
        }
        public void DisplayStatusMessage(string message)
        {
            vmAppProgress.StatusBarMessage = message ?? string.Empty;
        }
        public void StartDisplayingProgressSimulation(int millisecondsInterval = 200)
        {
            // Cancelling the previous loop first stops two loops from writing the bar at the same
            // time.
            if (pbCancellationTokenSource != null &&
                !pbCancellationTokenSource.IsCancellationRequested)
            {
                pbCancellationTokenSource.Cancel();
            }

            pbCancellationTokenSource = new CancellationTokenSource();
            // The task is not awaited, so this method returns at once while the loop keeps
            // running.
            SimulateProgressAsync(millisecondsInterval, pbCancellationTokenSource.Token);

            vmAppProgress.ProgressBarText = "In progress...";
        }
        public void StopDisplayingProgressSimulation()
        {
            // The loop only checks the token after its current delay ends, then exits without
            // writing another value, so the reset below stays in place.
            pbCancellationTokenSource?.Cancel();

            vmAppProgress.ProgressBarValue = 0;
            vmAppProgress.ProgressBarText = string.Empty;
        }

        private async Task SimulateProgressAsync(int millisecondsInterval = 200, CancellationToken token = default)
        {
            vmAppProgress.ProgressBarValue = 0;

            // Steps 0 through 100 make 101 values; at 200 ms each the bar reaches 100 after about
            // 20 seconds and stays there until stopped.
            for (int i = 0; i <= 100; i++)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                vmAppProgress.ProgressBarValue = i;
                await Task.Delay(millisecondsInterval);
            }
        }
    }
}
