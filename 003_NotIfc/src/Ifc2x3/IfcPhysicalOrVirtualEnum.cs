/*
 * NULL, PHYSICAL, VIRTUAL and NOTDEFINED, valued zero to three.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPhysicalOrVirtualEnum : byte {
		NULL = 0,
		PHYSICAL = 1,
		VIRTUAL = 2,
		NOTDEFINED = 3,
	}
}
