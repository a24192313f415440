namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcGeometricProjectionEnum : byte
	{
		/// <summary>
		/// Members are in name order, so NOTDEFINED is 4 and USERDEFINED is 9, the last.
		/// </summary>
		NULL,
		ELEVATION_VIEW,
		GRAPH_VIEW,
		MODEL_VIEW,
		NOTDEFINED,
		PLAN_VIEW,
		REFLECTED_PLAN_VIEW,
		SECTION_VIEW,
		SKETCH_VIEW,
		USERDEFINED,
	}
}
