namespace NotIfc.Ifc4;

/// <summary>
/// Cable carrier fitting kinds as bytes; TEE is 4, USERDEFINED 5.
/// </summary>
public enum IfcCableCarrierFittingTypeEnum : byte
{
    NULL = 0,
    BEND,
    CROSS,
    REDUCER,
    TEE,
    USERDEFINED,
    NOTDEFINED
}
