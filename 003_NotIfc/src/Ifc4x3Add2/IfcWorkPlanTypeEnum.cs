namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcWorkPlanTypeEnum : byte
	{
		/// <summary>
		/// ACTUAL is 1, BASELINE 2 and PLANNED 3, the same numbering as IfcWorkScheduleTypeEnum.
		/// </summary>
		NULL,
		ACTUAL,
		BASELINE,
		PLANNED,
		USERDEFINED,
		NOTDEFINED,
	}
}
