namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcProfileTypeEnum : byte
	{
		/// <summary>
		/// AREA is 1 and CURVE 2. NULL at 0 is the unset default.
		/// </summary>
		NULL,
		AREA,
		CURVE,
	}
}
