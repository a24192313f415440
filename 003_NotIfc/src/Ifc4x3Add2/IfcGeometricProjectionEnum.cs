/*
 * NULL is 0 without an initializer; PLAN_VIEW is 4 and NOTDEFINED is 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcGeometricProjectionEnum:byte{NULL,ELEVATION_VIEW,GRAPH_VIEW,MODEL_VIEW,PLAN_VIEW,REFLECTED_PLAN_VIEW,SECTION_VIEW,SKETCH_VIEW,USERDEFINED,NOTDEFINED}
}
