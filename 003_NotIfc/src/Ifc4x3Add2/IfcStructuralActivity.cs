/*
 * Abstract base that adds an applied-load reference and a global-or-local enum to the product
 * attributes. It extends the inherited reference list with the load, and it finds the relation
 * records that point back at this activity by scanning the database.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcStructuralActivity : IfcProduct
	{
		public readonly Entry<IfcId> AppliedLoad;
		public readonly Entry<IfcGlobalOrLocalEnum> GlobalOrLocal;

		protected IfcStructuralActivity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
		{
			AppliedLoad = appliedLoad_8;
			GlobalOrLocal = globalOrLocal_9;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
			// AppliedLoad is yielded only when it holds a value and that id is not null.
			if (AppliedLoad.Data == DataEntry.Value)
			{ IfcId t = AppliedLoad.Value; if (!t.IsNull) yield return AppliedLoad.Value; }
		}

		/// <summary>
		/// Evaluated lazily: each enumeration scans every IfcRelConnectsStructuralActivity in the
		/// database and keeps those whose RelatedStructuralActivity holds this record's id.
		/// </summary>
		public IEnumerable<IfcRelConnectsStructuralActivity> AssignedToStructuralItem => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralActivity).Select(x => (IfcRelConnectsStructuralActivity)x).Where(x => x.RelatedStructuralActivity.Data == DataEntry.Value && x.RelatedStructuralActivity.Value == this.IfcId);
	}
}
