/*
 * Controller kinds as byte values 0 to 7, where NULL, at zero, is the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcControllerTypeEnum : byte {
        NULL = 0,
        FLOATING = 1,
        PROGRAMMABLE = 2,
        PROPORTIONAL = 3,
        MULTIPOSITION = 4,
        TWOPOSITION = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7
    }
}
