/*
 * Represents an IFC4 property table value. On top of the name and description kept by the base, it
 * holds two lists of referenced value ids, an optional expression, a unit for each side and a
 * curve interpolation enum. Objects carry a CRC32 content hash computed from these attributes.
 * Spawn and SpawnDeepCopyTo first build an unregistered probe, ask the target database for
 * existing ids matching it, and only allocate MaxIfcId()+1 when nothing fits. Parsing reads the
 * eight STEP attributes by position, and ToString writes them back in the same order.
 * ReferencedIfcIds, AddCopyTo, DeepHash and DeepEquals walk the same references.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4 {

#nullable enable

  public sealed class IfcPropertyTableValue : IfcSimpleProperty {
    /// <summary>
    /// Ids on the defining side of the table. They are only read when Data is DataEntry.Value, and
    /// even then the list itself may be null, which ReferencedIfcIds checks.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> DefiningValues;
    public readonly Entry<ReadOnlyCollection<IfcId>> DefinedValues;
    public readonly Entry<IfcId> Expression;
    public readonly Entry<IfcId> DefiningUnit;
    public readonly Entry<IfcId> DefinedUnit;
    /// <summary>
    /// The only attribute that is not an id reference. AddCopyTo and SpawnDeepCopyTo copy it as is
    /// and never remap it.
    /// </summary>
    public readonly Entry<IfcCurveInterpolationEnum> CurveInterpolation;
    public override IfcClassId ClassId() { return IfcClassId.IfcPropertyTableValue; }

    /// <summary>
    /// Computes the content hash from the same arguments and hands field setup to the private
    /// constructor. It then registers the object with AddToDatabase, so every object made here, by
    /// the parser and by AddCopyTo, ends up in its database.
    /// </summary>
    public IfcPropertyTableValue(
      IfcDatabase database, IfcId id,
      Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8)
      : this(
        database, id,
        name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8, ComputeContentHash( name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8)) {
      AddToDatabase();
    }

    /// <summary>
    /// Assigns fields without registering. Spawn and SpawnDeepCopyTo use it both for probe objects,
    /// which have a null database and IfcId.Null and must stay out of any database, and for the
    /// real object, which they register themselves.
    /// </summary>
    IfcPropertyTableValue(
      IfcDatabase database, IfcId id,
      Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8, uint contentHash) :
      base(database, id, name_1, description_2, contentHash) {
      DefiningValues = definingValues_3;
      DefinedValues = definedValues_4;
      Expression = expression_5;
      DefiningUnit = definingUnit_6;
      DefinedUnit = definedUnit_7;
      CurveInterpolation = curveInterpolation_8;
    }

    /// <summary>
    /// Returns an existing object with the same content when the database reports one, otherwise
    /// creates and registers a new one. For example, if the database's highest id is 120 and no
    /// match exists, the new object gets id 121.
    /// </summary>
    public static IfcPropertyTableValue Spawn(
      IfcDatabase db,
      Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8
    ) {
      var hash = ComputeContentHash(name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8);
      // The probe carries only the attributes and hash, which lets the database look up candidates
      // without allocating an id.
      var existing = db.ExistingIfcId(new IfcPropertyTableValue(null, IfcId.Null, name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8, hash));
      if(existing != null) {
        // With several matches the smallest id wins, so the choice does not depend on the order in
        // which the database returns matches.
        return (IfcPropertyTableValue)db.GetObject(new IfcId(existing.Select(x =>x.Id).Min()));
      }
      var t = new IfcPropertyTableValue(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8, hash); 
      t.AddToDatabase();
      return t;
    }

    /// <summary>
    /// Parses attributes by position from data, reading any index past the end as "$". Each failed
    /// attribute logs a warning naming this id, falls back to a Null entry (an empty id collection
    /// for the lists) and clears success. Parsing still continues, so an object is always built and
    /// returned along with the flag.
    /// </summary>
    public static (bool, IfcBase) TryPropertyTableValueFromIfcString(
      IfcDatabase database, IfcId id, QGuid c, List<string> data) {
      bool success = true;
      string s;
      s = (0 < data.Count ? data[0] : "$");
      Entry<IfcId> name_1;
      if(!s.TryFromIfcString(out name_1)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (1 < data.Count ? data[1] : "$");
      Entry<IfcId> description_2;
      if(!s.TryFromIfcString(out description_2)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count ? data[2] : "$");
      Entry<ReadOnlyCollection<IfcId>> definingValues_3;
      // The value lists and both units are parsed as select types and need the database, while
      // name, description, expression and the enum are parsed without it.
      if(!s.TrySelectFromIfcString(database, out definingValues_3)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
        definingValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (3 < data.Count ? data[3] : "$");
      Entry<ReadOnlyCollection<IfcId>> definedValues_4;
      if(!s.TrySelectFromIfcString(database, out definedValues_4)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
        definedValues_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (4 < data.Count ? data[4] : "$");
      Entry<IfcId> expression_5;
      if(!s.TryFromIfcString(out expression_5)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        expression_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (5 < data.Count ? data[5] : "$");
      Entry<IfcId> definingUnit_6;
      if(!s.TrySelectFromIfcString(database, out definingUnit_6)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
        definingUnit_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (6 < data.Count ? data[6] : "$");
      Entry<IfcId> definedUnit_7;
      if(!s.TrySelectFromIfcString(database, out definedUnit_7)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
        definedUnit_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (7 < data.Count ? data[7] : "$");
      Entry<IfcCurveInterpolationEnum> curveInterpolation_8;
      if(!s.TryFromIfcString(out curveInterpolation_8)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcPropertyTableValue " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCurveInterpolationEnum> from " + s);
        curveInterpolation_8 = new Entry<IfcCurveInterpolationEnum>(DataEntry.Null, IfcCurveInterpolationEnum.NULL);
      }
      // The public constructor registers the object even when success is false, so a partially
      // parsed record still gets a database entry.
      return (success, new IfcPropertyTableValue(database, id, name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, curveInterpolation_8));
    }

    /// <summary>
    /// Writes the attributes in the order they are parsed, separated by commas and ending with
    /// ");". Every reference goes through SelectToIfcString with the database, and the enum uses
    /// its own ToIfcString.
    /// </summary>
    public override string ToString() {
      return
          IfcId.ToIfcString() + "= IFCPROPERTYTABLEVALUE(" +
          Name.SelectToIfcString(Database)+ "," +
          Description.SelectToIfcString(Database)+ "," +
          DefiningValues.SelectToIfcString(Database)+ "," +
          DefinedValues.SelectToIfcString(Database)+ "," +
          Expression.SelectToIfcString(Database)+ "," +
          DefiningUnit.SelectToIfcString(Database)+ "," +
          DefinedUnit.SelectToIfcString(Database)+ "," +
          CurveInterpolation.ToIfcString()+ ");";
    }
    /// <summary>
    /// Yields the base references first, then the non-null ids in both value lists, then the
    /// expression and the two units. Each is skipped unless its Data is DataEntry.Value, and
    /// duplicates are not removed.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach(var id in base.ReferencedIfcIds())
        yield return id;
      if(DefiningValues.Data == DataEntry.Value && DefiningValues.Value != null)
          foreach(var id in DefiningValues.Value.Where(id=>!id.IsNull))
          yield return id;
      if(DefinedValues.Data == DataEntry.Value && DefinedValues.Value != null)
          foreach(var id in DefinedValues.Value.Where(id=>!id.IsNull))
          yield return id;
      if(Expression.Data == DataEntry.Value && !Expression.Value.IsNull)
        yield return Expression.Value;
      if(DefiningUnit.Data == DataEntry.Value && !DefiningUnit.Value.IsNull)
        yield return DefiningUnit.Value;
      if(DefinedUnit.Data == DataEntry.Value && !DefinedUnit.Value.IsNull)
        yield return DefinedUnit.Value;
    }

    /// <summary>
    /// Translates this object's id and each reference through map, then builds the copy in other
    /// with the public constructor, which registers it. CurveInterpolation is copied unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var newId = IfcId.IfcIdCopy(map);
      var name_1 = Name.IfcIdCopy(map);
      var description_2 = Description.IfcIdCopy(map);
      var definingValues_3 = DefiningValues.IfcIdCopy(map);
      var definedValues_4 = DefinedValues.IfcIdCopy(map);
      var expression_5 = Expression.IfcIdCopy(map);
      var definingUnit_6 = DefiningUnit.IfcIdCopy(map);
      var definedUnit_7 = DefinedUnit.IfcIdCopy(map);
      new IfcPropertyTableValue(other, newId, name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, CurveInterpolation);
    }
    /// <summary>
    /// Deep-copies this object into target, reusing a deep-equal object already there when
    /// possible, and records the source-to-target id pair in map.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      // Skipping ids already in map keeps an object that is reached through several references
      // from being copied more than once.
      if(!map.ContainsKey(IfcId)){
        // Referenced objects are spawned first, so the hash and probe below are built from
        // target-side ids.
        var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var definingValues_3 = DefiningValues.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var definedValues_4 = DefinedValues.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var expression_5 = Expression.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var definingUnit_6 = DefiningUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var definedUnit_7 = DefinedUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var hash = ComputeContentHash(name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, CurveInterpolation);
        var existing = target.ExistingIfcId(new IfcPropertyTableValue(null, IfcId.Null, name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, CurveInterpolation, hash));
        if(existing != null) {
          // Candidates are tried in id order. The first one that is deep-equal, comparing this
          // object and its add-ons with the candidate and the target's add-ons, is reused, and
          // this object's add-ons are then not spawned.
          foreach(var x in existing.OrderBy(x => x.Id)) {
            var other = (IfcPropertyTableValue)target.GetObject(x);
            if(DeepEquals(thisAddOns, other, targetAddOns, false)) {
              map.Add(IfcId, x);
              return;
            }
          }
        }

        // No equal object exists, so a new one gets target.MaxIfcId()+1 and is registered. Its map
        // entry is written before any add-ons are spawned.
        var newObj = new IfcPropertyTableValue(target, new IfcId(target.MaxIfcId()+1), name_1, description_2, definingValues_3, definedValues_4, expression_5, definingUnit_6, definedUnit_7, CurveInterpolation, hash);
        newObj.AddToDatabase();
        map.Add(IfcId, newObj.IfcId);

        // Each add-on listed for this id in thisAddOns that still resolves to an object is spawned
        // into target and hooked to the new object's id. Ids that resolve to no object are
        // skipped.
        if(thisAddOns.TryGetValue(IfcId, out var list ) && list != null)
          foreach(var obj in list.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
            obj!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
      // Nothing as this is not an add-on type
    }
    public override bool SameData(IIfcBase? item) => SameContent(item);
    /// <summary>
    /// Compares only attribute values, not the database or the id. The two id lists are compared by
    /// content and the rest with ==. SameData uses this same test.
    /// </summary>
    public override bool SameContent(IIfcBase? item) {
      if (item != null && item is IfcPropertyTableValue other) {
        return 
          Name == other.Name
          && Description == other.Description
          && DefiningValues.ContentEquals(other.DefiningValues)
          && DefinedValues.ContentEquals(other.DefinedValues)
          && Expression == other.Expression
          && DefiningUnit == other.DefiningUnit
          && DefinedUnit == other.DefinedUnit
          && CurveInterpolation == other.CurveInterpolation;
        }
        return false;
    }

    /// <summary>
    /// Feeds the eight attributes to CRC32 in declaration order. For the enum, a tag byte for Data
    /// is always added and the value byte only when Data is DataEntry.Value, so a Null entry and a
    /// value entry never feed the same bytes.
    /// </summary>
    static uint ComputeContentHash(
        Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> definingValues_3, Entry<ReadOnlyCollection<IfcId>> definedValues_4, Entry<IfcId> expression_5, Entry<IfcId> definingUnit_6, Entry<IfcId> definedUnit_7, Entry<IfcCurveInterpolationEnum> curveInterpolation_8) {
      var hasher = new Crc32();
      ImportIO.Add(hasher, name_1);
      ImportIO.Add(hasher, description_2);
      ImportExtensions.Add(hasher, definingValues_3);
      ImportExtensions.Add(hasher, definedValues_4);
      ImportIO.Add(hasher, expression_5);
      ImportIO.Add(hasher, definingUnit_6);
      ImportIO.Add(hasher, definedUnit_7);
      hasher.Add((byte)curveInterpolation_8.Data);
      if(curveInterpolation_8.Data == DataEntry.Value)
        hasher.Add((byte)curveInterpolation_8.Value);
      return hasher.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() { // Not an add-on type, must return empty enumerable
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Works like ComputeContentHash, except that each reference adds a hash of the referenced
    /// object via AddDeepHash. The add-on set recorded for this id is hashed last, with null passed
    /// when addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      var hasher = new Crc32();
      ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hasher, Database, DefiningValues, addOns);
      ImportDeepComparison.AddDeepHash(hasher, Database, DefinedValues, addOns);
      ImportDeepComparison.AddDeepHash(hasher, Database, Expression, addOns);
      ImportDeepComparison.AddDeepHash(hasher, Database, DefiningUnit, addOns);
      ImportDeepComparison.AddDeepHash(hasher, Database, DefinedUnit, addOns);
      hasher.Add((byte)CurveInterpolation.Data);
      if(CurveInterpolation.Data == DataEntry.Value)
        hasher.Add((byte)CurveInterpolation.Value);
      List<IfcId>? awList; if(addOns == null || !addOns.TryGetValue(IfcId, out awList)) awList=null;
      hasher.Add(Database.DeepHashExpressSet(awList, addOns, true));
      return hasher.Inverse;
    }
    /// <summary>
    /// Checks the references in declaration order, returning early on the first mismatch, then the
    /// enum, then the add-on sets of both sides. Each side's add-ons are looked up by its own id in
    /// its own dictionary, giving null when absent, and the other object may belong to a different
    /// database.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if(item == null || item is not IfcPropertyTableValue other) return false;
      if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, DefiningValues, thisAddOns, other.Database, other.DefiningValues, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, DefinedValues, thisAddOns, other.Database, other.DefinedValues, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, Expression, thisAddOns, other.Database, other.Expression, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, DefiningUnit, thisAddOns, other.Database, other.DefiningUnit, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, DefinedUnit, thisAddOns, other.Database, other.DefinedUnit, itemAddOns)) return false;
      if(CurveInterpolation != other.CurveInterpolation) return false;
      List<IfcId>? awList; if(thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out awList)) awList=null;
      List<IfcId>? awOther; if(itemAddOns == null || !itemAddOns.TryGetValue(other.IfcId, out awOther)) awOther=null;
      if(!Database.DeepEqualsExpressSet(awList, thisAddOns, other.Database, awOther, itemAddOns, true)) return false;
      return true;
    }
  }
}
