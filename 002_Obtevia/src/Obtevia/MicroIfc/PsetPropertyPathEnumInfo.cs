/*
 * Looks up property info for a PsetPropertyPathEnum value, using its number as an index into a
 * static array.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PsetPropertyPathEnum;

namespace Obtevia.MicroIfc
{
    public static partial class PsetPropertyPathEnumInfo
    {
        private static readonly PropertyTable.PropertyInfo[] _lut;

        public static PropertyTable.PropertyInfo Info(PsetPropertyPathEnum value)
        {
            // A value past the array's end throws IndexOutOfRangeException.
            return _lut[(ushort)value];
        }
    }
}
