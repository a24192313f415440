/*
 * Abstract base for curve geometry items: subclasses pass database, id and content hash up the
 * chain and, by default, report no referenced ids.
 */
namespace NotIfc.Ifc4x3Add2 {
	public abstract class IfcCurve : NotIfc.Ifc4x3Add2.IfcGeometricRepresentationItem, NotIfc.Ifc4x3Add2.IIfcGeometricSetSelect, NotIfc.IIfcBase, System.IEquatable<NotIfc.IIfcBase> {
		protected IfcCurve(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, uint contentHash) : base(database, id, contentHash) {
		}
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds() {
			return System.Linq.Enumerable.Empty<NotIfc.IfcId>();
		}
	}
}
