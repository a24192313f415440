/*
 * Byte codes: SINK 1, SOURCE 2, SOURCEANDSINK 3, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFlowDirectionEnum:byte{NULL=0,SINK,SOURCE,SOURCEANDSINK,NOTDEFINED}
}
