namespace NotIfc.Ifc4;

/// <summary>
/// Cable segment kinds in one byte; CORESEGMENT is 4, NOTDEFINED 6.
/// </summary>
public enum IfcCableSegmentTypeEnum : byte
{
    NULL = 0,
    BUSBARSEGMENT,
    CABLESEGMENT,
    CONDUCTORSEGMENT,
    CORESEGMENT,
    USERDEFINED,
    NOTDEFINED
}
