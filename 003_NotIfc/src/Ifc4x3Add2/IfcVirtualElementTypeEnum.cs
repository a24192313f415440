namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcVirtualElementTypeEnum : byte
	{
		/// <summary>
		/// PROVISIONFORVOID is 3, and USERDEFINED 4 and NOTDEFINED 5 follow it.
		/// </summary>
		NULL,
		BOUNDARY,
		CLEARANCE,
		PROVISIONFORVOID,
		USERDEFINED,
		NOTDEFINED,
	}
}
