/*
 * An abstract base for structural activities that keeps an applied-load reference and a
 * global-or-local enum on top of the product attributes. ReferencedIfcIds adds AppliedLoad to the
 * base ids only when it holds a non-null id. AssignedToStructuralItem finds the relationships
 * pointing here by scanning every IfcRelConnectsStructuralActivity in the database.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
	public abstract class IfcStructuralActivity : IfcProduct
	{
		public readonly Entry<IfcId> AppliedLoad;
		public readonly Entry<IfcGlobalOrLocalEnum> GlobalOrLocal;

		protected IfcStructuralActivity(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
		{
			AppliedLoad = appliedLoad_8;
			GlobalOrLocal = globalOrLocal_9;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			// An entry that is not a Value, or a Value that holds a null id, adds nothing to the
			// sequence.
			if (AppliedLoad.Data == DataEntry.Value)
			{
				var id = AppliedLoad.Value;
				if (!id.IsNull)
					yield return AppliedLoad.Value;
			}
		}

		/// <summary>
		/// Built lazily, so each enumeration scans all relationships of that class again and keeps
		/// those whose RelatedStructuralActivity holds this object's id.
		/// </summary>
		public IEnumerable<IfcRelConnectsStructuralActivity> AssignedToStructuralItem
			=> Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralActivity).Select(x => (IfcRelConnectsStructuralActivity)x).Where(x => x.RelatedStructuralActivity.Data == DataEntry.Value && x.RelatedStructuralActivity.Value == IfcId);
	}
}
