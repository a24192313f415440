/*
 * Connection kinds numbered 0 to 5, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcMotorConnectionTypeEnum : byte {
		NULL = 0,
		BELTDRIVE = 1,
		COUPLING = 2,
		DIRECTDRIVE = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}

}
