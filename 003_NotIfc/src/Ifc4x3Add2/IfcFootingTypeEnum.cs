/*
 * NULL has no initializer but is still 0 as the first member; NOTDEFINED is 7.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFootingTypeEnum:byte{NULL,CAISSON_FOUNDATION,FOOTING_BEAM,PAD_FOOTING,PILE_CAP,STRIP_FOOTING,USERDEFINED,NOTDEFINED}
}
