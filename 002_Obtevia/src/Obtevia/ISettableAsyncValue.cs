/*
 * Extends IAsyncValue<T> with Set, which takes the new value by readonly reference.
 */
namespace Obtevia
{
    public interface ISettableAsyncValue<T> : IAsyncValue<T>
    {
        void Set(in T value);
    }
}
