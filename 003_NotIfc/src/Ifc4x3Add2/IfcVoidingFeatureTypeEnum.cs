namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcVoidingFeatureTypeEnum : byte
	{
		/// <summary>
		/// CHAMFER is 1 and NOTCH 6, then USERDEFINED 7 and NOTDEFINED 8.
		/// </summary>
		NULL,
		CHAMFER,
		CUTOUT,
		EDGE,
		HOLE,
		MITER,
		NOTCH,
		USERDEFINED,
		NOTDEFINED,
	}
}
