/*
 * Byte-backed window panel partitionings numbered by member order from NULL at 0.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWindowTypePartitioningEnum : byte
	{
		NULL,
		DOUBLE_PANEL_HORIZONTAL,
		DOUBLE_PANEL_VERTICAL,
		SINGLE_PANEL,
		/// <summary>
		/// The six TRIPLE_PANEL members hold values 4 to 9.
		/// </summary>
		TRIPLE_PANEL_BOTTOM,
		TRIPLE_PANEL_HORIZONTAL,
		TRIPLE_PANEL_LEFT,
		TRIPLE_PANEL_RIGHT,
		TRIPLE_PANEL_TOP,
		TRIPLE_PANEL_VERTICAL,
		USERDEFINED,
		NOTDEFINED,
	}
}
