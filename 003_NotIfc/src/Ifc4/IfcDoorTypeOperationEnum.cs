/*
 * Lists the door operation kinds as byte-sized values, with the named operations numbered 1 to 18
 * in alphabetical order and the two catch-all values placed last.
 */
namespace NotIfc.Ifc4 {
    /// <summary>
    /// Operation type of an IfcDoorType and IfcDoor. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcDoorTypeOperationEnum : byte {
        /// <summary>
        /// Because this member is 0, it is the default value, so a field of this type that was
        /// never assigned reads as NULL.
        /// </summary>
        NULL = 0,
        DOUBLE_DOOR_DOUBLE_SWING = 1,
        DOUBLE_DOOR_FOLDING = 2,
        DOUBLE_DOOR_SINGLE_SWING = 3,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT = 4,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT = 5,
        DOUBLE_DOOR_SLIDING = 6,
        DOUBLE_SWING_LEFT = 7,
        DOUBLE_SWING_RIGHT = 8,
        FOLDING_TO_LEFT = 9,
        FOLDING_TO_RIGHT = 10,
        REVOLVING = 11,
        ROLLINGUP = 12,
        SINGLE_SWING_LEFT = 13,
        SINGLE_SWING_RIGHT = 14,
        SLIDING_TO_LEFT = 15,
        SLIDING_TO_RIGHT = 16,
        SWING_FIXED_LEFT = 17,
        SWING_FIXED_RIGHT = 18,
        USERDEFINED = 19,
        NOTDEFINED = 20
    }
}
