/*
 * Terminal kinds numbered 0 to 7; NULL at zero is the type's default value.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcFireSuppressionTerminalTypeEnum : byte {
		NULL = 0,
		BREECHINGINLET = 1,
		FIREHYDRANT = 2,
		HOSEREEL = 3,
		SPRINKLER = 4,
		SPRINKLERDEFLECTOR = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}
}
