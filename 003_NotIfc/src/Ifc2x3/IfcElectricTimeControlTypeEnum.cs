/*
 * Time control kinds numbered 0 to 5, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricTimeControlTypeEnum : byte {
		NULL = 0,
		TIMECLOCK = 1,
		TIMEDELAY = 2,
		RELAY = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
