/*
 * Discrete accessory kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDiscreteAccessoryTypeEnum : byte {
        NULL = 0,
        ANCHORPLATE = 1,
        BRACKET = 2,
        SHOE = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
