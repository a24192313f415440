namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStairFlightTypeEnum : byte
	{
		/// <summary>
		/// Values follow position: CURVED is 1, WINDER 5, USERDEFINED 6 and NOTDEFINED 7.
		/// </summary>
		NULL,
		CURVED,
		FREEFORM,
		SPIRAL,
		STRAIGHT,
		WINDER,
		USERDEFINED,
		NOTDEFINED,
	}
}
