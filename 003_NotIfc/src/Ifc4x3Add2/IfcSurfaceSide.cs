namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcSurfaceSide : byte
	{
		/// <summary>
		/// This list has no USERDEFINED or NOTDEFINED. BOTH is 1, NEGATIVE 2 and POSITIVE 3.
		/// </summary>
		NULL,
		BOTH,
		NEGATIVE,
		POSITIVE,
	}
}
