namespace NotIfc.Ifc4;

/// <summary>
/// Cable carrier segment kinds in one byte; CONDUITSEGMENT is 4.
/// </summary>
public enum IfcCableCarrierSegmentTypeEnum : byte
{
    NULL = 0,
    CABLELADDERSEGMENT,
    CABLETRAYSEGMENT,
    CABLETRUNKINGSEGMENT,
    CONDUITSEGMENT,
    USERDEFINED,
    NOTDEFINED
}
