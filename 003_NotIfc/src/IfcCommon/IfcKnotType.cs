namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcKnotType : byte
	{
		/// <summary>
		/// UNSPECIFIED is 4, after the three named knot kinds.
		/// </summary>
		NULL,
		PIECEWISE_BEZIER_KNOTS,
		QUASI_UNIFORM_KNOTS,
		UNIFORM_KNOTS,
		UNSPECIFIED,
	}
}
