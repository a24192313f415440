/*
 * A single byte value, NULL at zero, which is also default(IfcNullStyle).
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcNullStyle : byte {
		NULL = 0,
	}

}
