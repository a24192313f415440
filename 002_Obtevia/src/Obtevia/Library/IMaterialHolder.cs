/*
 * Gives MaterialTable materials by LibraryDataId lookup, or as an enumerable of all materials.
 */
using System.Collections.Generic;

namespace Obtevia.Library
{
    public interface IMaterialHolder
    {
        MaterialTable.Material GetMaterial(LibraryDataId id);
        IEnumerable<MaterialTable.Material> Materials { get; }
    }
}
