/*
 * Panel operations in one byte, with NULL at zero and NOTDEFINED at eight as the last value.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDoorPanelOperationEnum : byte {
		NULL = 0,
		SWINGING = 1,
		DOUBLE_ACTING = 2,
		SLIDING = 3,
		FOLDING = 4,
		REVOLVING = 5,
		ROLLINGUP = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
