using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    /// <summary>
    /// A table that writes itself to a binary stream, possibly waiting on data it loads lazily.
    /// </summary>
    public interface IAsyncBinarySerializable
    {
        Task SerializeAsync(BinaryWriter writer);
    }
}
