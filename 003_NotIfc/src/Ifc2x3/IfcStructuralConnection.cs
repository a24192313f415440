/*
 * Defines two abstract bases. IfcStructuralConnection adds an AppliedCondition reference on top of
 * IfcStructuralItem, includes it in the dependency list, and finds related connection objects by
 * scanning the database. IfcStructuralConnectionCondition derives directly from IfcBase and holds
 * only a Name reference.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    // Entity
    public abstract class IfcStructuralConnection : IfcStructuralItem
    {
        // Attributes
        public readonly Entry<IfcId> AppliedCondition;

        // Constructor
        protected IfcStructuralConnection(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, uint contentHash)
            : base(database, id,
                  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            // Initialize attributes
            AppliedCondition = appliedCondition_8;
        }

        // Dependency
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base ids come first, then AppliedCondition when it holds a non-null id; concrete
            // subclasses chain onto this.
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (AppliedCondition.Data == DataEntry.Value)
            {
                if (!AppliedCondition.Value.IsNull)
                {
                    yield return AppliedCondition.Value;
                }
            }
            yield break;
        }

        // Connected members
        public IEnumerable<IfcRelConnectsStructuralMember> ConnectsStructuralMembers
        {
            get
            {
                // Re-evaluated on every enumeration. It scans every IfcRelConnectsStructuralMember
                // in the database and keeps those whose RelatedStructuralConnection holds a value
                // equal to this entity's IfcId. The cast assumes the type filter returns only that
                // class.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralMember).Select(x => (IfcRelConnectsStructuralMember)x).Where(x => x.RelatedStructuralConnection.Data == DataEntry.Value && x.RelatedStructuralConnection.Value == IfcId);
            }
        }
    }

    // Entity
    public abstract class IfcStructuralConnectionCondition : IfcBase
    {
        // Attributes
        public readonly Entry<IfcId> Name;

        // Constructor
        protected IfcStructuralConnectionCondition(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1, uint contentHash)
            : base(database, id, contentHash)
        {
            // Initialize attributes
            Name = name_1;
        }

        // Dependency
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Name is reported only when it holds a value that is not IfcId.Null.
            if (Name.Data == DataEntry.Value)
            {
                if (!Name.Value.IsNull)
                {
                    yield return Name.Value;
                }
            }
            yield break;
        }
    }
}
