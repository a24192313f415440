namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcVehicleTypeEnum : byte
	{
		/// <summary>
		/// VEHICLE is 3 and VEHICLEWHEELED 7, then USERDEFINED 8 and NOTDEFINED 9.
		/// </summary>
		NULL,
		CARGO,
		ROLLINGSTOCK,
		VEHICLE,
		VEHICLEAIR,
		VEHICLEMARINE,
		VEHICLETRACKED,
		VEHICLEWHEELED,
		USERDEFINED,
		NOTDEFINED,
	}
}
