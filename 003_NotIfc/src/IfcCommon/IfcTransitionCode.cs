namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTransitionCode : byte
	{
		/// <summary>
		/// CONTSAMEGRADIENTSAMECURVATURE is 3 both here and in the Ifc4x3Add2 list.
		/// </summary>
		NULL,
		CONTINUOUS,
		CONTSAMEGRADIENT,
		CONTSAMEGRADIENTSAMECURVATURE,
		DISCONTINUOUS,
	}
}
