namespace NotIfc.Ifc4;

/// <summary>
/// Alarm kinds in one byte; WHISTLE is 6, NOTDEFINED 8.
/// </summary>
public enum IfcAlarmTypeEnum : byte
{
    NULL = 0,
    BELL,
    BREAKGLASSBUTTON,
    LIGHT,
    MANUALPULLBOX,
    SIREN,
    WHISTLE,
    USERDEFINED,
    NOTDEFINED
}
