/*
 * NULL, SOURCE, SINK, SOURCEANDSINK and NOTDEFINED stored as bytes zero to four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcFlowDirectionEnum : byte {
		NULL = 0,
		SOURCE = 1,
		SINK = 2,
		SOURCEANDSINK = 3,
		NOTDEFINED = 4,
	}
}
