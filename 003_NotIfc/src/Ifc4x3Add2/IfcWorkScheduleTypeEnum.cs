namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWorkScheduleTypeEnum : byte
	{
		/// <summary>
		/// Same members and order as IfcWorkPlanTypeEnum, yet it is a distinct type that needs a
		/// cast.
		/// </summary>
		NULL,
		ACTUAL,
		BASELINE,
		PLANNED,
		USERDEFINED,
		NOTDEFINED,
	}
}
