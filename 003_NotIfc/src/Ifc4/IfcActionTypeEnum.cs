/*
 * Action categories in one byte; EXTRAORDINARY_A is 3, NOTDEFINED 5.
 */
namespace NotIfc.Ifc4;

public enum IfcActionTypeEnum : byte
{
    NULL = 0,
    PERMANENT_G,
    VARIABLE_Q,
    EXTRAORDINARY_A,
    USERDEFINED,
    NOTDEFINED
}
