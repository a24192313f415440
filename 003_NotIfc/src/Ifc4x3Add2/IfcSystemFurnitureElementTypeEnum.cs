namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcSystemFurnitureElementTypeEnum : byte
	{
		/// <summary>
		/// PANEL is 1 and WORKSURFACE 3, then USERDEFINED 4 and NOTDEFINED 5.
		/// </summary>
		NULL,
		PANEL,
		SUBRACK,
		WORKSURFACE,
		USERDEFINED,
		NOTDEFINED,
	}
}
