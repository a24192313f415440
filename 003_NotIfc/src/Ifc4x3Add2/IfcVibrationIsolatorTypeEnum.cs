namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcVibrationIsolatorTypeEnum : byte
	{
		/// <summary>
		/// BASE is 1 and SPRING 3, then USERDEFINED 4 and NOTDEFINED 5.
		/// </summary>
		NULL,
		BASE,
		COMPRESSION,
		SPRING,
		USERDEFINED,
		NOTDEFINED,
	}
}
