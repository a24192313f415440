/*
 * Channels for an action request as a byte enum, with NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcActionRequestTypeEnum : byte {
		NULL, EMAIL, FAX, PHONE, POST, VERBAL, USERDEFINED, NOTDEFINED
	}
}
