/*
 * Interceptor kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcInterceptorTypeEnum : byte {
        NULL = 0,
        CYCLONIC = 1,
        GREASE = 2,
        OIL = 3,
        PETROL = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
