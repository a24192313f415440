/*
 * Chamber kinds as consecutive bytes 0 to 10; NULL is zero, so fields left at their default hold
 * NULL.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDistributionChamberElementTypeEnum : byte {
		NULL = 0,
		FORMEDDUCT = 1,
		INSPECTIONCHAMBER = 2,
		INSPECTIONPIT = 3,
		MANHOLE = 4,
		METERCHAMBER = 5,
		SUMP = 6,
		TRENCH = 7,
		VALVECHAMBER = 8,
		USERDEFINED = 9,
		NOTDEFINED = 10,
	}
}
