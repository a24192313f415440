/*
 * Reinforcing bar roles as bytes; RING is 7, USERDEFINED 8, NOTDEFINED 9.
 */
namespace NotIfc.Ifc2x3;

public enum IfcReinforcingBarRoleEnum : byte
{
    NULL = 0,
    MAIN,
    SHEAR,
    LIGATURE,
    STUD,
    PUNCHING,
    EDGE,
    RING,
    USERDEFINED,
    NOTDEFINED,
}
