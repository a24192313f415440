namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTendonAnchorTypeEnum : byte
	{
		/// <summary>
		/// COUPLER is 1 both here and in IfcTendonConduitTypeEnum, but the types differ and need a
		/// cast.
		/// </summary>
		NULL,
		COUPLER,
		FIXED_END,
		TENSIONING_END,
		USERDEFINED,
		NOTDEFINED,
	}
}
