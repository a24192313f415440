/*
 * Extends the type object with three more optional id-reference attributes for process types, and
 * takes part in IIfcProcessSelect. The class is abstract and only provides a protected constructor
 * that passes a caller-supplied content hash to the base without computing one or registering the
 * object. It extends the reference enumeration to the new attributes and exposes an inverse lookup
 * of process assignments.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public abstract class IfcTypeProcess : IfcTypeObject, IIfcProcessSelect
    {
        public readonly Entry<IfcId> Identification;
        public readonly Entry<IfcId> LongDescription;
        public readonly Entry<IfcId> ProcessType;

        /// <summary>
        /// Only stores the three new entries; hashing and registration are left to whatever
        /// constructs the concrete subclass.
        /// </summary>
        protected IfcTypeProcess(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash)
        {
            Identification = identification_7;
            LongDescription = longDescription_8;
            ProcessType = processType_9;
        }


        /// <summary>
        /// Yields the base ids first, then Identification, LongDescription and ProcessType in that
        /// order, each only when its entry holds a value and the id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            IfcId id_;
            if (Identification.Data == DataEntry.Value)
            {
                id_ = Identification.Value;
                if (!id_.IsNull)
                    yield return Identification.Value;
            }
            if (LongDescription.Data == DataEntry.Value)
            {
                id_ = LongDescription.Value;
                if (!id_.IsNull)
                    yield return LongDescription.Value;
            }
            if (ProcessType.Data == DataEntry.Value)
            {
                id_ = ProcessType.Value;
                if (!id_.IsNull)
                    yield return ProcessType.Value;
            }
        }

        // INVERSE ATTRIBUTES

        /// <summary>
        /// Inverse set of all objects of type IfcRelAssignsToProcess which hold a reference in the RelatingProcess attribute to this entity.
        /// </summary>
        public IEnumerable<IfcRelAssignsToProcess> OperatesOn
        {
            // Rescans all IfcRelAssignsToProcess entities on every enumeration, matching those
            // whose RelatingProcess is set and equals this id.
            get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProcess).Select(x => (IfcRelAssignsToProcess)x).Where(x => x.RelatingProcess.Data == DataEntry.Value && x.RelatingProcess.Value == IfcId); }
        }
    }
}
