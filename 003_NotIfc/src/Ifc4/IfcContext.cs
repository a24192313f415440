/*
 * Abstract base for IFC4 context entities that keeps ObjectType, LongName, Phase,
 * RepresentationContexts and UnitsInContext beyond IfcObjectDefinition and lists their ids for
 * reference walks. The two inverse properties, IsDefinedBy and Declares, are not stored. Each time
 * one is enumerated it scans every entity of the related relationship class in Database and keeps
 * those that point at this object's id, so the cost grows with the number of such relationships.
 */
using System.Linq;
using ImportIO = global::ImportIO;

namespace NotIfc.Ifc4 {
#pragma warning disable
    public abstract class IfcContext : IfcObjectDefinition {
        /// <summary>ENTITY IfcContext</summary>
        public readonly Entry<IfcId> ObjectType;

        /// <summary>ENTITY IfcContext</summary>
        public readonly Entry<IfcId> LongName;

        /// <summary>ENTITY IfcContext</summary>
        public readonly Entry<IfcId> Phase;

        /// <summary>ENTITY IfcContext</summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RepresentationContexts;

        /// <summary>ENTITY IfcContext</summary>
        public readonly Entry<IfcId> UnitsInContext;

        protected IfcContext(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
            ObjectType = objectType_5;
            LongName = longName_6;
            Phase = phase_7;
            RepresentationContexts = representationContexts_8;
            UnitsInContext = unitsInContext_9;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var referencedIfcId in base.ReferencedIfcIds()) yield return referencedIfcId;
            // Each single reference is yielded only when its Data is Value and its id is not null,
            // and always after all ids from the base class.
            if (ObjectType.Data == DataEntry.Value) { IfcId e = ObjectType.Value; if (!e.IsNull) yield return ObjectType.Value; }
            if (LongName.Data == DataEntry.Value) { IfcId e = LongName.Value; if (!e.IsNull) yield return LongName.Value; }
            if (Phase.Data == DataEntry.Value) { IfcId e = Phase.Value; if (!e.IsNull) yield return Phase.Value; }
            // RepresentationContexts is the only collection here; a null collection and null ids
            // inside it are skipped.
            if (RepresentationContexts.Data == DataEntry.Value && RepresentationContexts.Value != null) foreach (var id in RepresentationContexts.Value.Where(id=>!id.IsNull)) { yield return id; }
            if (UnitsInContext.Data == DataEntry.Value) { IfcId e = UnitsInContext.Value; if (!e.IsNull) yield return UnitsInContext.Value; }
        }

        /// <summary>INVERSE: IsDefinedBy</summary>
        public System.Collections.Generic.IEnumerable<NotIfc.Ifc4.IfcRelDefinesByProperties> IsDefinedBy { get { return Database.GetAllEntitiesOfType(NotIfc.Ifc4.IfcClassId.IfcRelDefinesByProperties).Select(x=> (NotIfc.Ifc4.IfcRelDefinesByProperties)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId)); } }

        /// <summary>INVERSE: Declares</summary>
        public System.Collections.Generic.IEnumerable<NotIfc.Ifc4.IfcRelDeclares> Declares { get { return Database.GetAllEntitiesOfType(NotIfc.Ifc4.IfcClassId.IfcRelDeclares).Select(x=> (NotIfc.Ifc4.IfcRelDeclares)x).Where(x => x.RelatingContext.Data == DataEntry.Value && x.RelatingContext.Value == this.IfcId); } }
    }
#pragma warning restore
}
