/*
 * Structural analysis model loading kinds stored in a byte, NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAnalysisModelTypeEnum : byte {
		NULL, IN_PLANE_LOADING_2D, LOADING_3D, OUT_PLANE_LOADING_2D, USERDEFINED, NOTDEFINED
	}
}
