using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Definition from IFC4X3_ADD2:
	/// An <em>IfcCoordinateOperation</em> defines a parameterized mapping from one coordinate reference system to another coordinate reference system. Examples of
	/// coordinate operations include a projection or a transformation. This abstract entity provides the source and target coordinate reference systems.
	/// </summary>
	/// <remarks>
	///<para>
	/// The only valid subtype of IfcCoordinateOperation is presently IfcMapConversion used for the transformation of map coordinates, such as eastings and northings,
	/// between a CRS of a coordinate referenced engineering project and a CRS of the coordinate referenced map (target CRS).
	///</para>
	/// </remarks>
	public abstract class IfcCoordinateOperation : IfcBase
	{
		public readonly Entry<IfcId> SourceCRS;
		public readonly Entry<IfcId> TargetCRS;
		/// <summary>
		/// Base for coordinate operations. It holds the two coordinate reference system references
		/// that ReferencedIfcIds reports.
		/// </summary>
		protected IfcCoordinateOperation(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, uint contentHash) : base(database, id, contentHash) {
			SourceCRS=sourceCRS_1; TargetCRS=targetCRS_2; }
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Only ids that are set and non-null count as references. Unset or derived entries are
			// skipped.
			if(SourceCRS.Data==DataEntry.Value && !SourceCRS.Value.IsNull) yield return SourceCRS.Value;
			if(TargetCRS.Data==DataEntry.Value && !TargetCRS.Value.IsNull) yield return TargetCRS.Value;
		}
	}
}
