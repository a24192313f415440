namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStructuralCurveActivityTypeEnum : byte
	{
		/// <summary>
		/// CONST is 1 here but 2 in IfcStructuralSurfaceActivityTypeEnum, because each list numbers
		/// its own members.
		/// </summary>
		NULL,
		CONST,
		DISCRETE,
		EQUIDISTANT,
		LINEAR,
		PARABOLA,
		POLYGONAL,
		SINUS,
		USERDEFINED,
		NOTDEFINED,
	}
}
