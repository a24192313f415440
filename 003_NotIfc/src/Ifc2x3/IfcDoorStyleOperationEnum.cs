/*
 * Lists the ways a door style can open as one-byte values: swinging, sliding, folding, revolving
 * and rolling-up kinds, then USERDEFINED and NOTDEFINED at 17 and 18.
 */
namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Operation type of an IfcDoorStyle. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcDoorStyleOperationEnum : byte {
        /// <summary>
        /// Each number is written out, so adding a member cannot shift the values of existing ones.
        /// </summary>
        NULL = 0,
        SINGLE_SWING_LEFT = 1,
        SINGLE_SWING_RIGHT = 2,
        DOUBLE_DOOR_SINGLE_SWING = 3,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT = 4,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT = 5,
        DOUBLE_SWING_LEFT = 6,
        DOUBLE_SWING_RIGHT = 7,
        DOUBLE_DOOR_DOUBLE_SWING = 8,
        SLIDING_TO_LEFT = 9,
        SLIDING_TO_RIGHT = 10,
        DOUBLE_DOOR_SLIDING = 11,
        FOLDING_TO_LEFT = 12,
        FOLDING_TO_RIGHT = 13,
        DOUBLE_DOOR_FOLDING = 14,
        REVOLVING = 15,
        ROLLINGUP = 16,
        USERDEFINED = 17,
        NOTDEFINED = 18
    }
}
