namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// The path of the attribute with the given EntityPropertyPathEnum number.
        /// </summary>
        private static FullPropertyPathId entityPath(ushort number) => new FullPropertyPathId((EntityPropertyPathEnum)number);

        /// <summary>
        /// Entities present in all three schemas (IFC2x3, IFC4 and IFC4x3).
        /// </summary>
        private static IfcVersionTag Versions234 => IfcVersionTag.All;

        /// <summary>
        /// Entities that IFC4x3 introduced.
        /// </summary>
        private static IfcVersionTag Versions3 => IfcVersionTag.Ifc43;

        /// <summary>
        /// The abstractness tag of a concrete entity: abstract in no schema.
        /// </summary>
        private static IfcVersionTag AbstractInNoVersion => default;
    }
}
