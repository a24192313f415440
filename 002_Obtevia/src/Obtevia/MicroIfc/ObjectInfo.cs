namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Looks up the stored metadata for one object definition kind.
        /// </summary>
        public static DeclarationTable.ObjectDefInfo GetObjectDefInfo(IfcObjectDefinitionEnum objectDef)
        {
            // Indexes by the enum's numeric value, so table order must match. Kinds numbered past
            // the table have no stored metadata, like the null entries inside it.
            var index = (ushort)objectDef;
            return index < _objectDefInfo.Length ? _objectDefInfo[index] : null;
        }
    }
}
