/*
 * Start and finish link types in one byte; NOTDEFINED is 5.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSequenceEnum : byte
{
    NULL = 0,
    START_START,
    START_FINISH,
    FINISH_START,
    FINISH_FINISH,
    NOTDEFINED,
}
