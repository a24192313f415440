/*
 * Byte values NULL, ATPATH, ATSTART, ATEND and NOTDEFINED, numbered zero to four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcConnectionTypeEnum : byte {
		NULL = 0,
		ATPATH = 1,
		ATSTART = 2,
		ATEND = 3,
		NOTDEFINED = 4,
	}
}
