/*
 * Structural analysis theory orders stored in a byte, with NULL at 0 as default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAnalysisTheoryTypeEnum : byte {
		NULL, FIRST_ORDER_THEORY, FULL_NONLINEAR_THEORY, SECOND_ORDER_THEORY, THIRD_ORDER_THEORY, USERDEFINED, NOTDEFINED
	}
}
