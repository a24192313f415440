/*
 * Two template kinds plus NULL, each pinned to a fixed byte value.
 */
namespace NotIfc.Ifc4 {
    public enum IfcComplexPropertyTemplateTypeEnum : byte {
        NULL = 0,
        P_COMPLEX = 1,
        Q_COMPLEX = 2
    }
}
