/*
 * Cable carrier fitting kinds stored in a byte, with NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcCableCarrierFittingTypeEnum : byte {
		NULL, BEND, CONNECTOR, CROSS, JUNCTION, REDUCER, TEE, TRANSITION, USERDEFINED, NOTDEFINED
	}
}
