/*
 * Outlet kinds stored as bytes 0 to 5, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcOutletTypeEnum : byte {
		NULL = 0,
		AUDIOVISUALOUTLET = 1,
		COMMUNICATIONSOUTLET = 2,
		POWEROUTLET = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
