/*
 * Two direction senses plus NULL, stored as byte values 0 to 2.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDirectionSenseEnum : byte {
        NULL = 0,
        POSITIVE = 1,
        NEGATIVE = 2
    }
}
