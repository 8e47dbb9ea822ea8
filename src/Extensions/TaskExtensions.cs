/*
 * Lets a caller start a task without awaiting it, routing its exception to an optional handler.
 */
using System;
using System.Threading.Tasks;

namespace LDDC.Extensions
{
    public static class TaskExtensions
    {
        public static async void OnSafeFireAndForget(this Task task, bool continueOnCapturedContext = true,
            Action<Exception> onException = null)
        {
            try
            {
                // With no handler the filter does not match, so the exception escapes this async
                // void method.
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex) when (onException != null)
            {
                onException?.Invoke(ex);
            }
        }
    }
}
