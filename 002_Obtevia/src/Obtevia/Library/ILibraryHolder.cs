using Obtevia.Utils;

namespace Obtevia.Library
{
    /// <summary>
    /// A table that holds libraries of items (classifications, materials, calculations, axes) and
    /// is written out whole.
    /// </summary>
    public interface ILibraryHolder : IBinarySerializable
    {
    }
}
