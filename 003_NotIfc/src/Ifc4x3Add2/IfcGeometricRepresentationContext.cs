/*
 * Represents one geometric representation context: the inherited context identifier and type, plus
 * coordinate space dimension, precision, world coordinate system and true north. Objects come from
 * three paths: parsing positional text tokens, Spawn (which reuses an identical registered object
 * when one exists), or AddCopyTo into another database. Only the public constructor registers the
 * object. Spawn uses the protected constructor with a null database as an unregistered lookup
 * probe. SameContent compares the stored attribute values, while DeepHash and DeepEquals follow
 * references through the owning database and fold in add-on sets.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  // Code generated from Ifc4x3Add2.exp

  /// <summary>
  /// EntityType IfcGeometricRepresentationContext
  /// </summary>
  public class IfcGeometricRepresentationContext : IfcRepresentationContext, IIfcCoordinateReferenceSystemSelect
  {
    public readonly Entry<int> CoordinateSpaceDimension;
    public readonly Entry<double> Precision;
    /// <summary>
    /// Holds an id reference. ReferencedIfcIds reports it only when the entry carries a value whose
    /// id is not null, and the same rule applies to TrueNorth.
    /// </summary>
    public readonly Entry<IfcId> WorldCoordinateSystem;
    public readonly Entry<IfcId> TrueNorth;
    public override IfcClassId ClassId() { return IfcClassId.IfcGeometricRepresentationContext; }

    /// <summary>
    /// Computes the content hash and then calls AddToDatabase, so every object built through this
    /// constructor is registered in the given database. The parser and AddCopyTo both rely on this.
    /// </summary>
    public IfcGeometricRepresentationContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6)
      : this(database, id, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, 
        ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6))
    { AddToDatabase(); }

    /// <summary>
    /// Takes a precomputed hash and does not register the object. A caller that needs the object
    /// stored must call AddToDatabase itself, as Spawn does.
    /// </summary>
    protected IfcGeometricRepresentationContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6, uint contentHash)
      : base(database, id, contextIdentifier_1, contextType_2, contentHash ) {
      this.CoordinateSpaceDimension = coordinateSpaceDimension_3;
      this.Precision = precision_4;
      this.WorldCoordinateSystem = worldCoordinateSystem_5;
      this.TrueNorth = trueNorth_6;
    }

    /// <summary>
    /// Returns an existing object with identical content if one is registered, otherwise creates
    /// and registers a new one. For example, if matches exist with ids 12 and 7, the object with id
    /// 7 is returned. If there is no match and MaxIfcId() is 40, the new object gets id 41.
    /// </summary>
    public static IfcGeometricRepresentationContext Spawn(IfcDatabase db, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6) {
      uint contentHash = ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6);
      // The probe has a null database and IfcId.Null and is never added. It exists only so
      // ExistingIfcId can compare its content and hash against registered objects.
      var ids = db.ExistingIfcId(new IfcGeometricRepresentationContext(null, IfcId.Null, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, contentHash));
      if (ids != null) return (IfcGeometricRepresentationContext)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
      var result = new IfcGeometricRepresentationContext(db, new IfcId(db.MaxIfcId() + 1), contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Reads six positional tokens in declaration order, and a missing position is treated as "$".
    /// For example, with four tokens, WorldCoordinateSystem and TrueNorth both parse "$". A token
    /// that fails to parse is logged and replaced by a Null entry (IfcId.Null, 0 or 0d). The object
    /// is still built and registered, and only the returned flag reports failure.
    /// </summary>
    public static (bool, IfcBase) TryGeometricRepresentationContextFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
      string token = data.Count > 0 ? data[0] : "$";
      var success0 = ImportIO.TryFromIfcString(token, out Entry <IfcId> contextIdentifier_1);
      if (!success0) { Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); contextIdentifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = data.Count > 1 ? data[1] : "$";
      var success1 = ImportIO.TryFromIfcString(token, out Entry <IfcId> contextType_2);
      if (!success1) { Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); contextType_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = data.Count > 2 ? data[2] : "$";
      var success2 = ImportIO.TryFromIfcString(token, out Entry <int> coordinateSpaceDimension_3);
      if (!success2) { Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + token); coordinateSpaceDimension_3 = new Entry<int>(DataEntry.Null, 0); }
      token = data.Count > 3 ? data[3] : "$";
      var success3 = ImportIO.TryFromIfcString(token, out Entry <double> precision_4);
      if (!success3) { Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token); precision_4 = new Entry<double>(DataEntry.Null, 0d); }
      token = data.Count > 4 ? data[4] : "$";
      // This is the only attribute parsed as a select, so it alone receives the database during
      // parsing.
      var success4 = ImportIO.TrySelectFromIfcString(token, database, out Entry <IfcId> worldCoordinateSystem_5);
      if (!success4) { Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + token); worldCoordinateSystem_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      token = data.Count > 5 ? data[5] : "$";
      var success5 = ImportIO.TryFromIfcString(token, out Entry <IfcId> trueNorth_6);
      if (!success5) { Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token); trueNorth_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      return (success0 && success1 && success2 && success3 && success4 && success5, new IfcGeometricRepresentationContext(database, id, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6));
    }

    /// <summary>
    /// Writes the attributes in the same order the parser reads them. The identifier, type and
    /// world coordinate system use the select form, which needs the database.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCGEOMETRICREPRESENTATIONCONTEXT(" + ImportIO.SelectToIfcString(this.ContextIdentifier, Database) + "," + ImportIO.SelectToIfcString(this.ContextType, Database) + "," + ImportIO.ToIfcString(this.CoordinateSpaceDimension) + "," + ImportIO.ToIfcString(this.Precision) + "," + ImportIO.SelectToIfcString(this.WorldCoordinateSystem, Database) + "," + ImportIO.ToIfcString(this.TrueNorth) + ");"; }

    /// <summary>
    /// Base-class references come first, followed by the world coordinate system and true north.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var item in base.ReferencedIfcIds()) yield return item;
      if (WorldCoordinateSystem.Data == DataEntry.Value) { var id = WorldCoordinateSystem.Value; if (!id.IsNull) yield return WorldCoordinateSystem.Value; }
      if (TrueNorth.Data == DataEntry.Value) { var id = TrueNorth.Value; if (!id.IsNull) yield return TrueNorth.Value; }
      yield break;
    }

    /// <summary>
    /// Remaps every id-valued attribute, including the object's own id, through the map. The
    /// dimension and precision are passed through unchanged. The public constructor registers the
    /// copy in the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var new_IfcId = this.IfcId.IfcIdCopy(map);
      var new_ContextIdentifier = ContextIdentifier.IfcIdCopy(map);
      var new_ContextType = ContextType.IfcIdCopy(map);
      var new_WorldCoordinateSystem = WorldCoordinateSystem.IfcIdCopy(map);
      var new_TrueNorth = TrueNorth.IfcIdCopy(map);
      _ = new IfcGeometricRepresentationContext(other, new_IfcId, new_ContextIdentifier, new_ContextType, CoordinateSpaceDimension, Precision, new_WorldCoordinateSystem, new_TrueNorth);
    }

    /// <summary>
    /// Data equality here is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) { return this.SameContent(item); }
    /// <summary>
    /// Compares entries directly, so references match only when they hold the same id. The objects
    /// they point to are not inspected. The ClassId check rejects any instance whose ClassId
    /// differs, even if the type test passes.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (null == item) return false;
      if (!(item is IfcGeometricRepresentationContext other)) return false;
      if (IfcClassId.IfcGeometricRepresentationContext != other.ClassId()) return false;
      if (ContextIdentifier != other.ContextIdentifier) return false;
      if (ContextType != other.ContextType) return false;
      if (CoordinateSpaceDimension != other.CoordinateSpaceDimension) return false;
      if (Precision != other.Precision) return false;
      if (WorldCoordinateSystem != other.WorldCoordinateSystem) return false;
      if (TrueNorth != other.TrueNorth) return false;
      return true;
    }

    /// <summary>
    /// Adds the six entries in declaration order, so changing that order changes every hash.
    /// Spawn's probe and stored objects must be hashed by this same routine for lookups to match.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, Entry<int> coordinateSpaceDimension_3, Entry<double> precision_4, Entry<IfcId> worldCoordinateSystem_5, Entry<IfcId> trueNorth_6) {
      var c = new Crc32();
      c.Add(contextIdentifier_1);
      c.Add(contextType_2);
      c.Add(coordinateSpaceDimension_3);
      c.Add(precision_4);
      c.Add(worldCoordinateSystem_5);
      c.Add(trueNorth_6);
      return c.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Reference attributes are hashed through AddDeepHash with the database and add-on map, while
    /// the dimension and precision are hashed by value. The add-on set keyed by this object's id is
    /// then hashed, or null when the map is null or has no entry.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
      var h = new Crc32();
      h.AddDeepHash(this.Database, ContextIdentifier, addOns);
      h.AddDeepHash(this.Database, ContextType, addOns);
      h.Add(CoordinateSpaceDimension);
      h.Add(Precision);
      h.AddDeepHash(this.Database, WorldCoordinateSystem, addOns);
      h.AddDeepHash(this.Database, TrueNorth, addOns);
      List<IfcId> setA0; if (addOns == null || !addOns.TryGetValue(IfcId, out setA0)) setA0 = null;
      h.Add(this.Database.DeepHashExpressSet(setA0, addOns, true));
      return h.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash step by step, so objects that are deep-equal hash alike. Each side looks up
    /// its add-on set under its own id in its own map.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcGeometricRepresentationContext other)) return false;
      if (IfcClassId.IfcGeometricRepresentationContext != other.ClassId()) return false;
      if (!Database.DeepEquals(ContextIdentifier, thisAddOns, other.Database, other.ContextIdentifier, itemAddOns)) return false;
      if (!Database.DeepEquals(ContextType, thisAddOns, other.Database, other.ContextType, itemAddOns)) return false;
      if (CoordinateSpaceDimension != other.CoordinateSpaceDimension) return false;
      if (Precision != other.Precision) return false;
      if (!Database.DeepEquals(WorldCoordinateSystem, thisAddOns, other.Database, other.WorldCoordinateSystem, itemAddOns)) return false;
      if (!Database.DeepEquals(TrueNorth, thisAddOns, other.Database, other.TrueNorth, itemAddOns)) return false;
      List<IfcId> thisAddSet; if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out thisAddSet)) thisAddSet = null;
      List<IfcId> itemAddSet; if (itemAddOns == null || !itemAddOns.TryGetValue(other.IfcId, out itemAddSet)) itemAddSet = null;
      if (!Database.DeepEqualsExpressSet(thisAddSet, thisAddOns, other.Database, itemAddSet, itemAddOns, true)) return false;
      return true;
    }

    /// <summary>
    /// The collection is lazy. Each enumeration scans all subcontexts in the database and keeps
    /// those whose ParentContext holds this object's id.
    /// </summary>
    public IEnumerable<IfcGeometricRepresentationSubContext> HasSubContexts { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcGeometricRepresentationSubContext).Select(x => (IfcGeometricRepresentationSubContext)x).Where(x => x.ParentContext.Data == DataEntry.Value && x.ParentContext.Value == IfcId); } }
    /// <summary>
    /// Each enumeration scans every coordinate operation and keeps those whose SourceCRS holds a
    /// value equal to this object's id.
    /// </summary>
    public IEnumerable<IfcCoordinateOperation> HasCoordinateOperation { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcCoordinateOperation).Select(x => (IfcCoordinateOperation)x).Where(x => x.SourceCRS.Data == DataEntry.Value && x.SourceCRS.Value == IfcId); } }
  }
}
