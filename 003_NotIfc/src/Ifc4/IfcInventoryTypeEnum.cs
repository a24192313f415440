/*
 * Inventory kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcInventoryTypeEnum : byte {
        NULL = 0,
        ASSETINVENTORY = 1,
        SPACEINVENTORY = 2,
        FURNITUREINVENTORY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
