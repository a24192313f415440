using Obtevia;
using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// IfcPreDefinedPropertySet defines a particular (see specific sub-types) pre-defined set of static properties.
    /// </para>
    /// </summary>
    public abstract class IfcPreDefinedPropertySet : IfcPropertySetDefinition
    {
        /// <summary>
        /// This type has no attributes of its own. Its identity, owner history, name and
        /// description are all held by the property set definition.
        /// </summary>
        protected IfcPreDefinedPropertySet(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }
        /// <summary>
        /// The references are only those of the property set definition, for example its owner
        /// history, name and description when they are set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }// IfcPreDefinedPropertySet
}
