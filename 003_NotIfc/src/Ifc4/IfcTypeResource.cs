/*
 * Abstract base that adds three optional id-valued fields to the type-object data, which it passes
 * with a ready-made content hash to the base constructor. ReferencedIfcIds extends the inherited
 * reference walk with those fields, and ResourceOf finds the relations in the same database that
 * point back at this item.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// type information for resources (e.g. labour, construction equipment, supplies or other resource required to complete a construction
    /// </summary>
    public abstract class IfcTypeResource : IfcTypeObject, IIfcResourceSelect
    {
        /// <summary>
        /// Readers check Data for DataEntry.Value before trusting Value, as ReferencedIfcIds does
        /// for each of these three fields.
        /// </summary>
        public readonly Entry<IfcId> Identification;
        public readonly Entry<IfcId> LongDescription;
        public readonly Entry<IfcId> ResourceType;

        /// <summary>constructor for IfcTypeResource</summary>
        protected IfcTypeResource(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, uint contentHash) :
            base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash)
        {
            // The content hash is not computed here; a subclass constructor must supply it, so it
            // must cover these fields as well.
            Identification = identification_7;
            LongDescription = longDescription_8;
            ResourceType = resourceType_9;
        }
        #region IfcData
        /// <summary>lists all ifcid references in this class</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references are yielded first, then these three in declaration order.
            foreach (var El in base.ReferencedIfcIds())
                yield return El;
            if (Identification.Data == DataEntry.Value)
            {
                var val = Identification.Value;
                // An entry marked as set can still hold a null id; such ids are skipped, so
                // callers receive only real references.
                if (!val.IsNull)
                    yield return Identification.Value;
            }
            if (LongDescription.Data == DataEntry.Value)
            {
                var val = LongDescription.Value;
                if (!val.IsNull)
                    yield return LongDescription.Value;
            }
            if (ResourceType.Data == DataEntry.Value)
            {
                var val = ResourceType.Value;
                if (!val.IsNull)
                    yield return ResourceType.Value;
            }
        }
        #endregion IfcData
        #region Aggregations, References and Extensions

        /// <summary>
        /// Re-evaluated on every enumeration: it scans all entities of that class in the database,
        /// so the result follows the database's current state and costs time in proportion to how
        /// many there are.
        /// </summary>
        public IEnumerable<IfcRelAssignsToResource> ResourceOf => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToResource).Select(x => (IfcRelAssignsToResource) x).Where(x => x.RelatingResource.Data == DataEntry.Value && x.RelatingResource.Value == this.IfcId);

        #endregion Aggregations.. 
    }
}
