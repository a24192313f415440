/*
 * Wraps an IFC product definition shape, a product representation with no attributes beyond the
 * base name, description and list of representation ids. Each of the three public constructors
 * reads one schema's entity and passes the resolved values to a private constructor, which only
 * forwards them to ProductRepresentation. Spawn writes a new entity into the database of the
 * matching schema version and returns a wrapper holding the caller's values and the new id.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry {
  /// <summary>
  /// The IfcProductDefinitionShape defines geometric or topological representations for products.
  /// </summary>
  public sealed class ProductDefinitionShape : ProductRepresentation {
    /// <summary>
    /// Overridden so that callers can tell this subtype apart by the returned tag, without a type
    /// test.
    /// </summary>
    public override ProductRepresentationId ProductRepresentationId => ProductRepresentationId.ProductDefinitionShape;

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public ProductDefinitionShape(Ifc2x3.IfcProductDefinitionShape item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4 ADD2 TC1
    /// </summary>
    public ProductDefinitionShape(Ifc4.IfcProductDefinitionShape item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4X3 ADD2
    /// </summary>
    public ProductDefinitionShape(Ifc4x3Add2.IfcProductDefinitionShape item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// Adds nothing to the base. It gives the public constructors and Spawn one shared path into
    /// ProductRepresentation.
    /// </summary>
    private ProductDefinitionShape(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string? name, string? description, ReadOnlyCollection<IfcId>? representations)
      : base(version, ifcId, name, description, representations) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public static new ProductDefinitionShape Spawn(Database db, string name, string description, ReadOnlyCollection<IfcId> representations) {
      // Hides ProductRepresentation.Spawn. Unlike the base method, it creates an entity in all
      // three schemas.
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
            var db2x3 = db.Database2x3;
            // Name and description are spawned as their own string entities before the shape, and
            // their ids become the entries. Null arguments become DataEntry.Null entries, and a
            // null list becomes an empty entry holding null.
            var item2x3 = Ifc2x3.IfcProductDefinitionShape.Spawn(db2x3,
              name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, name).IfcId),
              description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, description).IfcId),
              representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations));
            // The wrapper keeps the caller's arguments and takes only its id from the spawned
            // entity.
            return new ProductDefinitionShape(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, name, description, representations);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: {
            var db4 = db.Database4;
            var item4 = Ifc4.IfcProductDefinitionShape.Spawn(db4,
              name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, name).IfcId),
              description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, description).IfcId),
              representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations));
            return new ProductDefinitionShape(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, name, description, representations);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
            var db4x3Add2 = db.Database4x3Add2;
            var item4x3Add2 = Ifc4x3Add2.IfcProductDefinitionShape.Spawn(db4x3Add2,
              name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, name).IfcId),
              description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, description).IfcId),
              representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations));
            return new ProductDefinitionShape(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3Add2.IfcId, name, description, representations);
          }
        default:
          // Any version other than the three cases throws NotImplementedException with the version
          // name.
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
