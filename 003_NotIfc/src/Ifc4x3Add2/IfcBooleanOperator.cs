/*
 * Boolean solid operations in a byte: NULL, then DIFFERENCE, INTERSECTION, UNION.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcBooleanOperator : byte {
		NULL, DIFFERENCE, INTERSECTION, UNION
	}
}
