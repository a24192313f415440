namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWorkCalendarTypeEnum : byte
	{
		/// <summary>
		/// FIRSTSHIFT is 1 and THIRDSHIFT 3, so each shift number matches its value.
		/// </summary>
		NULL,
		FIRSTSHIFT,
		SECONDSHIFT,
		THIRDSHIFT,
		USERDEFINED,
		NOTDEFINED,
	}
}
