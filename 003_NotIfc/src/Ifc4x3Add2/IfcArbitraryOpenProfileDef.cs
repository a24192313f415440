/*
 * Holds a profile definition built on one referenced curve that is not required to be closed,
 * stored in an IfcDatabase alongside the profile type and name from the base class. The public
 * constructor hashes and registers the entity. Spawn looks for an equal entity first and otherwise
 * assigns the next id. The parser tolerates missing or bad fields by logging them and using Null
 * entries. The rest of the class serializes the entity, lists the curve among referenced ids,
 * copies through an id map, and compares shallowly or deeply with the class id checked.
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
  /// Open for subclassing, with a protected hash-taking constructor, which is why the comparisons
  /// below check ClassId as well as the type.
  /// </summary>
  public class IfcArbitraryOpenProfileDef : IfcProfileDef
  {
    // Generated from EXPRESS attributes
    public readonly Entry<global::NotIfc.IfcId> Curve;

    // Constructors
    public override Ifc4x3Add2.IfcClassId ClassId()
    {
      return Ifc4x3Add2.IfcClassId.IfcArbitraryOpenProfileDef;
    }
    // constructor for creating a new instance with given id
    public IfcArbitraryOpenProfileDef(IfcDatabase database, IfcId id, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3) : this(database, id, profileType_1, profileName_2, curve_3, ComputeContentHash(profileType_1, profileName_2, curve_3))
    {
      // Registration happens only here, so the probe built in Spawn with a null database is never
      // added.
      AddToDatabase();
    }
    // constructor taking a precomputed content hash
    protected IfcArbitraryOpenProfileDef(IfcDatabase database, IfcId id, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, uint contentHash) : base(database, id, profileType_1, profileName_2, contentHash)
    {
      Curve = curve_3;
    }
    /// <summary>
    /// Example: if ExistingIfcId yields ids 14 and 6, the entity with id 6 is returned; with no
    /// match and MaxIfcId 99, the new entity gets id 100.
    /// </summary>
    public static IfcArbitraryOpenProfileDef Spawn(IfcDatabase db, Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3)
    {
      uint contentHash = ComputeContentHash(profileType_1, profileName_2, curve_3);
      IEnumerable<IfcId> existingId = db.ExistingIfcId(new IfcArbitraryOpenProfileDef(null, IfcId.Null, profileType_1, profileName_2, curve_3, contentHash));
      if (existingId != null)
      {
        return (IfcArbitraryOpenProfileDef)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
      }
      // The hash computed for the lookup is reused, so AddToDatabase is called explicitly instead
      // of through the public constructor.
      IfcArbitraryOpenProfileDef s = new IfcArbitraryOpenProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, curve_3, contentHash);
      s.AddToDatabase();
      return s;
    }
    /// <summary>
    /// Fields are read by position. A list shorter than three elements makes the missing fields
    /// "$". Each parse failure is logged, sets success to false and leaves a Null entry, and the
    /// entity is built and registered anyway.
    /// </summary>
    public static (bool success, IfcBase entity) TryArbitraryOpenProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid value, List<string> data)
    {
      bool success = true;
      string part0 = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcArbitraryOpenProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from "+ part0);
        profileType_1 = new Entry<Ifc4x3Add2.IfcProfileTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcProfileTypeEnum.NULL);
      }
      part0 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> profileName_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcArbitraryOpenProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      part0 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> curve_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcArbitraryOpenProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        curve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcArbitraryOpenProfileDef(database, id, profileType_1,
        profileName_2,
        curve_3));
    }

    // ToString
    public override string ToString()
    {
      // ProfileName is resolved through SelectToIfcString with the database; the enum and the
      // curve id use plain ToIfcString.
      return ImportIO.ToIfcString(IfcId)
        + "= IFCARBITRARYOPENPROFILEDEF("
        + ImportIO.ToIfcString(ProfileType) + ","
        + ImportIO.SelectToIfcString(ProfileName, Database) + ","
        + ImportIO.ToIfcString(Curve)
        + ");";
    }


    // Navigation
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
      // The curve is reported only when it holds a non-Null id.
      if (Curve.Data == DataEntry.Value && !Curve.Value.IsNull) yield return Curve.Value;
    }

    // Copy
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> newProfileName = ImportExtensions.IfcIdCopy(ProfileName, map);
      Entry<IfcId> newCurve = ImportExtensions.IfcIdCopy(Curve, map);
      // Only ids are mapped; ProfileType is carried over as is, and the copy registers itself in
      // other through the public constructor.
      new IfcArbitraryOpenProfileDef(other, newId, ProfileType, newProfileName, newCurve);
    }

    public override bool SameData(IIfcBase item) { return SameContent(item); }
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcArbitraryOpenProfileDef other)
      {
        // A subclass instance passes the `is` test but fails the ClassId check, so it is never
        // equal to this class.
        return (Ifc4x3Add2.IfcClassId.IfcArbitraryOpenProfileDef == other.ClassId()) &&
          ProfileType == other.ProfileType &&
          ProfileName == other.ProfileName &&
          Curve == other.Curve;
      }
      return false;
    }
    private static uint ComputeContentHash(Entry<Ifc4x3Add2.IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3)
    {
      Crc32 crc32 = new Crc32();
      // Hashing the Data flag first separates a Null entry from a Value entry. The enum value is
      // added only when it is present.
      crc32.Add((byte)profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value) crc32.Add((byte)profileType_1.Value);
      ImportIO.Add(crc32, profileName_2);
      ImportIO.Add(crc32, curve_3);
      return crc32.Inverse;
    }

    // Navigation from an instance that wants to add itself to the object that gets referenced, e.g. walls that want to add relation to common wall type object.
    public override IEnumerable<IfcId> AddOnTo()
    {
      // Attaches to no other entity, so the add-on map never gains entries from this class.
      return Enumerable.Empty<IfcId>();
    }
    // Deep compare
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      // The profile type is hashed as in ComputeContentHash; the name and curve are hashed through
      // the entities they reference.
      crc32.Add((byte)ProfileType.Data);
      if (ProfileType.Data == DataEntry.Value) crc32.Add((byte)ProfileType.Value);
      ImportDeepComparison.AddDeepHash(crc32, Database, ProfileName, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Curve, addOns);
      // Add-ons recorded under this id are hashed as a set, so anything attached to this profile
      // changes its deep hash.
      List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      crc32.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcArbitraryOpenProfileDef other)) return false;
      if (Ifc4x3Add2.IfcClassId.IfcArbitraryOpenProfileDef != other.ClassId()) return false;
      // ProfileType is compared directly because it holds no reference to follow.
      if (ProfileType != other.ProfileType) return false;
      if (!Database.DeepEquals(ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
      if (!Database.DeepEquals(Curve, thisAddOns, other.Database, other.Curve, itemAddOns)) return false;
      List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      List<IfcId> otherAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherList) ? otherList : null;
      // Ends by requiring both add-on lists, each found by its own side's id, to match as sets.
      return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, other.Database, otherAddOns2, itemAddOns, true);
    }
  }

}
