/*
 * Three axis choices plus NULL, as byte values 0 to 3.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLayerSetDirectionEnum : byte {
        NULL = 0,
        AXIS1 = 1,
        AXIS2 = 2,
        AXIS3 = 3
    }
}
