/*
 * Motor kinds stored as bytes 0 to 7, with NULL as the default.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricMotorTypeEnum : byte {
		NULL = 0,
		DC = 1,
		INDUCTION = 2,
		POLYPHASE = 3,
		RELUCTANCESYNCHRONOUS = 4,
		SYNCHRONOUS = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}
}
