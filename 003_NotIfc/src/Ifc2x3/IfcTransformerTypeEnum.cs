/*
 * Transformer kinds as bytes; VOLTAGE is 3, NOTDEFINED 5.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTransformerTypeEnum : byte
{
    NULL = 0,
    CURRENT,
    FREQUENCY,
    VOLTAGE,
    USERDEFINED,
    NOTDEFINED,
}
