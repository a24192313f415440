/*
 * Holds a profile definition whose shape comes from one referenced outer curve, stored in an
 * IfcDatabase with the profile type and name kept by the base class. New instances come from three
 * places: the public constructor, which hashes and registers; Spawn, which reuses an entity with
 * equal content when the database has one; and the parser, which logs bad fields and falls back to
 * Null entries. After construction, the entity writes itself as a text line, reports its
 * referenced ids, copies itself into another database through an id map, and takes part in shallow
 * and deep comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Not sealed, and the hash-taking constructor is protected, so subclasses pass the `is` tests;
  /// SameContent and DeepEquals therefore also check ClassId.
  /// </summary>
  public class IfcArbitraryClosedProfileDef : IfcProfileDef
  {
    // Generated from EXPRESS attributes
    public readonly Entry<global::NotIfc.IfcId> OuterCurve;

    // Constructors
    public override Ifc4x3Add2.IfcClassId ClassId()
    {
      return Ifc4x3Add2.IfcClassId.IfcArbitraryClosedProfileDef;
    }
    // constructor for creating a new instance with given id
    public IfcArbitraryClosedProfileDef(IfcDatabase database, IfcId id, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3) : this(database, id, profileType_1, profileName_2, outerCurve_3, ComputeContentHash(profileType_1, profileName_2, outerCurve_3))
    {
      AddToDatabase();
    }
    // constructor taking a precomputed content hash
    protected IfcArbitraryClosedProfileDef(IfcDatabase database, IfcId id, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, uint contentHash) : base(database, id, profileType_1, profileName_2, contentHash)
    {
      OuterCurve = outerCurve_3;
    }
    /// <summary>
    /// Example: if ExistingIfcId yields ids 3 and 9, the entity with id 3 is returned; with no
    /// match and MaxIfcId 20, the new entity gets id 21 and is registered explicitly.
    /// </summary>
    public static IfcArbitraryClosedProfileDef Spawn(IfcDatabase db, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
    {
      uint contentHash = ComputeContentHash(profileType_1, profileName_2, outerCurve_3);
      // The probe with a null database and IfcId.Null only carries content and hash for the lookup
      // and is never added.
      IEnumerable<IfcId> existingId = db.ExistingIfcId(new IfcArbitraryClosedProfileDef(null, IfcId.Null, profileType_1, profileName_2, outerCurve_3, contentHash));
      if (existingId != null)
      {
        return (IfcArbitraryClosedProfileDef)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
      }
      IfcArbitraryClosedProfileDef s = new IfcArbitraryClosedProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, outerCurve_3, contentHash);
      s.AddToDatabase();
      return s;
    }
    /// <summary>
    /// Parses profile type, profile name and outer curve in that order. A missing position is read
    /// as "$". A failed field is logged and replaced by a Null entry, with the profile type falling
    /// back to IfcProfileTypeEnum.NULL. The entity is still created and registered, with success
    /// false.
    /// </summary>
    public static (bool success, IfcBase entity) TryArbitraryClosedProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid value, List<string> data)
    {
      bool success = true;
      string part0 = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcArbitraryClosedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from "+ part0);
        profileType_1 = new Entry<Ifc4x3Add2.IfcProfileTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcProfileTypeEnum.NULL);
      }
      part0 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> profileName_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcArbitraryClosedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      part0 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> outerCurve_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcArbitraryClosedProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        outerCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcArbitraryClosedProfileDef(database, id, profileType_1,
        profileName_2,
        outerCurve_3));
    }

    // ToString
    public override string ToString()
    {
      // ProfileType is an enum and is written directly, while ProfileName goes through
      // SelectToIfcString with the database.
      return ImportIO.ToIfcString(IfcId)
        + "= IFCARBITRARYCLOSEDPROFILEDEF("
        + ImportIO.ToIfcString(ProfileType) + ","
        + ImportIO.SelectToIfcString(ProfileName, Database) + ","
        + ImportIO.ToIfcString(OuterCurve)
        + ");";
    }


    // Navigation
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
      // The outer curve is added after the base ids only when it holds a non-Null id.
      if (OuterCurve.Data == DataEntry.Value && !OuterCurve.Value.IsNull) yield return OuterCurve.Value;
    }

    // Copy
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> newProfileName = ImportExtensions.IfcIdCopy(ProfileName, map);
      Entry<IfcId> newOuterCurve = ImportExtensions.IfcIdCopy(OuterCurve, map);
      // ProfileType is passed unchanged because it holds no id; only the own id, the name and the
      // curve are translated through map.
      new IfcArbitraryClosedProfileDef(other, newId, ProfileType, newProfileName, newOuterCurve);
    }

    public override bool SameData(IIfcBase item) { return SameContent(item); }
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcArbitraryClosedProfileDef other)
      {
        // The ClassId check rejects subclass instances that pass the `is` test, so a subclass
        // never counts as equal to this class.
        return (Ifc4x3Add2.IfcClassId.IfcArbitraryClosedProfileDef == other.ClassId()) &&
          ProfileType == other.ProfileType &&
          ProfileName == other.ProfileName &&
          OuterCurve == other.OuterCurve;
      }
      return false;
    }
    private static uint ComputeContentHash(Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
    {
      Crc32 crc32 = new Crc32();
      // The Data flag is hashed before the enum value, and the value only when present. As a
      // result, a Null entry and a Value entry hash differently even if their stored enum values
      // match.
      crc32.Add((byte)profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value) crc32.Add((byte)profileType_1.Value);
      ImportIO.Add(crc32, profileName_2);
      ImportIO.Add(crc32, outerCurve_3);
      return crc32.Inverse;
    }

    // Navigation from an instance that wants to add itself to the object that gets referenced, e.g. walls that want to add relation to common wall type object.
    public override IEnumerable<IfcId> AddOnTo()
    {
      // This entity attaches itself to nothing. Others may still attach to it, and DeepHash counts
      // those add-ons.
      return Enumerable.Empty<IfcId>();
    }
    // Deep compare
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      // Hashes the profile type the same way as ComputeContentHash, then adds the deep hashes of
      // the referenced name and curve.
      crc32.Add((byte)ProfileType.Data);
      if (ProfileType.Data == DataEntry.Value) crc32.Add((byte)ProfileType.Value);
      ImportDeepComparison.AddDeepHash(crc32, Database, ProfileName, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, OuterCurve, addOns);
      // Add-ons registered under this id are folded in as a set, so attached entities change the
      // result.
      List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      crc32.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcArbitraryClosedProfileDef other)) return false;
      // The class and the profile type are checked before the costlier deep comparisons of the
      // referenced entities.
      if (Ifc4x3Add2.IfcClassId.IfcArbitraryClosedProfileDef != other.ClassId()) return false;
      if (ProfileType != other.ProfileType) return false;
      if (!Database.DeepEquals(ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
      if (!Database.DeepEquals(OuterCurve, thisAddOns, other.Database, other.OuterCurve, itemAddOns)) return false;
      List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      List<IfcId> otherAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherList) ? otherList : null;
      // Both sides' add-on lists are looked up by their own ids and must match as sets.
      return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, other.Database, otherAddOns2, itemAddOns, true);
    }
  }

}
