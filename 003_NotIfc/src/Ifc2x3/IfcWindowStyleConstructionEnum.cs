/*
 * Window frame materials as bytes; OTHER_CONSTRUCTION is 7, NOTDEFINED 8.
 */
namespace NotIfc.Ifc2x3;

public enum IfcWindowStyleConstructionEnum : byte
{
    NULL = 0,
    ALUMINIUM,
    HIGH_GRADE_STEEL,
    STEEL,
    WOOD,
    ALUMINIUM_WOOD,
    PLASTIC,
    OTHER_CONSTRUCTION,
    NOTDEFINED,
}
