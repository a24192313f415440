/*
 * Light emission sources as byte values 0 to 11, with NULL at zero; NOTDEFINED closes the list and
 * there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLightEmissionSourceEnum : byte {
        NULL = 0,
        COMPACTFLUORESCENT = 1,
        FLUORESCENT = 2,
        HIGHPRESSUREMERCURY = 3,
        HIGHPRESSURESODIUM = 4,
        LIGHTEMITTINGDIODE = 5,
        LOWPRESSURESODIUM = 6,
        LOWVOLTAGEHALOGEN = 7,
        MAINVOLTAGEHALOGEN = 8,
        METALHALIDE = 9,
        TUNGSTENFILAMENT = 10,
        NOTDEFINED = 11
    }
}
