namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStructuralSurfaceMemberTypeEnum : byte
	{
		/// <summary>
		/// SHELL is 3, USERDEFINED 4 and NOTDEFINED 5. NULL stays the 0 default.
		/// </summary>
		NULL,
		BENDING_ELEMENT,
		MEMBRANE_ELEMENT,
		SHELL,
		USERDEFINED,
		NOTDEFINED,
	}
}
