/*
 * Byte-backed track element kinds; by position NULL is 0, USERDEFINED 9 and NOTDEFINED 10.
 */
namespace NotIfc.Ifc4x3Add2
{
	// NotIfc2 Codegen for type definitions
	public enum IfcTrackElementTypeEnum : byte
	{
		NULL,
		BLOCKINGDEVICE,
		DERAILER,
		FROG,
		HALF_SET_OF_BLADES,
		SLEEPER,
		SPEEDREGULATOR,
		TRACKENDOFALIGNMENT,
		VEHICLESTOP,
		USERDEFINED,
		NOTDEFINED,
	}
}
