/*
 * Abstract base for context objects, adding ObjectType, LongName, Phase, RepresentationContexts
 * and UnitsInContext to IfcObjectDefinition. ReferencedIfcIds extends the inherited list with
 * these ids, and two computed properties find relationship entities that point at this object.
 * Those relationships are not stored on the object. Instead, each enumeration scans the database
 * for every entity of the relationship class and filters on this IfcId.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {

#nullable disable
    public abstract class IfcContext : IfcObjectDefinition {

        /// <summary>
        /// ObjectType: OPTIONAL IfcLabel;
        /// </summary>
        public readonly Entry<IfcId> ObjectType;

        /// <summary>
        /// LongName: OPTIONAL IfcLabel;
        /// </summary>
        public readonly Entry<IfcId> LongName;

        /// <summary>
        /// Phase: OPTIONAL IfcLabel;
        /// </summary>
        public readonly Entry<IfcId> Phase;

        /// <summary>
        /// RepresentationContexts: OPTIONAL SET [0:?] OF IfcRepresentationContext;
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RepresentationContexts;

        /// <summary>
        /// UnitsInContext: OPTIONAL IfcUnitAssignment;
        /// </summary>
        public readonly Entry<IfcId> UnitsInContext;

        protected IfcContext(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
            ObjectType = objectType_5;
            LongName = longName_6;
            Phase = phase_7;
            RepresentationContexts = representationContexts_8;
            UnitsInContext = unitsInContext_9;
        }

        /// <summary>
        /// Yields the base references first, then the non-null ids of each attribute in declaration
        /// order. Entries not in the Value state are skipped, and so is a null
        /// RepresentationContexts collection.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var item in base.ReferencedIfcIds()) {
                yield return item;
            }
            if (ObjectType.Data == DataEntry.Value) {
                var id = ObjectType.Value;
                if (!id.IsNull) {
                    yield return ObjectType.Value;
                }
            }
            if (LongName.Data == DataEntry.Value) {
                var id = LongName.Value;
                if (!id.IsNull) {
                    yield return LongName.Value;
                }
            }
            if (Phase.Data == DataEntry.Value) {
                var id = Phase.Value;
                if (!id.IsNull) {
                    yield return Phase.Value;
                }
            }
            if (RepresentationContexts.Data == DataEntry.Value && RepresentationContexts.Value is not null) {
                foreach (var item in RepresentationContexts.Value.Where(id => !id.IsNull)) {
                    yield return item;
                }
            }
            if (UnitsInContext.Data == DataEntry.Value) {
                var id = UnitsInContext.Value;
                if (!id.IsNull) {
                    yield return UnitsInContext.Value;
                }
            }
        }

        /// <summary>
        /// Relationships of this class whose RelatedObjects set contains this IfcId. The query is
        /// lazy, so each enumeration rescans every IfcRelDefinesByProperties in the database; a
        /// relationship with an unset or null set is skipped.
        /// </summary>
        public IEnumerable<IfcRelDefinesByProperties> IsDefinedBy => Database
            .GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties)
            .Select(x => (IfcRelDefinesByProperties)x)
            .Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value is not null && x.RelatedObjects.Value.Contains(IfcId));

        /// <summary>
        /// Relationships whose RelatingContext is this object. As with IsDefinedBy, the scan
        /// repeats on every enumeration, and an unset RelatingContext never matches.
        /// </summary>
        public IEnumerable<IfcRelDeclares> Declares => Database
            .GetAllEntitiesOfType(IfcClassId.IfcRelDeclares)
            .Select(x => (IfcRelDeclares)x)
            .Where(x => x.RelatingContext.Data == DataEntry.Value && x.RelatingContext.Value == IfcId);

    }

}
