namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTextPath : byte
	{
		/// <summary>
		/// Matches NotIfc.Ifc4x3Add2.IfcTextPath value for value. UP is 4 in both.
		/// </summary>
		NULL,
		DOWN,
		LEFT,
		RIGHT,
		UP,
	}
}
