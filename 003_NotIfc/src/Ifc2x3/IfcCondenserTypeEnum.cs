/*
 * Condenser kinds stored in one byte: NULL at zero, then six kinds, then USERDEFINED and
 * NOTDEFINED.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCondenserTypeEnum : byte {
		NULL = 0,
		WATERCOOLEDSHELLTUBE = 1,
		WATERCOOLEDSHELLCOIL = 2,
		WATERCOOLEDTUBEINTUBE = 3,
		WATERCOOLEDBRAZEDPLATE = 4,
		AIRCOOLED = 5,
		EVAPORATIVECOOLED = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
