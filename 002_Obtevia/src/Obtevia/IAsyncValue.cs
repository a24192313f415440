using System;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// A value that may have to be computed or loaded before use. Get computes it on first use;
    /// TryGetReadyValue only reports a value already there; TryResetToGenerator drops a computed
    /// value so the next Get computes it again, where the value allows that.
    /// </summary>
    public interface IAsyncValue<T>
    {
        event Action<T> ValueCalculated;

        event Action<T> ValueWillReset;

        ValueTask<T> Get();

        bool TryGetReadyValue(out T value);

        bool TryResetToGenerator();
    }
}
