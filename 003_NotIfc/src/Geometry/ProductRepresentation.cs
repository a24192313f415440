/*
 * Base wrapper for IFC product representations. It holds the optional name, description and list
 * of representation ids common to all of them, on top of the version and id kept by GeometryBase.
 * Subtypes pass their resolved values through the protected constructor and override
 * ProductRepresentationId to identify themselves. A plain instance can be read from any of the
 * three schemas, but Spawn creates one only for IFC 2x3 and throws for the two later versions.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry {
  public class ProductRepresentation : GeometryBase {
    /// <summary>
    /// Tag returned for plain instances; each subtype overrides it with its own value.
    /// </summary>
    public virtual ProductRepresentationId ProductRepresentationId => ProductRepresentationId.ProductRepresentation;

    public readonly string? Name;
    public readonly string? Description;
    /// <summary>
    /// Despite its declared type, it holds null when the source entity had no representation list.
    /// </summary>
    public readonly ReadOnlyCollection<IfcId> Representations;

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public ProductRepresentation(Ifc2x3.IfcProductRepresentation item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4 ADD2 TC1
    /// </summary>
    public ProductRepresentation(Ifc4.IfcProductRepresentation item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4X3 ADD2
    /// </summary>
    public ProductRepresentation(Ifc4x3Add2.IfcProductRepresentation item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// Protected entry point used by the public constructors and by subtypes; version and id go to
    /// GeometryBase.
    /// </summary>
    protected ProductRepresentation(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string? name, string? description, ReadOnlyCollection<IfcId>? representations)
      : base(version, ifcId) {
      Name = name;
      Description = description;
      Representations = representations;
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public static ProductRepresentation Spawn(Database db, string? name, string? description, ReadOnlyCollection<IfcId>? representations) {
      // Only the IFC 2x3 case writes anything. The other two cases throw before touching the
      // database.
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          // The name and description string entities are spawned before the representation entity,
          // and null arguments become empty entries.
          var db2x3 = db.Database2x3;
          var item2x3 = Ifc2x3.IfcProductRepresentation.Spawn(db2x3,
            name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, name).IfcId),
            description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, description).IfcId),
            representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations));
          return new ProductRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, name, description, representations);
        // The exception message says the entity is abstract in this schema. Callers here go
        // through a subtype's Spawn, which hides this method.
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          throw new Exception($"Ifc4Add2Tc1.{nameof(Ifc4.IfcProductRepresentation)} is abstract.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          throw new Exception($"Ifc4x3Add2.{nameof(Ifc4x3Add2.IfcProductRepresentation)} is abstract.");
        // Unknown versions throw NotImplementedException with the version name.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
