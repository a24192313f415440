/*
 * Cooling tower draft kinds as byte values; NULL, at zero, is the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCoolingTowerTypeEnum : byte {
        NULL = 0,
        NATURALDRAFT = 1,
        MECHANICALINDUCEDDRAFT = 2,
        MECHANICALFORCEDDRAFT = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
