/*
 * Wraps an IFC material definition representation, which adds a reference to the represented
 * material to the name, description and representation list of the general product representation.
 * Three public constructors each read the entity from one schema version. They resolve string
 * references to text through the entity's database, turn absent attributes into null or
 * IfcId.Null, and pass everything to one private constructor. Spawn creates the entity in the
 * database matching its version and returns a wrapper built from the caller's values and the new
 * entity id. The class is sealed, and its private constructor is reached only from within it.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry {
  /// <summary>
  /// Sealed subtype of ProductRepresentation. Only the material id is stored here; the name,
  /// description and list live in the base.
  /// </summary>
  public sealed class MaterialDefinitionRepresentation : ProductRepresentation {
    /// <summary>
    /// Id of the material this representation describes, or IfcId.Null when the source has none.
    /// </summary>
    public readonly IfcId RepresentedMaterial;

    public override ProductRepresentationId ProductRepresentationId => ProductRepresentationId.MaterialDefinitionRepresentation;

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public MaterialDefinitionRepresentation(Ifc2x3.IfcMaterialDefinitionRepresentation item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null, item.RepresentedMaterial.HasValue ? item.RepresentedMaterial.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4 ADD2 TC1
    /// </summary>
    public MaterialDefinitionRepresentation(Ifc4.IfcMaterialDefinitionRepresentation item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null, item.RepresentedMaterial.HasValue ? item.RepresentedMaterial.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4X3 ADD2
    /// </summary>
    public MaterialDefinitionRepresentation(Ifc4x3Add2.IfcMaterialDefinitionRepresentation item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null, item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.Representations.HasValue ? item.Representations.Value : null, item.RepresentedMaterial.HasValue ? item.RepresentedMaterial.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// Private, so instances come only from the reading constructors or from Spawn.
    /// </summary>
    private MaterialDefinitionRepresentation(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string? name, string? description, ReadOnlyCollection<IfcId>? representations, IfcId representedMaterial)
      : base(version, ifcId, name, description, representations) {
      RepresentedMaterial = representedMaterial;
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public static new MaterialDefinitionRepresentation Spawn(Database db, string name, string description, ReadOnlyCollection<IfcId> representations, IfcId representedMaterial) {
      // Declared with new, so it hides the base Spawn; the base version runs only when called
      // through ProductRepresentation. The switch on db.Version selects the database for that
      // schema.
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
            var db2x3 = db.Database2x3;
            // Name and description each become a separate string entity, spawned before this one,
            // and their ids fill the entries. A null list is written as an empty entry holding
            // null, and a null material id as an empty id entry.
            var item2x3 = Ifc2x3.IfcMaterialDefinitionRepresentation.Spawn(db2x3,
              name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, name).IfcId),
              description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, description).IfcId),
              representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations),
              representedMaterial.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, representedMaterial));
            // The wrapper stores the same representations collection object that the caller passed
            // in, along with the new entity's id.
            return new MaterialDefinitionRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, name, description, representations, representedMaterial);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: {
            var db4 = db.Database4;
            var item4 = Ifc4.IfcMaterialDefinitionRepresentation.Spawn(db4,
              name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, name).IfcId),
              description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, description).IfcId),
              representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations),
              representedMaterial.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, representedMaterial));
            return new MaterialDefinitionRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, name, description, representations, representedMaterial);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
            var db4x3Add2 = db.Database4x3Add2;
            var item4x3Add2 = Ifc4x3Add2.IfcMaterialDefinitionRepresentation.Spawn(db4x3Add2,
              name == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, name).IfcId),
              description == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, description).IfcId),
              representations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, representations),
              representedMaterial.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, representedMaterial));
            return new MaterialDefinitionRepresentation(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3Add2.IfcId, name, description, representations, representedMaterial);
          }
        default:
          // Versions other than the three handled throw NotImplementedException naming the
          // version, before any entity is spawned.
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
