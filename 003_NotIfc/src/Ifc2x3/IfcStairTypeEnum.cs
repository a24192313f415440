/*
 * Stair layouts stored as byte positions, with NULL as the zero default.
 */
namespace NotIfc.Ifc2x3;

public enum IfcStairTypeEnum : byte
{
    NULL = 0,
    STRAIGHT_RUN_STAIR,
    TWO_STRAIGHT_RUN_STAIR,
    QUARTER_WINDING_STAIR,
    QUARTER_TURN_STAIR,
    HALF_WINDING_STAIR,
    HALF_TURN_STAIR,
    TWO_QUARTER_WINDING_STAIR,
    TWO_QUARTER_TURN_STAIR,
    THREE_QUARTER_WINDING_STAIR,
    /// <summary>
    /// THREE_QUARTER_TURN_STAIR is 10; after it come SPIRAL_STAIR at 11, TWO_CURVED_RUN_STAIR at
    /// 14, USERDEFINED at 15 and NOTDEFINED at 16.
    /// </summary>
    THREE_QUARTER_TURN_STAIR,
    SPIRAL_STAIR,
    DOUBLE_RETURN_STAIR,
    CURVED_RUN_STAIR,
    TWO_CURVED_RUN_STAIR,
    USERDEFINED,
    NOTDEFINED,
}
