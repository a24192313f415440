namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTendonConduitTypeEnum : byte
	{
		/// <summary>
		/// Positions give DUCT 3, GROUTING_DUCT 4, TRUMPET 5 and NOTDEFINED 7.
		/// </summary>
		NULL,
		COUPLER,
		DIABOLO,
		DUCT,
		GROUTING_DUCT,
		TRUMPET,
		USERDEFINED,
		NOTDEFINED,
	}
}
