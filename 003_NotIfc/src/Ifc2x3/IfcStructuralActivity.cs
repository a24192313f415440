/*
 * Abstract base that holds an applied-load reference and a global-or-local enum, and passes the
 * content hash through to IfcProduct. ReferencedIfcIds extends the base list with AppliedLoad.
 * AssignedToStructuralItem finds connecting relationships by scanning the database.
 */
namespace NotIfc.Ifc2x3
{
    using System.Linq;
    using System.Collections.Generic;

    public abstract class IfcStructuralActivity : IfcProduct
    {
        public readonly Entry<IfcId> AppliedLoad;
        public readonly Entry<IfcGlobalOrLocalEnum> GlobalOrLocal;

        protected IfcStructuralActivity(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            this.AppliedLoad = appliedLoad_8;
            this.GlobalOrLocal = globalOrLocal_9;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // AppliedLoad is yielded only when its entry is set to a value and that id is not
            // null.
            if (this.AppliedLoad.Data == DataEntry.Value) { var v_AppliedLoad = this.AppliedLoad.Value; if (!v_AppliedLoad.IsNull) yield return this.AppliedLoad.Value; }
        }

        /// <summary>
        /// This is recomputed on each enumeration by scanning every
        /// IfcRelConnectsStructuralActivity record in the database. It keeps those whose
        /// RelatedStructuralActivity is set and equals this record's IfcId, and caches nothing.
        /// </summary>
        public IEnumerable<IfcRelConnectsStructuralActivity> AssignedToStructuralItem { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralActivity).Select(x => (IfcRelConnectsStructuralActivity)x).Where(x => x.RelatedStructuralActivity.Data == DataEntry.Value && x.RelatedStructuralActivity.Value == IfcId); }
    }
}
