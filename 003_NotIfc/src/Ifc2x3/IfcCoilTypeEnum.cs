/*
 * Coil kinds stored in one byte: NULL is zero, USERDEFINED is seven and NOTDEFINED is eight, the
 * last value.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCoilTypeEnum : byte {
		NULL = 0,
		DXCOOLINGCOIL = 1,
		WATERCOOLINGCOIL = 2,
		STEAMHEATINGCOIL = 3,
		WATERHEATINGCOIL = 4,
		ELECTRICHEATINGCOIL = 5,
		GASHEATINGCOIL = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}

}
