/*
 * Four byte values, numbered one after another from NULL at zero through NOTDEFINED at three.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcColumnTypeEnum : byte {
		NULL = 0,
		COLUMN = 1,
		USERDEFINED = 2,
		NOTDEFINED = 3,
	}
}
