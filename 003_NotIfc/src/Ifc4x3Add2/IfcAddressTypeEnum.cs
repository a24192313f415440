/*
 * Address kinds in a byte; it has USERDEFINED but no NOTDEFINED member.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAddressTypeEnum : byte {
		NULL, DISTRIBUTIONPOINT, HOME, OFFICE, SITE, USERDEFINED
	}
}
