/*
 * Protective device kinds stored as bytes 0 to 8; NULL is zero, so unassigned fields of this type
 * hold NULL.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcProtectiveDeviceTypeEnum : byte {
		NULL = 0,
		FUSEDISCONNECTOR = 1,
		CIRCUITBREAKER = 2,
		EARTHFAILUREDEVICE = 3,
		RESIDUALCURRENTCIRCUITBREAKER = 4,
		RESIDUALCURRENTSWITCH = 5,
		VARISTOR = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
