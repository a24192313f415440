/*
 * Byte-backed valve kinds; 24 members take values 0 to 23 in declaration order.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcValveTypeEnum : byte
	{
		NULL,
		AIRRELEASE,
		ANTIVACUUM,
		CHANGEOVER,
		CHECK,
		COMMISSIONING,
		DIVERTING,
		DOUBLECHECK,
		DOUBLEREGULATING,
		DRAWOFFCOCK,
		FAUCET,
		FLUSHING,
		GASCOCK,
		GASTAP,
		ISOLATING,
		MIXING,
		PRESSUREREDUCING,
		PRESSURERELIEF,
		REGULATING,
		SAFETYCUTOFF,
		STEAMTRAP,
		STOPCOCK,
		/// <summary>
		/// USERDEFINED is 22, just before NOTDEFINED at 23.
		/// </summary>
		USERDEFINED,
		NOTDEFINED,
	}
}
