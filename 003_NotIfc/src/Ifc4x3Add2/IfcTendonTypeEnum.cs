namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTendonTypeEnum : byte
	{
		/// <summary>
		/// BAR is 1 and WIRE 4, then USERDEFINED 5 and NOTDEFINED 6.
		/// </summary>
		NULL,
		BAR,
		COATED,
		STRAND,
		WIRE,
		USERDEFINED,
		NOTDEFINED,
	}
}
