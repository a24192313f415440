/*
 * Transport element kinds in one byte; MOVINGWALKWAY is 3.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTransportElementTypeEnum : byte
{
    NULL = 0,
    ELEVATOR,
    ESCALATOR,
    MOVINGWALKWAY,
    USERDEFINED,
    NOTDEFINED,
}
