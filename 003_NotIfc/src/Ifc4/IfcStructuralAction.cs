/*
 * An abstract structural action that adds a DestabilizingLoad boolean entry to the
 * structural-activity attributes and passes everything else, the content hash included, straight
 * to the base constructor. It holds no reference of its own, so ReferencedIfcIds yields only the
 * base ids.
 */
using Obtevia;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
	public abstract class IfcStructuralAction : IfcStructuralActivity
	{
		public readonly Entry<bool> DestabilizingLoad;

		protected IfcStructuralAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
		{
			DestabilizingLoad = destabilizingLoad_10;
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
			=> base.ReferencedIfcIds();
	}
}
