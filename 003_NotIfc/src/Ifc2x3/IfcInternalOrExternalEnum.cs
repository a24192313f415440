/*
 * NULL, INTERNAL, EXTERNAL and NOTDEFINED stored as bytes zero to three.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcInternalOrExternalEnum : byte {
		NULL = 0,
		INTERNAL = 1,
		EXTERNAL = 2,
		NOTDEFINED = 3,
	}
}
