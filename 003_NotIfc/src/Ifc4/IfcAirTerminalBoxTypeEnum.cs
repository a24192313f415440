namespace NotIfc.Ifc4;

/// <summary>
/// Air terminal box flow kinds in one byte; NOTDEFINED is 5.
/// </summary>
public enum IfcAirTerminalBoxTypeEnum : byte
{
    NULL = 0,
    CONSTANTFLOW,
    VARIABLEFLOWPRESSUREDEPENDANT,
    VARIABLEFLOWPRESSUREINDEPENDANT,
    USERDEFINED,
    NOTDEFINED
}
