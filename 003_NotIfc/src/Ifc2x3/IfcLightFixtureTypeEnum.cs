/*
 * Fixture kinds numbered 0 to 4 in one byte, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLightFixtureTypeEnum : byte {
		NULL = 0,
		POINTSOURCE = 1,
		DIRECTIONSOURCE = 2,
		USERDEFINED = 3,
		NOTDEFINED = 4,
	}
}
