namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTankTypeEnum : byte
	{
		/// <summary>
		/// Values follow position: STORAGE is 7, VESSEL 8, USERDEFINED 9 and NOTDEFINED 10.
		/// </summary>
		NULL,
		BASIN,
		BREAKPRESSURE,
		EXPANSION,
		FEEDANDEXPANSION,
		OILRETENTIONTRAY,
		PRESSUREVESSEL,
		STORAGE,
		VESSEL,
		USERDEFINED,
		NOTDEFINED,
	}
}
