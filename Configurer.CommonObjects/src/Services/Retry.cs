using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Configurer.CommonObjects.Services
{
    public static class Retry
    {
        /// <summary>
        /// Runs the action until it succeeds, at most <paramref name="maxAttemptCount"/> times with
        /// <paramref name="retryInterval"/> between tries; when every try fails, throws an
        /// <see cref="AggregateException"/> of all the failures.
        /// </summary>
        public static async Task<T> Do<T>(Func<Task<T>> action, TimeSpan retryInterval, int maxAttemptCount)
        {
            var exceptions = new List<Exception>();
            for (var attempt = 0; attempt < maxAttemptCount; attempt++)
            {
                if (attempt > 0)
                {
                    await Task.Delay(retryInterval);
                }

                try
                {
                    return await action();
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            throw new AggregateException(exceptions);
        }
    }
}
