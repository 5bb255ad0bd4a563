/*
 * Shared helpers for the wizard. They dispose and walk the linked chain of pages, run timer-based
 * delays that honour a cancellation token, strip HTML tags, force the default culture by
 * reflection and unwrap exceptions. They also bridge Wintellect AsyncEnumerator iterators with TPL
 * tasks, and these bridge helpers work as a set. FromAsyncEnumerator runs an iterator as a Task.
 * WithAwaiter sends a task's completion to an enumerator and yields 1 for it to wait on.
 * GetTaskResult then dequeues that task and rethrows its fault or cancellation.
 */
namespace Windows.ReplicationUtility
{
    #region

    using System;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;

    using Wintellect.Threading.AsyncProgModel;

    using Windows.ReplicationUtility.InfrastructureLayer.Adapters;

    using Task = System.Threading.Tasks.Task;

    #endregion

    public static class ExtensionMethods
    {
        /// <summary>
        /// Pages are disposed in chain order; an exception from one page stops the rest.
        /// </summary>
        internal static void Dispose(this IEnumerable<IPage> pages)
        {
            foreach (var page in pages)
            {
                page.Dispose();
            }
        }

        /// <summary>
        /// Returns a task that is not yet started. After the delay in milliseconds, the timer
        /// starts it on the given scheduler, unless the token was cancelled first; in that case the
        /// timer is stopped and the task is never started.
        /// </summary>
        internal static Task Delay(this TaskScheduler scheduler, int delay, CancellationToken cancellationToken, Action callback)
        {
            var result = new Task(callback, cancellationToken);

            // Starts as the default value so the timer callback can tell whether Register has
            // assigned it yet. Both lambdas capture the variable itself and so see the later
            // assignment.
            CancellationTokenRegistration registration = new CancellationTokenRegistration();
            Timer timer = null;
            timer = new Timer(
                _ =>
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                    }
                    
                    // Skips disposal when the timer fires before Register below has returned.
                    if (registration != default(CancellationTokenRegistration))
                    {
                        registration.Dispose();
                    }

                    if (cancellationToken.IsCancellationRequested == false)
                    {
                        result.Start(scheduler);
                    }
                }, 
                null, 
                delay, 
                System.Threading.Timeout.Infinite);

            // If the token is already cancelled, Register runs this lambda at once, while
            // registration still holds its default value.
            registration = cancellationToken.Register(() =>
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                    }

