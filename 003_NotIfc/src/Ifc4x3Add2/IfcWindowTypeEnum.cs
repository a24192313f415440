namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWindowTypeEnum : byte
	{
		/// <summary>
		/// WINDOW is 3, after LIGHTDOME at 1 and SKYLIGHT at 2. NOTDEFINED is 5.
		/// </summary>
		NULL,
		LIGHTDOME,
		SKYLIGHT,
		WINDOW,
		USERDEFINED,
		NOTDEFINED,
	}
}
