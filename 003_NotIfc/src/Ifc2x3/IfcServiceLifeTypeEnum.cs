/*
 * Service life kinds as bytes from 1 to 5, with neither USERDEFINED nor NOTDEFINED.
 */
namespace NotIfc.Ifc2x3;

public enum IfcServiceLifeTypeEnum : byte
{
    NULL = 0,
    ACTUALSERVICELIFE,
    EXPECTEDSERVICELIFE,
    OPTIMISTICREFERENCESERVICELIFE,
    PESSIMISTICREFERENCESERVICELIFE,
    REFERENCESERVICELIFE,
}
