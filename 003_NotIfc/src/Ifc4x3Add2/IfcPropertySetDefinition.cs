#pragma warning disable CS0219 // Variable is assigned but its value is never used
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// An abstract base class for items of SuperType IfcPropertySetDefinition
    /// </summary>
    public abstract class IfcPropertySetDefinition : IfcPropertyDefinition, IIfcPropertySetDefinitionSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Adds no fields of its own; it only passes the shared attributes and the precomputed
        /// content hash on to the base.
        /// </summary>
        protected IfcPropertySetDefinition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
        }

        /// <summary>
        /// Gets all IfcIds referenced by this object
        /// </summary>
        /// <returns>The Ifc id's</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no references of its own; it only passes on the base ids so subclasses can
            // extend the list.
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
        }

        /// <summary>
        /// Returns the <see cref="IfcTypeObject"/>s that this item defines
        /// </summary>
        public IEnumerable<IfcTypeObject> DefinesType => Database.GetAllEntitiesOfType(IfcClassId.IfcTypeObject).Select(x => (IfcTypeObject)x).Where(x => x.HasPropertySets.Data == DataEntry.Value && x.HasPropertySets.Value != null && x.HasPropertySets.Value.Contains(IfcId));
        /// <summary>
        /// Returns the <see cref="IfcRelDefinesByTemplate"/>s that this item is defined by
        /// </summary>
        public IEnumerable<IfcRelDefinesByTemplate> IsDefinedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByTemplate).Select(x => (IfcRelDefinesByTemplate)x).Where(x => x.RelatedPropertySets.Data == DataEntry.Value && x.RelatedPropertySets.Value != null && x.RelatedPropertySets.Value.Contains(IfcId));
        /// <summary>
        /// Returns the <see cref="IfcRelDefinesByProperties"/>s that this item defines over an occurrence
        /// </summary>
        public IEnumerable<IfcRelDefinesByProperties> DefinesOccurrence => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x => (IfcRelDefinesByProperties)x).Where(x => x.RelatingPropertyDefinition.Data == DataEntry.Value && x.RelatingPropertyDefinition.Value == IfcId);
    }
}
