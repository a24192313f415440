namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcSurfaceSide : byte
	{
		/// <summary>
		/// Same members and order as NotIfc.Ifc4x3Add2.IfcSurfaceSide. POSITIVE is 3 in both.
		/// </summary>
		NULL,
		BOTH,
		NEGATIVE,
		POSITIVE,
	}
}
