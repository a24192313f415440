namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcLayerSetDirectionEnum : byte
	{
		/// <summary>
		/// NULL takes 0, so AXIS1 is 1, AXIS2 is 2 and AXIS3 is 3.
		/// </summary>
		NULL,
		AXIS1,
		AXIS2,
		AXIS3,
	}
}
