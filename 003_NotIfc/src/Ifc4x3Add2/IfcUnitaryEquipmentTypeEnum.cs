namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcUnitaryEquipmentTypeEnum : byte
	{
		/// <summary>
		/// AIRCONDITIONINGUNIT is 1 and SPLITSYSTEM 5, then USERDEFINED 6 and NOTDEFINED 7.
		/// </summary>
		NULL,
		AIRCONDITIONINGUNIT,
		AIRHANDLER,
		DEHUMIDIFIER,
		ROOFTOPUNIT,
		SPLITSYSTEM,
		USERDEFINED,
		NOTDEFINED,
	}
}
