/*
 * Turns a schema-specific product representation into the matching wrapper by its runtime class
 * id, with one overload per schema version.
 */
using System;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry {
  internal static class ProductRepresentationConversion {
    public static ProductRepresentation Convert(Ifc2x3.IfcProductRepresentation item) {
      ProductRepresentation result;
      // The class id picks the wrapper type, and the cast goes to the schema class named by that
      // id. Example: an IFC 2x3 item whose class id is IfcProductDefinitionShape yields a
      // ProductDefinitionShape.
      switch (item.ClassId()) {
        case Ifc2x3.IfcClassId.IfcMaterialDefinitionRepresentation:
          result = new MaterialDefinitionRepresentation((Ifc2x3.IfcMaterialDefinitionRepresentation) item);
          break;
        case Ifc2x3.IfcClassId.IfcProductDefinitionShape:
          result = new ProductDefinitionShape((Ifc2x3.IfcProductDefinitionShape) item);
          break;
        // Only the IFC 2x3 overload accepts a plain product representation; the other two
        // overloads throw for it.
        case Ifc2x3.IfcClassId.IfcProductRepresentation:
          result = new ProductRepresentation(item);
          break;
        // Any other class id throws NotImplementedException with its name.
        default:
          throw new NotImplementedException(item.ClassId().ToString());
      }
      return result;
    }

    public static ProductRepresentation Convert(Ifc4.IfcProductRepresentation item) {
      ProductRepresentation result;
      // Same dispatch for IFC4, limited to the two concrete subtypes.
      switch (item.ClassId()) {
        case Ifc4.IfcClassId.IfcMaterialDefinitionRepresentation:
          result = new MaterialDefinitionRepresentation((Ifc4.IfcMaterialDefinitionRepresentation) item);
          break;
        case Ifc4.IfcClassId.IfcProductDefinitionShape:
          result = new ProductDefinitionShape((Ifc4.IfcProductDefinitionShape) item);
          break;
        default:
          throw new NotImplementedException(item.ClassId().ToString());
      }
      return result;
    }

    public static ProductRepresentation Convert(Ifc4x3Add2.IfcProductRepresentation item) {
      ProductRepresentation result;
      // Same dispatch for IFC 4x3 ADD2, again limited to the two concrete subtypes.
      switch (item.ClassId()) {
        case Ifc4x3Add2.IfcClassId.IfcMaterialDefinitionRepresentation:
          result = new MaterialDefinitionRepresentation((Ifc4x3Add2.IfcMaterialDefinitionRepresentation) item);
          break;
        case Ifc4x3Add2.IfcClassId.IfcProductDefinitionShape:
          result = new ProductDefinitionShape((Ifc4x3Add2.IfcProductDefinitionShape) item);
          break;
        default:
          throw new NotImplementedException(item.ClassId().ToString());
      }
      return result;
    }
  }
}
