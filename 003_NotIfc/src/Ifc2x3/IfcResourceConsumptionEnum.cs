/*
 * Consumption and occupancy states in one byte; USERDEFINED is 7 and NOTDEFINED 8.
 */
namespace NotIfc.Ifc2x3;

public enum IfcResourceConsumptionEnum : byte
{
    NULL = 0,
    CONSUMED,
    PARTIALLYCONSUMED,
    NOTCONSUMED,
    OCCUPIED,
    PARTIALLYOCCUPIED,
    NOTOCCUPIED,
    USERDEFINED,
    NOTDEFINED,
}
