namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcSubContractResourceTypeEnum : byte
	{
		/// <summary>
		/// PURCHASE is 1, WORK 2, USERDEFINED 3 and NOTDEFINED 4.
		/// </summary>
		NULL,
		PURCHASE,
		WORK,
		USERDEFINED,
		NOTDEFINED,
	}
}
