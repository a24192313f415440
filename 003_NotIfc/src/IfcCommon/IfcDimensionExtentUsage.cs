namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcDimensionExtentUsage : byte
	{
		/// <summary>
		/// There are only two kinds: ORIGIN is 1 and TARGET 2.
		/// </summary>
		NULL,
		ORIGIN,
		TARGET,
	}
}
