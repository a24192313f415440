/*
 * Abstract base that adds a destabilizing-load flag and a CausedBy reference on top of
 * IfcStructuralActivity. Its subclasses supply the content hash, which this constructor only
 * passes up the chain.
 */
namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;

    public abstract class IfcStructuralAction : IfcStructuralActivity
    {
        public readonly Entry<bool> DestabilizingLoad;
        public readonly Entry<IfcId> CausedBy;

        protected IfcStructuralAction(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
        {
            this.DestabilizingLoad = destabilizingLoad_10;
            this.CausedBy = causedBy_11;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // CausedBy is yielded only when its entry holds a value and that id is not null. Unset
            // and null references are therefore left out of the reference list.
            if (this.CausedBy.Data == DataEntry.Value) { var v_CausedBy = this.CausedBy.Value; if (!v_CausedBy.IsNull) yield return this.CausedBy.Value; }
        }
    }
}
