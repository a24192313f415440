/*
 * Schedule periods in one byte; DAILY is 4, USERDEFINED 5.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTimeSeriesScheduleTypeEnum : byte
{
    NULL = 0,
    ANNUAL,
    MONTHLY,
    WEEKLY,
    DAILY,
    USERDEFINED,
    NOTDEFINED,
}
