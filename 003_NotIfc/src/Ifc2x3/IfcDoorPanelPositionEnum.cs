/*
 * Panel positions LEFT, MIDDLE and RIGHT lie between NULL at zero and NOTDEFINED at four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDoorPanelPositionEnum : byte {
		NULL = 0,
		LEFT = 1,
		MIDDLE = 2,
		RIGHT = 3,
		NOTDEFINED = 4,
	}
}
