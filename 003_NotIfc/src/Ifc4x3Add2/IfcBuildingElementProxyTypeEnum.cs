/*
 * Building element proxy kinds stored in a byte, with NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcBuildingElementProxyTypeEnum : byte {
		NULL, COMPLEX, ELEMENT, PARTIAL, PROVISIONFORSPACE, PROVISIONFORVOID, USERDEFINED, NOTDEFINED
	}
}
