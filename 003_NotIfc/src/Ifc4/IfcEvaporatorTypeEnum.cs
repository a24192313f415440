/*
 * Evaporator kinds as byte values 0 to 8; NULL, at zero, is the default of an unset field.
 */
namespace NotIfc.Ifc4 {
    public enum IfcEvaporatorTypeEnum : byte {
        NULL = 0,
        DIRECTEXPANSION = 1,
        DIRECTEXPANSIONSHELLANDTUBE = 2,
        DIRECTEXPANSIONTUBEINTUBE = 3,
        DIRECTEXPANSIONBRAZEDPLATE = 4,
        FLOODEDSHELLANDTUBE = 5,
        SHELLANDCOIL = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8
    }
}
