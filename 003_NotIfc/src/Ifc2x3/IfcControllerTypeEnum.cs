/*
 * Controller kinds stored as bytes 0 to 8; an uninitialized value of this type equals NULL.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcControllerTypeEnum : byte {
		NULL = 0,
		FLOATING = 1,
		PROPORTIONAL = 2,
		PROPORTIONALINTEGRAL = 3,
		PROPORTIONALINTEGRALDERIVATIVE = 4,
		TIMEDTWOPOSITION = 5,
		TWOPOSITION = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
