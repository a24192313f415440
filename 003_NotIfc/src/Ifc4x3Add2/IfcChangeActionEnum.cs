/*
 * Change states for an object in a byte; it has no USERDEFINED.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcChangeActionEnum : byte {
		NULL, ADDED, DELETED, MODIFIED, NOCHANGE, NOTDEFINED
	}
}
