/*
 * Byte-backed enum of window panel operation layouts; NULL is 0, so a default-initialised field
 * reads NULL.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4 {
	public enum IfcWindowStyleOperationEnum : byte {
		NULL, SINGLE_PANEL, DOUBLE_PANEL_VERTICAL, DOUBLE_PANEL_HORIZONTAL, TRIPLE_PANEL_VERTICAL, TRIPLE_PANEL_BOTTOM, TRIPLE_PANEL_TOP, TRIPLE_PANEL_LEFT, TRIPLE_PANEL_RIGHT, TRIPLE_PANEL_HORIZONTAL, USERDEFINED, NOTDEFINED
	}
}
