namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStructuralCurveMemberTypeEnum : byte
	{
		/// <summary>
		/// CABLE is 1 and TENSION_MEMBER 5, then USERDEFINED 6 and NOTDEFINED 7.
		/// </summary>
		NULL,
		CABLE,
		COMPRESSION_MEMBER,
		PIN_JOINED_MEMBER,
		RIGID_JOINED_MEMBER,
		TENSION_MEMBER,
		USERDEFINED,
		NOTDEFINED,
	}
}
