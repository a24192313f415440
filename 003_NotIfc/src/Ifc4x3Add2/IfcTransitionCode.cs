namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTransitionCode : byte
	{
		/// <summary>
		/// Matches NotIfc.IfcCommon.IfcTransitionCode member for member. DISCONTINUOUS is 4 in
		/// both.
		/// </summary>
		NULL,
		CONTINUOUS,
		CONTSAMEGRADIENT,
		CONTSAMEGRADIENTSAMECURVATURE,
		DISCONTINUOUS,
	}
}
