namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTrimmingPreference : byte
	{
		/// <summary>
		/// CARTESIAN is 1, PARAMETER 2 and UNSPECIFIED 3, as in
		/// NotIfc.Ifc4x3Add2.IfcTrimmingPreference.
		/// </summary>
		NULL,
		CARTESIAN,
		PARAMETER,
		UNSPECIFIED,
	}
}
