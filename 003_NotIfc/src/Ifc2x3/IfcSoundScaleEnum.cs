/*
 * Sound scales as bytes; NR is 5, USERDEFINED 6, NOTDEFINED 7.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSoundScaleEnum : byte
{
    NULL = 0,
    DBA,
    DBB,
    DBC,
    NC,
    NR,
    USERDEFINED,
    NOTDEFINED,
}
