namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTextPath : byte
	{
		/// <summary>
		/// Same names and order as NotIfc.IfcCommon.IfcTextPath, so an explicit cast between them
		/// keeps the member.
		/// </summary>
		NULL,
		DOWN,
		LEFT,
		RIGHT,
		UP,
	}
}
