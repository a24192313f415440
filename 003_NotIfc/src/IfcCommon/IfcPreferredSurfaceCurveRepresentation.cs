namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcPreferredSurfaceCurveRepresentation : byte
	{
		/// <summary>
		/// PCURVE_S1 is 2 and PCURVE_S2 is 3, so the digit in the name is not the value.
		/// </summary>
		NULL,
		CURVE3D,
		PCURVE_S1,
		PCURVE_S2,
	}
}
