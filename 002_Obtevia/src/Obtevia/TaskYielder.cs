using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// Gives the thread back for a moment inside long asynchronous loops. By default the loop goes
    /// on in the caller's context (like Task.Yield); with false it goes on on the thread pool, so a
    /// busy main thread is not needed to continue.
    /// </summary>
    public static class TaskYielder
    {
        public readonly struct YieldAwaitable : ICriticalNotifyCompletion
        {
            private readonly bool _continueOnCapturedContext;

            public YieldAwaitable(bool continueOnCapturedContext)
            {
                _continueOnCapturedContext = continueOnCapturedContext;
            }

            public YieldAwaitable GetAwaiter() => this;

            public bool IsCompleted => false;

            public void OnCompleted(Action continuation)
            {
                if (_continueOnCapturedContext)
                    Task.Yield().GetAwaiter().OnCompleted(continuation);
                else
                    ThreadPool.QueueUserWorkItem(state => ((Action)state)(), continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                if (_continueOnCapturedContext)
                    Task.Yield().GetAwaiter().UnsafeOnCompleted(continuation);
                else
                    ThreadPool.UnsafeQueueUserWorkItem(state => ((Action)state)(), continuation);
            }

            /// <summary>
            /// Whether the continuation ran in the caller's context.
            /// </summary>
            public bool GetResult() => _continueOnCapturedContext;
        }

        public static YieldAwaitable Yield(bool continueOnCapturedContext = true) => new YieldAwaitable(continueOnCapturedContext);
    }
}
