namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTimeSeriesDataTypeEnum : byte
	{
		/// <summary>
		/// There is no USERDEFINED. PIECEWISECONTINUOUS is 6 and NOTDEFINED 7.
		/// </summary>
		NULL,
		CONTINUOUS,
		DISCRETE,
		DISCRETEBINARY,
		PIECEWISEBINARY,
		PIECEWISECONSTANT,
		PIECEWISECONTINUOUS,
		NOTDEFINED,
	}
}
