/*
 * Inventory kinds numbered 0 to 5, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcInventoryTypeEnum : byte {
		NULL = 0,
		ASSETINVENTORY = 1,
		SPACEINVENTORY = 2,
		FURNITUREINVENTORY = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
