/*
 * Abstract base for coordinate operations, holding references to a source and a target coordinate
 * reference system.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcCoordinateOperation : IfcBase
	{
		public readonly Entry<IfcId> SourceCRS;
		public readonly Entry<IfcId> TargetCRS;
		protected IfcCoordinateOperation(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, uint contentHash):base(database, id, contentHash)
		{
			SourceCRS = sourceCRS_1;
			TargetCRS = targetCRS_2;
		}
		/// <summary>
		/// Yields the source id and then the target id, each only when its entry is set and does
		/// not hold a null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (SourceCRS.Data == DataEntry.Value && !SourceCRS.Value.IsNull)
			{
				yield return SourceCRS.Value;
			}
			if (TargetCRS.Data == DataEntry.Value && !TargetCRS.Value.IsNull)
			{
				yield return TargetCRS.Value;
			}
			yield break;
		}
	}
}
