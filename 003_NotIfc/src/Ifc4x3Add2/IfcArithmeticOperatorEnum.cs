/*
 * Arithmetic operators stored in a byte, with NULL at 0 as default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcArithmeticOperatorEnum : byte {
		NULL, ADD, DIVIDE, MODULO, MULTIPLY, SUBTRACT
	}
}
