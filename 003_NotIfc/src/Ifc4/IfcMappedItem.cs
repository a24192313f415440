/*
 * Declares the two reference attributes and the class id for IfcMappedItem.
 */
using Obtevia;


namespace NotIfc.Ifc4 {
	public sealed partial class IfcMappedItem : IfcRepresentationItem {
		public readonly Entry<IfcId> MappingSource; // IfcRepresentationMap 
		public readonly Entry<IfcId> MappingTarget; // IfcCartesianTransformationOperator
		
		public override IfcClassId ClassId() {return IfcClassId.IfcMappedItem;}
	}
}
