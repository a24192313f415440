/*
 * Byte-backed stair kinds numbered implicitly from NULL at 0, so a default or zeroed value reads
 * as NULL.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcStairTypeEnum : byte
	{
		NULL,
		CURVED_RUN_STAIR,
		DOUBLE_RETURN_STAIR,
		HALF_TURN_STAIR,
		HALF_WINDING_STAIR,
		LADDER,
		QUARTER_TURN_STAIR,
		QUARTER_WINDING_STAIR,
		SPIRAL_STAIR,
		STRAIGHT_RUN_STAIR,
		THREE_QUARTER_TURN_STAIR,
		THREE_QUARTER_WINDING_STAIR,
		TWO_CURVED_RUN_STAIR,
		TWO_QUARTER_TURN_STAIR,
		TWO_QUARTER_WINDING_STAIR,
		TWO_STRAIGHT_RUN_STAIR,
		/// <summary>
		/// USERDEFINED is 16 and NOTDEFINED 17.
		/// </summary>
		USERDEFINED,
		NOTDEFINED,
	}
}
