/*
 * Byte codes: NULL 0, ATEND 1, ATPATH 2, ATSTART 3, NOTDEFINED 4.
 */
using Obtevia;
namespace NotIfc.Ifc4x3Add2{
  public enum IfcConnectionTypeEnum:byte{NULL=0,ATEND,ATPATH,ATSTART,NOTDEFINED}
}
