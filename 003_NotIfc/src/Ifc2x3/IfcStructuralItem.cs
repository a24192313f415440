/*
 * Stores nothing of its own: the constructor passes every product attribute and the precomputed
 * content hash up to IfcProduct. Its one addition, AssignedStructuralActivity, finds the
 * relationship entities in the same database whose RelatingElement points at this item.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Abstract supertype of:
    /// ENTITY IfcStructuralMember
    /// ENTITY IfcStructuralConnection
    /// </summary>
    public abstract class IfcStructuralItem : IfcProduct, IIfcStructuralActivityAssignmentSelect
    {
        protected IfcStructuralItem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
            : base(
                  database: database, 
                  id: id, 
                  globalId_1: globalId_1, 
                  ownerHistory_2: ownerHistory_2, 
                  name_3: name_3, 
                  description_4: description_4, 
                  objectType_5: objectType_5, 
                  objectPlacement_6: objectPlacement_6, 
                  representation_7: representation_7, 
                  contentHash: contentHash)
        {
        }

        /// <summary>
        /// No attributes are added at this level, so the referenced ids are exactly those of the
        /// base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// The link is held by the relationship entity, not by this item, so the getter scans every
        /// IfcRelConnectsStructuralActivity in the database. Relationships whose RelatingElement is
        /// unset are skipped before the id is compared.
        /// </summary>
        public IEnumerable<IfcRelConnectsStructuralActivity> AssignedStructuralActivity
        {
            get
            {
                return Database
                    .GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralActivity)
                    .Select(x => (IfcRelConnectsStructuralActivity)x)
                    .Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
            }
        }
    }
}
