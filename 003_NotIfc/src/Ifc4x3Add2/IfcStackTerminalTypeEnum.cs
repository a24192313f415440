namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStackTerminalTypeEnum : byte
	{
		/// <summary>
		/// NULL is 0, so a field never assigned reads as NULL. NOTDEFINED is 5.
		/// </summary>
		NULL,
		BIRDCAGE,
		COWL,
		RAINWATERHOPPER,
		USERDEFINED,
		NOTDEFINED,
	}
}
