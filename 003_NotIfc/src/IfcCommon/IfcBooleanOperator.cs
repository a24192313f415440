namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcBooleanOperator : byte
	{
		/// <summary>
		/// DIFFERENCE is 1, INTERSECTION 2 and UNION 3. NULL at 0 is the unset default.
		/// </summary>
		NULL,
		DIFFERENCE,
		INTERSECTION,
		UNION,
	}
}
