/*
 * Two coordinate choices plus NULL, as byte values 0 to 2.
 */
namespace NotIfc.Ifc4 {
    public enum IfcGlobalOrLocalEnum : byte {
        NULL = 0,
        GLOBAL_COORDS = 1,
        LOCAL_COORDS = 2
    }
}
