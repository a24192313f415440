namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTaskDurationEnum : byte
	{
		/// <summary>
		/// There is no USERDEFINED, so NOTDEFINED is 3, right after WORKTIME at 2.
		/// </summary>
		NULL,
		ELAPSEDTIME,
		WORKTIME,
		NOTDEFINED,
	}
}
