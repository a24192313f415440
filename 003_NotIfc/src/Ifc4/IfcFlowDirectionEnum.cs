/*
 * Flow directions as bytes; NULL is zero and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFlowDirectionEnum : byte {
        NULL = 0,
        SOURCE = 1,
        SINK = 2,
        SOURCEANDSINK = 3,
        NOTDEFINED = 4
    }
}
