/*
 * Reflectance models in one byte, with no USERDEFINED member; NOTDEFINED ends at 10.
 */
namespace NotIfc.Ifc2x3;

public enum IfcReflectanceMethodEnum : byte
{
    NULL = 0,
    BLINN,
    FLAT,
    GLASS,
    MATT,
    METAL,
    MIRROR,
    PHONG,
    PLASTIC,
    STRAUSS,
    NOTDEFINED,
}
