/*
 * Engine combustion kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcEngineTypeEnum : byte {
        NULL = 0,
        EXTERNALCOMBUSTION = 1,
        INTERNALCOMBUSTION = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
