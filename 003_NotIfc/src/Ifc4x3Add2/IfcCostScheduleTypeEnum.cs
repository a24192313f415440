/*
 * Byte codes for cost schedule types; TENDER is 6 and NOTDEFINED is 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCostScheduleTypeEnum:byte{NULL=0,BUDGET,COSTPLAN,ESTIMATE,PRICEDBILLOFQUANTITIES,SCHEDULEOFRATES,TENDER,UNPRICEDBILLOFQUANTITIES,USERDEFINED,NOTDEFINED}
}
