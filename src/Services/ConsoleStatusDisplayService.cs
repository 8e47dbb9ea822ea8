/*
 * Shows progress on the console, either as a percentage rewritten on one line or as a row of dots
 * that grows on a timer until stopped. The dot count and token source are shared by start, stop
 * and the timer loop, so StartDisplayingProgressSimulation must run before
 * StopDisplayingProgressSimulation.
 */
using LDDC.Services.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LDDC.Services
{
    class ConsoleStatusDisplayService : IStatusDisplayService
    {
        CancellationTokenSource simulationTokenSource;
        int progressSimulationLenght;

        public void DisplayPercentageProgress(string comment, int currentIndex, int targetIndex)
        {
            // For example, 3 of 8 gives 37.5, printed as "37.50%". Returning the cursor to column
            // 0 overwrites the previous figure.
            double percentage = Math.Round(((double)currentIndex / (double)targetIndex) * 100, 2);

            Console.SetCursorPosition(0, Console.CursorTop);
            Console.Write($"{comment} - {percentage:00.00}%");

            if (currentIndex == targetIndex)
            {
                Console.Write("\r\n");
            }
        }

        public void DisplayStatusMessage(string message)
        {
            if (message != null)
            {
                Console.WriteLine(message);
            }
        }

        public void StartDisplayingProgressSimulation(int millisecondsInterval = 200)
        {
            progressSimulationLenght = 0;
            simulationTokenSource = new CancellationTokenSource();
            CancellationToken token = simulationTokenSource.Token;

            // The returned task is not awaited, so dots are written in the background while the
            // caller carries on.
            SimulateProgressAsync(millisecondsInterval, token);
        }

        public void StopDisplayingProgressSimulation()
        {
            simulationTokenSource.Cancel();
            for (int i = 0; i < progressSimulationLenght; i++)
            {
                // Backspace, space, backspace erases one dot per step.
                Console.Write("\b \b");
            }
        }

        private async Task SimulateProgressAsync(int interval, CancellationToken cancellationToken)
        {
            do
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                Console.Write('.');
                progressSimulationLenght++;
                // The delay does not take the token, so after Cancel the loop ends at its next
                // check. It also stops by itself after 100 dots.
                await Task.Delay(interval);
            }
            while (progressSimulationLenght < 100);
        }
    }
}
