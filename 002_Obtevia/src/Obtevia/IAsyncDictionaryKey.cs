using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// A key whose equality may need data loaded first: AsyncDictionary buckets keys by
    /// GetHashCode and compares them with AsyncEquals.
    /// </summary>
    public interface IAsyncDictionaryKey
    {
        Task<bool> AsyncEquals(IAsyncDictionaryKey other);
    }
}
