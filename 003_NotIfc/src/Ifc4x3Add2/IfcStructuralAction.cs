/*
 * Abstract layer that adds only the DestabilizingLoad flag to a structural activity and passes
 * every other attribute, along with the content hash, up to IfcStructuralActivity.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcStructuralAction : IfcStructuralActivity
	{
		public readonly Entry<bool> DestabilizingLoad;

		protected IfcStructuralAction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
		{
			DestabilizingLoad = destabilizingLoad_10;
		}

		/// <summary>
		/// Contributes no ids, because DestabilizingLoad is a bool.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
		}
	}
}
