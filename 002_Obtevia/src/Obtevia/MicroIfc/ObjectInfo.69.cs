namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// The path of the attribute with the given EntityPropertyPathEnum number.
        /// </summary>
        private static FullPropertyPathId entityPath(ushort number) => new FullPropertyPathId((EntityPropertyPathEnum)number);
    }
}
