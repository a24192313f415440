/*
 * Holds the name and description entries shared by resource-level relationships, passes the
 * content hash given by the subclass on to IfcBase, and reports those two ids as references.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The class <c>IfcResourceLevelRelationship</c> represents the IFC entity IfcResourceLevelRelationship.
    /// </summary>
    public abstract class IfcResourceLevelRelationship : IfcBase
    {
        public readonly Entry<IfcId> Name;

        public readonly Entry<IfcId> Description;

        protected IfcResourceLevelRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
        }

        /// <summary>
        /// Yields Name, then Description, each only when it holds a value and its id is not null;
        /// derived classes yield these first and then add their own references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var ifcId = Name.Value;
                if (!ifcId.IsNull)
                {
                    yield return Name.Value;
                }
            }
            if (Description.Data == DataEntry.Value)
            {
                var ifcId = Description.Value;
                if (!ifcId.IsNull)
                {
                    yield return Description.Value;
                }
            }
        }
    }
}
