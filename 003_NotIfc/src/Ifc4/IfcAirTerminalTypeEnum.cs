namespace NotIfc.Ifc4;

/// <summary>
/// Air terminal kinds as bytes; REGISTER is 4, USERDEFINED 5.
/// </summary>
public enum IfcAirTerminalTypeEnum : byte
{
    NULL = 0,
    DIFFUSER,
    GRILLE,
    LOUVRE,
    REGISTER,
    USERDEFINED,
    NOTDEFINED
}
