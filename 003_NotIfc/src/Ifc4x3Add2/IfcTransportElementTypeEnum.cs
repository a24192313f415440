namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTransportElementTypeEnum : byte
	{
		/// <summary>
		/// ELEVATOR is 2 and MOVINGWALKWAY 6, then USERDEFINED 7 and NOTDEFINED 8.
		/// </summary>
		NULL,
		CRANEWAY,
		ELEVATOR,
		ESCALATOR,
		HAULINGGEAR,
		LIFTINGGEAR,
		MOVINGWALKWAY,
		USERDEFINED,
		NOTDEFINED,
	}
}
