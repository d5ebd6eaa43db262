using System;
using System.Threading.Tasks;

namespace NordaLix.Utils
{
    public static class AsyncHelpers
    {
        /// <summary>
        /// Runs the task on the thread pool and blocks until it ends, so continuations never need
        /// the blocked (possibly UI) thread and cannot deadlock on it.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> task)
        {
            return Task.Run(task).GetAwaiter().GetResult();
        }
    }
}
