namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStructuralSurfaceActivityTypeEnum : byte
	{
		/// <summary>
		/// BILINEAR takes 1, which pushes CONST to 2 and NOTDEFINED to 6.
		/// </summary>
		NULL,
		BILINEAR,
		CONST,
		DISCRETE,
		ISOCONTOUR,
		USERDEFINED,
		NOTDEFINED,
	}
}
