namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTransformerTypeEnum : byte
	{
		/// <summary>
		/// CHOPPER is 1 and VOLTAGE 7, then USERDEFINED 8 and NOTDEFINED 9.
		/// </summary>
		NULL,
		CHOPPER,
		COMBINED,
		CURRENT,
		FREQUENCY,
		INVERTER,
		RECTIFIER,
		VOLTAGE,
		USERDEFINED,
		NOTDEFINED,
	}
}
