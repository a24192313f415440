/*
 * Holds a text literal with an extent as one object that does not depend on the schema version,
 * and can also create such an entity in a database. Each of the three public constructors reads an
 * item from one schema version. It resolves optional string references through that item's
 * database, mapping an absent string to null and an absent id to IfcId.Null, then hands off to the
 * private constructor. That constructor passes the shared text fields to TextLiteral and keeps
 * Extent and BoxAlignment. Spawn works the other way: it picks the schema from db.Version, writes
 * the entity there and wraps the new id.
 */
using System;
using System.IO;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry {
  public sealed class TextLiteralWithExtent : TextLiteral {

    /// <summary>
    /// Id of the extent entity, or IfcId.Null when the source item left it unset.
    /// </summary>
    public readonly IfcId Extent;
    /// <summary>
    /// Resolved alignment text, or null when the attribute was absent; the raw string reference is
    /// not kept.
    /// </summary>
    public readonly string BoxAlignment;

    public override RepresentationItemId RepresentationItemId => RepresentationItemId.TextLiteralWithExtent;

    /// <summary>
    /// Literal and BoxAlignment are stored as references to string entries, so each is looked up
    /// with item.Database.GetString only when HasValue is true; otherwise null is passed.
    /// </summary>
    public TextLiteralWithExtent(NotIfc.Ifc2x3.IfcTextLiteralWithExtent item) : this(
      Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, 
      item.Literal.HasValue ? item.Database.GetString(item.Literal.Value) : null, item.Placement.HasValue ? item.Placement.Value : IfcId.Null, item.Path.Convert(),
      item.Extent.HasValue ? item.Extent.Value : IfcId.Null, item.BoxAlignment.HasValue ? item.Database.GetString(item.BoxAlignment.Value) : null) {
    }

    public TextLiteralWithExtent(NotIfc.Ifc4.IfcTextLiteralWithExtent item) : this(
      Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, 
      item.Literal.HasValue ? item.Database.GetString(item.Literal.Value) : null, item.Placement.HasValue ? item.Placement.Value : IfcId.Null, item.Path.Convert(),
      item.Extent.HasValue ? item.Extent.Value : IfcId.Null, item.BoxAlignment.HasValue ? item.Database.GetString(item.BoxAlignment.Value) : null) {
    }

    public TextLiteralWithExtent(NotIfc.Ifc4x3Add2.IfcTextLiteralWithExtent item) : this(
      Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, 
      item.Literal.HasValue ? item.Database.GetString(item.Literal.Value) : null, item.Placement.HasValue ? item.Placement.Value : IfcId.Null, item.Path.Convert(),
      item.Extent.HasValue ? item.Extent.Value : IfcId.Null, item.BoxAlignment.HasValue ? item.Database.GetString(item.BoxAlignment.Value) : null) {
    }

    /// <summary>
    /// Shared target of every constructor and of Spawn; the version argument records which schema
    /// the id belongs to.
    /// </summary>
    private TextLiteralWithExtent(Obtevia.MicroIfc.IfcVersion version, 
      IfcId ifcId, string literal, IfcId placement, IfcTextPath path,
      IfcId extent, string boxAlignment) : base(version, ifcId, literal, placement, path) {
      this.Extent = extent;
      this.BoxAlignment = boxAlignment;
    }

    /// <summary>
    /// Null strings and IfcId.Null ids become DataEntry.Null entries. Each non-null string first
    /// creates its own string entity, so a call with both literal and boxAlignment set adds two
    /// string entities before the text literal itself.
    /// </summary>
    public static TextLiteralWithExtent Spawn(Database db, string literal, 
      IfcId placement, IfcTextPath path, 
      IfcId extent, string boxAlignment) {
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
          var database = db.Database2x3;
          // The string entities are spawned while the argument list is evaluated, so they exist in
          // the database before the text literal that refers to them.
          var item = Ifc2x3.IfcTextLiteralWithExtent.Spawn(database,
              literal == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(database, literal).IfcId),
              placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
              TextPathExtensions.ConvertTo2x3(path),
              extent.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extent),
              boxAlignment == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(database, boxAlignment).IfcId));
          // The wrapper is built from the arguments passed in, not read back from the stored item;
          // only the id comes from the new entity.
          return new TextLiteralWithExtent(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
            item.IfcId,
            literal, placement, path,
            extent, boxAlignment);
        }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: {
          var database = db.Database4;
          var item = Ifc4.IfcTextLiteralWithExtent.Spawn(database,
              literal == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database, literal).IfcId),
              placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
              TextPathExtensions.ConvertTo4(path),
              extent.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extent),
              boxAlignment == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(database, boxAlignment).IfcId));
          return new TextLiteralWithExtent(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
            item.IfcId,
            literal, placement, path,
            extent, boxAlignment);
        }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
          var database = db.Database4x3Add2;
          var item = Ifc4x3Add2.IfcTextLiteralWithExtent.Spawn(database,
              literal == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database, literal).IfcId),
              placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
              TextPathExtensions.ConvertTo4x3Add2(path),
              extent.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, extent),
              boxAlignment == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(database, boxAlignment).IfcId));
          return new TextLiteralWithExtent(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId,
            literal, placement, path,
            extent, boxAlignment);
        }
        default:
          // Any version without a matching case throws here, before anything is written to a
          // database.
          throw new NotImplementedException(db.Version.ToString());
      }
    }

  }

}
