/*
 * Texture map roles in one byte; TRANSPARENCYMAP is 8, NOTDEFINED 9.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSurfaceTextureEnum : byte
{
    NULL = 0,
    BUMP,
    OPACITY,
    REFLECTION,
    SELFILLUMINATION,
    SHININESS,
    SPECULAR,
    TEXTURE,
    TRANSPARENCYMAP,
    NOTDEFINED,
}
