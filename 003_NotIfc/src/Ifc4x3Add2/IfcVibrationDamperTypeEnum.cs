namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcVibrationDamperTypeEnum : byte
	{
		/// <summary>
		/// AXIAL_YIELD is 1 and VISCOUS 6, then USERDEFINED 7 and NOTDEFINED 8.
		/// </summary>
		NULL,
		AXIAL_YIELD,
		BENDING_YIELD,
		FRICTION,
		RUBBER,
		SHEAR_YIELD,
		VISCOUS,
		USERDEFINED,
		NOTDEFINED,
	}
}
