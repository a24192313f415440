namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcGlobalOrLocalEnum : byte
	{
		/// <summary>
		/// GLOBAL_COORDS is 1 and LOCAL_COORDS 2. NULL at 0 is the unset default.
		/// </summary>
		NULL,
		GLOBAL_COORDS,
		LOCAL_COORDS,
	}
}
