namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWindowPanelPositionEnum : byte
	{
		/// <summary>
		/// There is no USERDEFINED. TOP is 5 and NOTDEFINED 6.
		/// </summary>
		NULL,
		BOTTOM,
		LEFT,
		MIDDLE,
		RIGHT,
		TOP,
		NOTDEFINED,
	}
}
