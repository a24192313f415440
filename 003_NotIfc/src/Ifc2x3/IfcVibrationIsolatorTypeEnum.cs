/*
 * Vibration isolator kinds: COMPRESSION 1, SPRING 2, NOTDEFINED 4.
 */
namespace NotIfc.Ifc2x3;

public enum IfcVibrationIsolatorTypeEnum : byte
{
    NULL = 0,
    COMPRESSION,
    SPRING,
    USERDEFINED,
    NOTDEFINED,
}
