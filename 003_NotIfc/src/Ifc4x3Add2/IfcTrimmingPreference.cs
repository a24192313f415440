namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTrimmingPreference : byte
	{
		/// <summary>
		/// UNSPECIFIED at 3 takes the place of a NOTDEFINED. The values match the IfcCommon list.
		/// </summary>
		NULL,
		CARTESIAN,
		PARAMETER,
		UNSPECIFIED,
	}
}
