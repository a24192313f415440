/*
 * Enumerates task kinds, with NULL = 0 used as the fallback when parsing fails.
 */
namespace NotIfc.Ifc4
{

	public enum IfcTaskTypeEnum
	{
		ATTENDANCE = 1,
		CONSTRUCTION = 2,
		DEMOLITION = 3,
		DISMANTLE = 4,
		DISPOSAL = 5,
		INSTALLATION = 6,
		LOGISTIC = 7,
		MAINTENANCE = 8,
		MOVE = 9,
		OPERATION = 10,
		REMOVAL = 11,
		RENOVATION = 12,
		USERDEFINED = 13,
		NOTDEFINED = 14,
		NULL = 0
	}

}
