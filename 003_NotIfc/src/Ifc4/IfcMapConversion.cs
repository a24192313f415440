using Obtevia;


namespace NotIfc.Ifc4 {
	public sealed partial class IfcMapConversion : IfcCoordinateOperation {
		/// <summary>
		/// Each offset entry keeps its own DataEntry state, so an absent value stays distinct from
		/// an explicit zero.
		/// </summary>
		public readonly Entry<double> Eastings; // OPTIONAL REAL 
		public readonly Entry<double> Northings; // OPTIONAL REAL 
		public readonly Entry<double> OrthogonalHeight; // OPTIONAL REAL 
		public readonly Entry<double> XAxisAbscissa; // OPTIONAL REAL 
		public readonly Entry<double> XAxisOrdinate; // OPTIONAL REAL 
		public readonly Entry<double> Scale; // OPTIONAL REAL 
		
		public override IfcClassId ClassId() {return IfcClassId.IfcMapConversion;}
	}
}
