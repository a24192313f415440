/*
 * Lists coil kinds as byte values; NULL is zero, the default of an unset field.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCoilTypeEnum : byte {
        NULL = 0,
        DXCOOLINGCOIL = 1,
        ELECTRICHEATINGCOIL = 2,
        GASHEATINGCOIL = 3,
        HYDRONICCOIL = 4,
        STEAMHEATINGCOIL = 5,
        WATERCOOLINGCOIL = 6,
        WATERHEATINGCOIL = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
