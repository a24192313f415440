namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStateEnum : byte
	{
		/// <summary>
		/// This list has no USERDEFINED or NOTDEFINED. READWRITELOCKED, at 5, is the top value.
		/// </summary>
		NULL,
		LOCKED,
		READONLY,
		READONLYLOCKED,
		READWRITE,
		READWRITELOCKED,
	}
}
