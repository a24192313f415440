/*
 * Unitary equipment kinds as bytes; ROOFTOPUNIT is 4, NOTDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcUnitaryEquipmentTypeEnum : byte
{
    NULL = 0,
    AIRHANDLER,
    AIRCONDITIONINGUNIT,
    SPLITSYSTEM,
    ROOFTOPUNIT,
    USERDEFINED,
    NOTDEFINED,
}
