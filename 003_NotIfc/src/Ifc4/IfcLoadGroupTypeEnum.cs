/*
 * Load group kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLoadGroupTypeEnum : byte {
        NULL = 0,
        LOAD_GROUP = 1,
        LOAD_CASE = 2,
        LOAD_COMBINATION = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
