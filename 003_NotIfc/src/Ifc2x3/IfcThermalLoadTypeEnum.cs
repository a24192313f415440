/*
 * Thermal load kinds in one byte; RADIANT is 3, NOTDEFINED 4.
 */
namespace NotIfc.Ifc2x3;

public enum IfcThermalLoadTypeEnum : byte
{
    NULL = 0,
    SENSIBLE,
    LATENT,
    RADIANT,
    NOTDEFINED,
}
