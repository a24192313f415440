/*
 * Disposes the held Value when the garbage collector finalizes this wrapper; a null Value is
 * skipped.
 */
using System;

namespace Obtevia
{
    public class DisposeOnFinalize<T> where T : IDisposable
    {
        public T Value;

        public DisposeOnFinalize(T disposable)
        {
            Value = disposable;
        }

        ~DisposeOnFinalize()
        {
            Value?.Dispose();
        }
    }
}
