/*
 * Structural curve member kinds in one byte; USERDEFINED is 6, NOTDEFINED 7.
 */
namespace NotIfc.Ifc2x3;

public enum IfcStructuralCurveTypeEnum : byte
{
    NULL = 0,
    RIGID_JOINED_MEMBER,
    PIN_JOINED_MEMBER,
    CABLE,
    TENSION_MEMBER,
    COMPRESSION_MEMBER,
    USERDEFINED,
    NOTDEFINED,
}
