/*
 * Maps each Obtevia property path to its PropertyInfo by direct table lookup. Name and QueryString
 * are both single-valued IfcLabel string properties marked supported, and slot 0 holds a default
 * entry.
 */
using System;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    internal static class ObteviaPropertyPathEnumInfo
    {
        /// <summary>
        /// Indexed by the numeric value of ObteviaPropertyPathEnum, with slot 0 default, so the
        /// order of entries must follow the enum.
        /// </summary>
        private static readonly PropertyTable.PropertyInfo[] _lut = new[] {
            default(PropertyTable.PropertyInfo),
            PropertyTable.PropertyInfo.CreateRegular(
                new ReadOnlyCollection<string>(new string[]{"Name"}),
                PropertyTable.PropertyType.Single,
                default,
                DefinedTypeEnum.IfcLabel,
                PropertyTable.AtomicType.String,
                PropertyTable.SupportEnum.Supported,
                FullPropertyPathId.Null),
            PropertyTable.PropertyInfo.CreateRegular(
                new ReadOnlyCollection<string>(new string[]{"QueryString"}),
                PropertyTable.PropertyType.Single,
                default,
                DefinedTypeEnum.IfcLabel,
                PropertyTable.AtomicType.String,
                PropertyTable.SupportEnum.Supported,
                FullPropertyPathId.Null)
        };

        /// <summary>
        /// The cast value is used as the array index without a range check, so a value outside 0 to
        /// 2 throws IndexOutOfRangeException.
        /// </summary>
        public static PropertyTable.PropertyInfo Info(ObteviaPropertyPathEnum value)
            => _lut[(ushort)value];
    }
}
