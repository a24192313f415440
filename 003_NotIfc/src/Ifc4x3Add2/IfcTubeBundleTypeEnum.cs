namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTubeBundleTypeEnum : byte
	{
		/// <summary>
		/// There is only one named kind: FINNED is 1, USERDEFINED 2 and NOTDEFINED 3.
		/// </summary>
		NULL,
		FINNED,
		USERDEFINED,
		NOTDEFINED,
	}
}
