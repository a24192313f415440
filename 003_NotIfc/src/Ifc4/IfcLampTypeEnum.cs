/*
 * Lamp kinds as byte values 0 to 11; NULL at zero is what an unassigned field holds.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLampTypeEnum : byte {
        NULL = 0,
        COMPACTFLUORESCENT = 1,
        FLUORESCENT = 2,
        HALOGEN = 3,
        HIGHPRESSUREMERCURY = 4,
        HIGHPRESSURESODIUM = 5,
        LED = 6,
        METALHALIDE = 7,
        OLED = 8,
        TUNGSTENFILAMENT = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11
    }
}
