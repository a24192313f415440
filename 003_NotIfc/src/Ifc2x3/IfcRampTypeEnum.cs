/*
 * Ramp layouts as byte values, with NULL as the zero default for unset fields.
 */
namespace NotIfc.Ifc2x3;

public enum IfcRampTypeEnum : byte
{
    NULL = 0,
    STRAIGHT_RUN_RAMP,
    TWO_STRAIGHT_RUN_RAMP,
    QUARTER_TURN_RAMP,
    TWO_QUARTER_TURN_RAMP,
    HALF_TURN_RAMP,
    SPIRAL_RAMP,
    /// <summary>
    /// Counting on from SPIRAL_RAMP at 6 gives USERDEFINED 7 and NOTDEFINED 8.
    /// </summary>
    USERDEFINED,
    NOTDEFINED,
}
