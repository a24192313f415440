/*
 * Equipment resource kinds as byte values 0 to 10; NULL is zero, so
 * default(IfcConstructionEquipmentResourceTypeEnum) reads as NULL.
 */
namespace NotIfc.Ifc4 {
    public enum IfcConstructionEquipmentResourceTypeEnum : byte {
        NULL = 0,
        DEMOLISHING = 1,
        EARTHMOVING = 2,
        ERECTING = 3,
        HEATING = 4,
        LIGHTING = 5,
        PAVING = 6,
        PUMPING = 7,
        TRANSPORTING = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10
    }
}
