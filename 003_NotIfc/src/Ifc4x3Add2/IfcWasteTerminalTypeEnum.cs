namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWasteTerminalTypeEnum : byte
	{
		/// <summary>
		/// FLOORTRAP is 1 and WASTETRAP 7, then USERDEFINED 8 and NOTDEFINED 9.
		/// </summary>
		NULL,
		FLOORTRAP,
		FLOORWASTE,
		GULLYSUMP,
		GULLYTRAP,
		ROOFDRAIN,
		WASTEDISPOSALUNIT,
		WASTETRAP,
		USERDEFINED,
		NOTDEFINED,
	}
}
