/*
 * Request channels as bytes; VERBAL is 5, USERDEFINED 6, NOTDEFINED 7.
 */
namespace NotIfc.Ifc4;

public enum IfcActionRequestTypeEnum : byte
{
    NULL = 0,
    EMAIL,
    FAX,
    PHONE,
    POST,
    VERBAL,
    USERDEFINED,
    NOTDEFINED
}
