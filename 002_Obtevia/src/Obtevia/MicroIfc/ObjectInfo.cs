namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Looks up the stored metadata for one object definition kind.
        /// </summary>
        public static DeclarationTable.ObjectDefInfo GetObjectDefInfo(IfcObjectDefinitionEnum objectDef)
        {
            // Indexes by the enum's numeric value, so table order must match.
            return _objectDefInfo[(ushort)objectDef];
        }
    }
}
