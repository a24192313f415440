namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcBSplineCurveForm : byte
	{
		/// <summary>
		/// There is no NOTDEFINED. UNSPECIFIED, at 6, is the last member.
		/// </summary>
		NULL,
		CIRCULAR_ARC,
		ELLIPTIC_ARC,
		HYPERBOLIC_ARC,
		PARABOLIC_ARC,
		POLYLINE_FORM,
		UNSPECIFIED,
	}
}
