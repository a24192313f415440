namespace NotIfc.Ifc4;

/// <summary>
/// Beam kinds in one byte; T_BEAM is 6, USERDEFINED 7, NOTDEFINED 8.
/// </summary>
public enum IfcBeamTypeEnum : byte
{
    NULL = 0,
    BEAM,
    JOIST,
    HOLLOWCORE,
    LINTEL,
    SPANDREL,
    T_BEAM,
    USERDEFINED,
    NOTDEFINED
}
