/*
 * Three composition levels plus NULL, with no USERDEFINED or NOTDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcElementCompositionEnum : byte {
        NULL = 0,
        COMPLEX = 1,
        ELEMENT = 2,
        PARTIAL = 3
    }
}