                    registration.Dispose();
                });

            return result;
        }

        /// <summary>
        /// Returns a task that completes with true after the delay in milliseconds, or is cancelled
        /// when the token fires first. TrySetResult and TrySetCanceled make whichever happens
        /// second a no-op.
        /// </summary>
        internal static Task Delay(this TaskScheduler scheduler, int delay, CancellationToken cancellationToken)
        {
            var result = new TaskCompletionSource<bool>();

            CancellationTokenRegistration registration = new CancellationTokenRegistration();
            Timer timer = null;
            timer = new Timer(
                _ =>
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                    }

                    if (registration != default(CancellationTokenRegistration))
                    {
                        registration.Dispose();
                    }

                    result.TrySetResult(true);
                }, 
                null, 
                delay, 
                System.Threading.Timeout.Infinite);

            registration = cancellationToken.Register(() =>
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                    }

                    registration.Dispose();

                    result.TrySetCanceled();
                });

            return result.Task;
        }

        /// <summary>
        /// Removes every tag except those starting with "br", then turns "&lt;br/&gt;" into a
        /// newline. For example "a&lt;b&gt;x&lt;/b&gt;&lt;br/&gt;y" becomes "ax", a newline and
        /// "y". "&lt;br&gt;" and "&lt;br /&gt;" survive unchanged, and null gives an empty string.
        /// </summary>
        public static string FromHtml(this String html)
        {
            var text = string.IsNullOrEmpty(html) ? string.Empty : Regex.Replace(html, "<(?!br)[^>]*>", string.Empty, RegexOptions.Compiled);
            return text.Replace("<br/>", Environment.NewLine);
        }

        /// <summary>
        /// Writes CultureInfo's private static default-culture fields through reflection, so
        /// threads that never set a culture pick up this one. InvokeMember throws
        /// MissingFieldException if those field names do not exist.
        /// </summary>
        public static void SetDefaultCultureForAllThreads(this Thread thread, CultureInfo culture)
        {
            var type = typeof(CultureInfo);

            type.InvokeMember(
                "s_userDefaultCulture", BindingFlags.SetField | BindingFlags.Static | BindingFlags.NonPublic,
                null, culture, new object[] { culture });
            type.InvokeMember(
                "s_userDefaultUICulture", BindingFlags.SetField | BindingFlags.Static | BindingFlags.NonPublic,
                null, culture, new object[] { culture });
        }

        /// <summary>
        /// Follows InnerException links to the innermost exception: if A wraps B and B wraps C, the
        /// result is C. Only the single InnerException is followed, so for AggregateException only
        /// its first inner exception is taken.
        /// </summary>
        public static Exception GetBaseInnerException(this Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            while (true)
            {
                var innerException = exception.InnerException;
                if (innerException == null)
                {
                    return exception;
                }

                exception = innerException;
            }
        }

        public static Task FromAsyncEnumerator(this AsyncEnumerator ae, Func<AsyncEnumerator, IEnumerator<int>> asyncMethod)
        {
            // A new enumerator is created and handed to asyncMethod. The iterator's body does not
            // run until BeginExecute advances it.
            var localAe = new AsyncEnumerator();

            return Task.Factory.FromAsync<IEnumerator<int>>(
                localAe.BeginExecute,
                localAe.EndExecute,
                asyncMethod(localAe),
                null);
        }

        public static Task<T> FromAsyncEnumerator<T>(this AsyncEnumerator ae, Func<AsyncEnumerator<T>, IEnumerator<int>> asyncMethod)
        {
            var localAe = new AsyncEnumerator<T>();

            return Task.Factory.FromAsync<IEnumerator<int>, T>(
                localAe.BeginExecute,
                (asyncResult) => localAe.EndExecute(asyncResult),
                asyncMethod(localAe),
                null);
        }

        /// <summary>
        /// When the task completes, the continuation passes it, as an IAsyncResult, to the callback
        /// from ae.End(), which queues it on the enumerator. The returned 1 is meant for "yield
        /// return", so the iterator resumes after that one operation.
        /// </summary>
        public static int WithAwaiter(this Task task, AsyncEnumerator ae)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            task.ContinueWith(t => ae.End()(t), TaskContinuationOptions.ExecuteSynchronously);

            return 1;
        }

        public static int WithAwaiter<T>(this Task<T> task, AsyncEnumerator<T> ae)
        {
            task.ContinueWith(t => ae.End()(t), TaskContinuationOptions.ExecuteSynchronously);
            return 1;
        }

        /// <summary>
        /// Checks for enumerator cancellation before dequeuing. A fault is rethrown as the first
        /// inner exception of the flattened AggregateException.
        /// </summary>
        public static void GetTaskResult(this AsyncEnumerator ae)
        {
            if (ae.IsCanceled())
            {
                throw new OperationCanceledException();
            }

            var task = (Task)ae.DequeueAsyncResult();

            if (task.IsFaulted)
            {
                throw task.Exception.Flatten().InnerException;
            }

            if (task.IsCanceled)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Dequeues the completed Task&lt;T&gt; and rethrows its fault or cancellation in the same
        /// way. Unlike the other overload, it does not check ae.IsCanceled first.
        /// </summary>
        public static T GetTaskResult<T>(this AsyncEnumerator ae)
        {
            var task = (Task<T>)ae.DequeueAsyncResult();

            if (task.IsFaulted)
            {
                throw task.Exception.Flatten().InnerException;
            }
            if (task.IsCanceled)
            {
                throw new OperationCanceledException();
            }
            return task.Result;
        }

        /// <summary>
        /// Yields pages by following NextPage links until one is null. A null first page yields
        /// nothing, and the links must end in null for the walk to finish.
        /// </summary>
        internal static IEnumerable<IPage> GetPages(this IPage firstPage)
        {
            while (firstPage != null)
            {
                yield return firstPage;
                firstPage = firstPage.ViewModel.NextPage;
            }
        }
    }
}
