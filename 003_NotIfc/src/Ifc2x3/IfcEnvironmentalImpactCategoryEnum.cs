/*
 * Impact categories stored as bytes 0 to 8; NULL is the zero default.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcEnvironmentalImpactCategoryEnum : byte {
		NULL = 0,
		COMBINEDVALUE = 1,
		DISPOSAL = 2,
		EXTRACTION = 3,
		INSTALLATION = 4,
		MANUFACTURE = 5,
		TRANSPORTATION = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
