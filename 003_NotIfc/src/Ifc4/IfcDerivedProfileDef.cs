/*
 * Represents a derived profile entity held in an IfcDatabase and handles its life cycle there:
 * parsing from positional STEP fields, writing back as a STEP line, deduplicated creation, copying
 * and deep copying into another database, and content or deep comparison. ComputeContentHash is
 * the content fingerprint: Spawn and SpawnDeepCopyTo compute it, attach it to a throwaway probe
 * built with a null database, and ask the target for entities with that content before allocating
 * MaxIfcId() + 1. DeepHash and DeepEquals extend comparison to referenced entities and add-on
 * lists, and SpawnDeepCopyTo fills the map before add-ons are spawned.
 */
namespace NotIfc.Ifc4
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Obtevia;
  
  using static SharedExtensions;
  using static SharedDeepComparison;
  using static ImportIO;
  using static ImportExtensions;
  using static ImportDeepComparison;

  public class IfcDerivedProfileDef : IfcProfileDef
  {
    /// <summary>
    /// Entity references held as Entry values; only an entry whose Data flag is DataEntry.Value
    /// carries an id that the methods below follow, hash by value or report as a reference.
    /// </summary>
    public readonly Entry<IfcId> ParentProfile;
    public readonly Entry<IfcId> Operator;
    public readonly Entry<IfcId> Label;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcDerivedProfileDef;
    }

    /// <summary>
    /// Computes the content hash itself and registers the new entity in database; parsing and
    /// AddCopyTo use it when the id is already chosen.
    /// </summary>
    public IfcDerivedProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
      : this(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5))
    {
      this.AddToDatabase();
    }

    /// <summary>
    /// Stores the given hash without checking it and does not register the entity, which is why
    /// Spawn and SpawnDeepCopyTo build lookup probes with it; callers must pass the hash that
    /// ComputeContentHash gives for the same values.
    /// </summary>
    protected IfcDerivedProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5, uint contentHash)
      : base(database, id, profileType_1, profileName_2, contentHash)
    {
      this.ParentProfile = parentProfile_3;
      this.Operator = operator_4;
      this.Label = label_5;
    }

    public static IfcDerivedProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
    {
      uint thisComputeContentHash = ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5);
      // The probe is never added to any database; it only carries the values and hash to match
      // against.
      var existing = db.ExistingIfcId(new IfcDerivedProfileDef(null, IfcId.Null, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, thisComputeContentHash));
      if (existing != null)
      {
        // When several stored entities match, the lowest id wins: matches 12 and 7 return entity
        // 7.
        return (IfcDerivedProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      
      // New ids extend the current maximum: with a maximum of 41 this entity gets 42.
      var result = new IfcDerivedProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, parentProfile_3, operator_4, label_5, thisComputeContentHash);
      result.AddToDatabase();
      
      return result;
    }

    /// <summary>
    /// Reads the five positional STEP fields in schema order, treating a missing trailing field as
    /// "$", the STEP unset marker. A field that fails to parse is logged, replaced by a Null entry
    /// and clears success, but the entity is still built and registered under id, so callers must
    /// check success rather than the returned object.
    /// </summary>
    public static (bool success, IfcBase parsed) TryDerivedProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      var success = true;

      s = 0 < data.Count ? data[0] : "$";
      Entry<IfcProfileTypeEnum> profileType_1;
      if (!ImportIO.TryFromIfcString(s, out profileType_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s);
        profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
      }

      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> profileName_2;
      if (!ImportIO.TryFromIfcString(s, out profileName_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> parentProfile_3;
      if (!ImportIO.TryFromIfcString(s, out parentProfile_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parentProfile_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> operator_4;
      if (!ImportIO.TryFromIfcString(s, out operator_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        operator_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> label_5;
      if (!ImportIO.TryFromIfcString(s, out label_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcDerivedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        label_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (success, new IfcDerivedProfileDef(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5));
    }

    /// <summary>
    /// Writes one STEP line in the same field order the parser reads; ProfileName and Label go
    /// through SelectToIfcString, which also receives the database.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(this.IfcId) + "= IFCDERIVEDPROFILEDEF(" +
        ImportIO.ToIfcString(ProfileType) + "," +
        ImportIO.SelectToIfcString(ProfileName, Database) + "," +
        ImportIO.ToIfcString(ParentProfile) + "," +
        ImportIO.ToIfcString(Operator) + "," +
        ImportIO.SelectToIfcString(Label, Database) + ");";
    }

    /// <summary>
    /// Yields base class references first, then each of the three references that is set to a
    /// non-null id; unset or null entries contribute nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var v in base.ReferencedIfcIds())
      {
        yield return v;
      }
      
      if (this.ParentProfile.Data == DataEntry.Value)
      {
        var v = this.ParentProfile.Value;
        if (!v.IsNull) yield return this.ParentProfile.Value;
      }
      
      if (this.Operator.Data == DataEntry.Value)
      {
        var v = this.Operator.Value;
        if (!v.IsNull) yield return this.Operator.Value;
      }
      
      if (this.Label.Data == DataEntry.Value)
      {
        var v = this.Label.Value;
        if (!v.IsNull) yield return this.Label.Value;
      }
    }

    /// <summary>
    /// Copies into other under ids remapped through map; ProfileType holds no reference and passes
    /// unchanged. The public constructor registers the copy, and no duplicate check is made here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copyId = this.IfcId.IfcIdCopy(map);
      var profileName_2 = this.ProfileName.IfcIdCopy(map);
      var parentProfile_3 = this.ParentProfile.IfcIdCopy(map);
      var operator_4 = this.Operator.IfcIdCopy(map);
      var label_5 = this.Label.IfcIdCopy(map);

      new IfcDerivedProfileDef(other, copyId, ProfileType, profileName_2, parentProfile_3, operator_4, label_5);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An entity already in map was spawned or matched earlier, so the call returns at once; this
      // also stops repeat work when the same entity is reached by several paths.
      if (map.ContainsKey(this.IfcId)) return;
  
      // References are spawned first so their target ids are known; the hash and probe below are
      // then built from target ids, not source ids.
      var profileName_2 = this.ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var parentProfile_3 = this.ParentProfile.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var operator_4 = this.Operator.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var label_5 = this.Label.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var thisComputeContentHash = ComputeContentHash(ProfileType, profileName_2, parentProfile_3, operator_4, label_5);
      var existing = target.ExistingIfcId(new IfcDerivedProfileDef(null, IfcId.Null, ProfileType, profileName_2, parentProfile_3, operator_4, label_5, thisComputeContentHash));
      if (existing != null)
      {
        // Candidates with equal content are tried in ascending id order and must also be
        // deep-equal, add-ons included; the first that passes is reused instead of creating a new
        // entity.
        foreach (var existingIfcId in existing.OrderBy(x => x.Id))
        {
          IfcDerivedProfileDef existingEntity = (IfcDerivedProfileDef)target.GetObject(existingIfcId);
          if (DeepEquals(thisAddOns, existingEntity, targetAddOns, false))
          {
            map.Add(this.IfcId, existingIfcId);
            return;
          }
        }
      }

      var result = new IfcDerivedProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, parentProfile_3, operator_4, label_5, thisComputeContentHash);
      result.AddToDatabase();

      // The mapping is recorded before add-ons are spawned, so each add-on can resolve this entity
      // through map and hook onto result.IfcId.
      map.Add(this.IfcId, result.IfcId);

      // Entities with no add-on list, or a null one, are finished once created.
      if (!thisAddOns.TryGetValue(this.IfcId, out var addOns) || addOns == null)
        return;

      foreach (var v in addOns.Select(id => Database.GetObject(id)).Where(x => !(x is null)))
      {
        v.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
      }
    }

    /// <summary>
    /// Does nothing: this entity attaches to no host, in line with AddOnTo returning no ids.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      
    }

    public override bool SameData(IIfcBase item)
    {
      return this.SameContent(item);
    }

    /// <summary>
    /// Compares stored field values only, without following references. The ClassId check rejects a
    /// subclass instance that reports another class id, which the is-test alone would accept.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is null) return false;
      if (!(item is IfcDerivedProfileDef castItem)) return false;
      if (!(IfcClassId.IfcDerivedProfileDef == castItem.ClassId())) return false;
      if (!(this.ProfileType == castItem.ProfileType)) return false;
      if (!(this.ProfileName == castItem.ProfileName)) return false;
      if (!(this.ParentProfile == castItem.ParentProfile)) return false;
      if (!(this.Operator == castItem.Operator)) return false;
      if (!(this.Label == castItem.Label)) return false;

      return true;
    }

    /// <summary>
    /// Each field adds its Data flag byte, and its value only when the flag is DataEntry.Value, so
    /// an unset field and a set one hash differently. Field order is part of the hash, and Spawn
    /// and SpawnDeepCopyTo both rely on this function, so a change here alters every probe lookup.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
    {
      var hash = new Crc32();
      hash.Add((byte) profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value) hash.Add((byte) profileType_1.Value);

      ImportIO.Add(hash, profileName_2);

      ImportIO.Add(hash, parentProfile_3);

      ImportIO.Add(hash, operator_4);

      ImportIO.Add(hash, label_5);

      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike ComputeContentHash, references are hashed through AddDeepHash with this database
    /// instead of by raw id; the add-on list stored for this id, or null when there is none, is
    /// folded in last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();

      hash.Add((byte) ProfileType.Data);
      if (ProfileType.Data == DataEntry.Value) hash.Add((byte) ProfileType.Value);
      
      hash.AddDeepHash(Database, ProfileName, addOns);
      hash.AddDeepHash(Database, ParentProfile, addOns);
      hash.AddDeepHash(Database, Operator, addOns);
      hash.AddDeepHash(Database, Label, addOns);

      var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var v) ? v : null;
      hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));

      return hash.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash field by field: ProfileType is compared directly, each reference is
    /// compared across the two databases, and finally the add-on lists of both ids; the first
    /// mismatch returns false.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (!(item is IfcDerivedProfileDef castItem)) return false;
      if (!(IfcClassId.IfcDerivedProfileDef == castItem.ClassId())) return false;
      if (!(ProfileType == castItem.ProfileType)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, castItem.Database, castItem.ProfileName, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ParentProfile, thisAddOns, castItem.Database, castItem.ParentProfile, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Operator, thisAddOns, castItem.Database, castItem.Operator, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Label, thisAddOns, castItem.Database, castItem.Label, itemAddOns)) return false;
      
      var thisThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var v) ? v : null;
      var itemThisAddOns = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var w) ? w : null;
      if (!Database.DeepEqualsExpressSet(thisThisAddOns, thisAddOns, castItem.Database, itemThisAddOns, itemAddOns, true)) return false;

      return true;
    }
  }
}
