/*
 * Order kinds numbered 0 to 7, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcProjectOrderTypeEnum : byte {
		NULL = 0,
		CHANGEORDER = 1,
		MAINTENANCEWORKORDER = 2,
		MOVEORDER = 3,
		PURCHASEORDER = 4,
		WORKORDER = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}

}
