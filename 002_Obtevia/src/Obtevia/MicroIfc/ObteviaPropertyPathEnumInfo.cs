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
                names: new ReadOnlyCollection<string>(new string[]{"Name"}),
                type: PropertyTable.PropertyType.Attribute,
                ifcVersion: default,
                definedType: DefinedTypeEnum.IfcLabel,
                atomicType: PropertyTable.AtomicType.String,
                ifcSupport: PropertyTable.SupportEnum.Supported,
                asPset: FullPropertyPathId.Null),
            PropertyTable.PropertyInfo.CreateRegular(
                names: new ReadOnlyCollection<string>(new string[]{"QueryString"}),
                type: PropertyTable.PropertyType.Attribute,
                ifcVersion: default,
                definedType: DefinedTypeEnum.IfcLabel,
                atomicType: PropertyTable.AtomicType.String,
                ifcSupport: PropertyTable.SupportEnum.Supported,
                asPset: FullPropertyPathId.Null)
        };

        public static PropertyTable.PropertyInfo Info(ObteviaPropertyPathEnum value)
            => _lut[(ushort)value];
    }
}
