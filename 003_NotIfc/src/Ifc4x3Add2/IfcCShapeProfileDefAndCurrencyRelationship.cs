/*
 * Models two schema entities, a parameterized C-shaped profile with five numeric dimensions and a
 * relationship between two monetary units with an exchange rate, each kept as readonly Entry
 * fields of an object inside an IfcDatabase. Objects enter a database in one of two ways. The
 * public constructor, used by the string parser and by AddCopyTo, hashes the attributes and
 * registers itself at once. Spawn first probes the database with an unregistered instance and
 * reuses the lowest matching id before it allocates a new one. Each class can write itself as a
 * STEP-style line, list the ids it references, and compare or hash itself either shallowly by
 * stored values or deeply by following references and add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  #region Descriptive Data Structures

  #endregion

  #region Schema Objects

  #region Function definitions

  #endregion

  #region Classes
  /// <summary>
  /// Adds five dimension entries to the profile attributes held by the base class; all five are
  /// readonly, so changing a dimension means building a new object.
  /// </summary>
  public sealed class IfcCShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// Each Entry pairs a DataEntry state with a value; code here reads Value only after checking
    /// Data against DataEntry.Value, and a parse failure stores DataEntry.Null with a value of 0.
    /// </summary>
    public readonly Entry<double> Depth;
    public readonly Entry<double> Width;
    public readonly Entry<double> WallThickness;
    public readonly Entry<double> Girth;
    public readonly Entry<double> InternalFilletRadius;
    /// <summary>
    /// Reports the concrete entity kind, overriding the base class.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcCShapeProfileDef; }

    /// <summary>
    /// Computes the content hash from the raw entries and chains to the private constructor, which
    /// also hands the base class its three attributes. It then registers the object. The parser and
    /// AddCopyTo therefore get back an object already added to the given database under the id they
    /// passed.
    /// </summary>
    public IfcCShapeProfileDef(IfcDatabase database, IfcId id,
      Entry<IfcProfileTypeEnum> profileType_1,
      Entry<IfcId> profileName_2,
      Entry<IfcId> position_3,
      Entry<double> depth_4,
      Entry<double> width_5,
      Entry<double> wallThickness_6,
      Entry<double> girth_7,
      Entry<double> internalFilletRadius_8) :
      this(database, id,
        profileType_1,
        profileName_2,
        position_3,
        depth_4,
        width_5,
        wallThickness_6,
        girth_7,
        internalFilletRadius_8,
        ComputeContentHash(profileType_1,
          profileName_2,
          position_3,
          depth_4,
          width_5,
          wallThickness_6,
          girth_7,
          internalFilletRadius_8))
    {
      // Runs only after the chained constructor has set every field and the hash, so the database
      // receives a fully initialised object.
      AddToDatabase();
    }

    /// <summary>
    /// Only assigns fields and never registers. Spawn relies on this to build a probe with a null
    /// database and IfcId.Null that never lands in any database.
    /// </summary>
    private IfcCShapeProfileDef(IfcDatabase database, IfcId id,
      Entry<IfcProfileTypeEnum> profileType_1,
      Entry<IfcId> profileName_2,
      Entry<IfcId> position_3,
      Entry<double> depth_4,
      Entry<double> width_5,
      Entry<double> wallThickness_6,
      Entry<double> girth_7,
      Entry<double> internalFilletRadius_8,
      uint contentHash) :
      base(database, id,
        profileType_1,
        profileName_2,
        position_3,
        contentHash)
    {
      Depth = depth_4;
      Width = width_5;
      WallThickness = wallThickness_6;
      Girth = girth_7;
      InternalFilletRadius = internalFilletRadius_8;
    }

    /// <summary>
    /// Get-or-create: if an object with matching content is already registered, that object is
    /// returned and nothing is added.
    /// </summary>
    public static IfcCShapeProfileDef Spawn(IfcDatabase db,
      Entry<IfcProfileTypeEnum> profileType_1,
      Entry<IfcId> profileName_2,
      Entry<IfcId> position_3,
      Entry<double> depth_4,
      Entry<double> width_5,
      Entry<double> wallThickness_6,
      Entry<double> girth_7,
      Entry<double> internalFilletRadius_8)
    {
      // Computed once so that the probe and any new object carry the same hash.
      var hash = ComputeContentHash(
          profileType_1,
          profileName_2,
          position_3,
          depth_4,
          width_5,
          wallThickness_6,
          girth_7,
          internalFilletRadius_8);
      // The throwaway probe carries the attribute values and the hash for the lookup; a null
      // result means no match.
      var existing = db.ExistingIfcId(new IfcCShapeProfileDef(null, IfcId.Null,
        profileType_1,
        profileName_2,
        position_3,
        depth_4,
        width_5,
        wallThickness_6,
        girth_7,
        internalFilletRadius_8,
        hash));

      // With matches under ids 7 and 12, Min picks 7, so repeated calls return the same object.
      if (existing != null)
        return (IfcCShapeProfileDef) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

      // The new id is one past the database's current maximum; with MaxIfcId at 41 the object gets
      // 42.
      var obj = new IfcCShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1),
        profileType_1,
        profileName_2,
        position_3,
        depth_4,
        width_5,
        wallThickness_6,
        girth_7,
        internalFilletRadius_8,
        hash);
      // Needed because the private constructor does not register. Without this call the returned
      // object would be missing from db, and a later Spawn with the same content would create a
      // duplicate.
      obj.AddToDatabase();

      return obj;
    }

    /// <summary>
    /// Reads the entity's positional argument strings, index 0 for ProfileType through 7 for
    /// InternalFilletRadius. A field that fails to parse is logged as an error, replaced by a Null
    /// entry, and clears ok. Parsing then continues, so every bad field is reported. An object is
    /// always built, and it is registered through the public constructor.
    /// </summary>
    public static (bool ok, IfcBase attribute) TryCShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool ok = true;

      // An index past the end of data is read as "$", the STEP unset marker. With five strings,
      // WallThickness, Girth and InternalFilletRadius are all read from "$" instead of raising an
      // index error.
      string nextValue = (0 < data.Count ? data[0] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcProfileTypeEnum> profileType_1))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + nextValue);
        // The enum fallback puts IfcProfileTypeEnum.NULL under a Null state.
        profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
      }

      nextValue = (1 < data.Count ? data[1] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> profileName_2))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (2 < data.Count ? data[2] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> position_3))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (3 < data.Count ? data[3] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<double> depth_4))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + nextValue);
        // The 0 here is not a real dimension; readers must check Data before using Value.
        depth_4 = new Entry<double>(DataEntry.Null, 0d);
      }

      nextValue = (4 < data.Count ? data[4] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<double> width_5))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + nextValue);
        width_5 = new Entry<double>(DataEntry.Null, 0d);
      }

      nextValue = (5 < data.Count ? data[5] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<double> wallThickness_6))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + nextValue);
        wallThickness_6 = new Entry<double>(DataEntry.Null, 0d);
      }

      nextValue = (6 < data.Count ? data[6] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<double> girth_7))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + nextValue);
        girth_7 = new Entry<double>(DataEntry.Null, 0d);
      }

      nextValue = (7 < data.Count ? data[7] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<double> internalFilletRadius_8))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + nextValue);
        internalFilletRadius_8 = new Entry<double>(DataEntry.Null, 0d);
      }

      // Built even when ok is false, so the caller gets the flag together with an object that is
      // already in the database.
      return (ok, new IfcCShapeProfileDef(database, id,
        profileType_1,
        profileName_2,
        position_3,
        depth_4,
        width_5,
        wallThickness_6,
        girth_7,
        internalFilletRadius_8));
    }
    /// <summary>
    /// Writes one instance line with the attributes in the same order the parser reads them, so the
    /// output can be parsed back positionally.
    /// </summary>
    public override string ToString()
    {
      // ProfileName goes through SelectToIfcString with the database, while the other attributes
      // use plain ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCCSHAPEPROFILEDEF(" +
        ImportIO.ToIfcString(ProfileType) + "," +
        ImportIO.SelectToIfcString(ProfileName, Database) + "," +
        ImportIO.ToIfcString(Position) + "," +
        ImportIO.ToIfcString(Depth) + "," +
        ImportIO.ToIfcString(Width) + "," +
        ImportIO.ToIfcString(WallThickness) + "," +
        ImportIO.ToIfcString(Girth) + "," +
        ImportIO.ToIfcString(InternalFilletRadius) + ");";
    }

    /// <summary>
    /// Adds no ids of its own: the five dimensions are plain numbers, and whatever the base class
    /// reports is passed through unchanged.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Recreates this object in another database. The ids of this object, ProfileName and Position
    /// are mapped through map, while ProfileType and the dimensions are copied as they are. The
    /// public constructor registers the copy in other, so nothing is returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      var copyThis = SharedExtensions.IfcIdCopy(IfcId, map);
      var copyProfileName = ImportExtensions.IfcIdCopy(ProfileName, map);
      var copyPosition = ImportExtensions.IfcIdCopy(Position, map);
      new IfcCShapeProfileDef(other, copyThis,
        ProfileType,
        copyProfileName,
        copyPosition,
        Depth,
        Width,
        WallThickness,
        Girth,
        InternalFilletRadius);
    }

    /// <summary>
    /// SameData and SameContent give the same answer here: a shallow test that follows no
    /// references.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Every attribute, including the id-valued ProfileName and Position, is compared with ==.
      // Profiles that point to different ids holding identical objects are therefore not the same
      // content; DeepEquals covers that case. Null or another class gives false.
      if (item != null)
        if (item is IfcCShapeProfileDef castItem)
          if(ProfileType == castItem.ProfileType)
            if(ProfileName == castItem.ProfileName)
              if(Position == castItem.Position)
                if(Depth == castItem.Depth)
                  if(Width == castItem.Width)
                    if(WallThickness == castItem.WallThickness)
                      if(Girth == castItem.Girth)
                        if(InternalFilletRadius == castItem.InternalFilletRadius)
                          return true;
      return false;
    }
    /// <summary>
    /// CRC32 over all eight attribute entries in declaration order; this is the hash passed to the
    /// base class and carried by Spawn's probe. Reordering the Add calls changes the hash for the
    /// same data.
    /// </summary>
    static uint ComputeContentHash(
      Entry<IfcProfileTypeEnum> profileType_1,
      Entry<IfcId> profileName_2,
      Entry<IfcId> position_3,
      Entry<double> depth_4,
      Entry<double> width_5,
      Entry<double> wallThickness_6,
      Entry<double> girth_7,
      Entry<double> internalFilletRadius_8)
    {
      var crc = new Crc32();
      // The state byte is always added and the value byte only when a value is set. An unset
      // ProfileType adds one byte and a set one adds two, so unset entries hash alike whatever
      // their leftover Value.
      crc.Add((byte) profileType_1.Data);
      if(profileType_1.Data == DataEntry.Value)
        crc.Add((byte) profileType_1.Value);
      // Id-valued attributes are hashed through their stored entries, not through the content of
      // the objects they refer to.
      ImportIO.Add(crc, profileName_2);
      ImportIO.Add(crc, position_3);
      ImportIO.Add(crc, depth_4);
      ImportIO.Add(crc, width_5);
      ImportIO.Add(crc, wallThickness_6);
      ImportIO.Add(crc, girth_7);
      ImportIO.Add(crc, internalFilletRadius_8);
      var hash = crc.Inverse;
      return hash;
    }

    /// <summary>
    /// Attaches to no other object as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Like ComputeContentHash, except that ProfileName and Position are hashed through AddDeepHash
    /// with the database and add-ons. Two profiles that refer to equal objects under different ids
    /// can therefore hash alike. The dimensions are still hashed by value. What this hashes must
    /// stay in step with what DeepEquals compares, or equal objects could get different hashes.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      crc.Add((byte) ProfileType.Data);
      if(ProfileType.Data == DataEntry.Value)
        crc.Add((byte) ProfileType.Value);
      ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
      ImportIO.Add(crc, Depth);
      ImportIO.Add(crc, Width);
      ImportIO.Add(crc, WallThickness);
      ImportIO.Add(crc, Girth);
      ImportIO.Add(crc, InternalFilletRadius);
      // This object's add-ons are found under its own id; a null dictionary or a missing key
      // passes null, and the set hash is mixed in either way.
      var addOns1 = addOns != null && addOns.TryGetValue(IfcId, out var value1) ? value1 : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns1, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares field by field, possibly across two databases, and returns false at the first
    /// difference. ProfileType and the dimensions are compared by value, and the two references are
    /// compared deeply.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null) return false;
      if(!(item is IfcCShapeProfileDef castItem)) return false;

      if(ProfileType != castItem.ProfileType) return false;
      if(!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, castItem.Database, castItem.ProfileName, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, castItem.Database, castItem.Position, itemAddOns)) return false;
      if(Depth != castItem.Depth) return false;
      if(Width != castItem.Width) return false;
      if(WallThickness != castItem.WallThickness) return false;
      if(Girth != castItem.Girth) return false;
      if(InternalFilletRadius != castItem.InternalFilletRadius) return false;
      // Each side's add-on list is looked up by that object's id in its own dictionary before the
      // sets are compared.
      var addOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value1) ? value1 : null;
      var addOns2 = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var value2) ? value2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, castItem.Database, addOns2, itemAddOns, true);
    }
  }

  /// <summary>
  /// Links two monetary-unit references through an exchange rate, with date and source references;
  /// Name and Description are handed to the base class.
  /// </summary>
  public sealed class IfcCurrencyRelationship : IfcResourceLevelRelationship
  {
    public readonly Entry<IfcId> RelatingMonetaryUnit;
    public readonly Entry<IfcId> RelatedMonetaryUnit;
    public readonly Entry<double> ExchangeRate;
    public readonly Entry<IfcId> RateDateTime;
    public readonly Entry<IfcId> RateSource;
    public override IfcClassId ClassId() { return IfcClassId.IfcCurrencyRelationship; }

    /// <summary>
    /// Follows the same pattern as the profile: hash first, then the chained private constructor,
    /// then registration in the given database.
    /// </summary>
    public IfcCurrencyRelationship(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> relatingMonetaryUnit_3,
      Entry<IfcId> relatedMonetaryUnit_4,
      Entry<double> exchangeRate_5,
      Entry<IfcId> rateDateTime_6,
      Entry<IfcId> rateSource_7) :
      this(database, id,
        name_1,
        description_2,
        relatingMonetaryUnit_3,
        relatedMonetaryUnit_4,
        exchangeRate_5,
        rateDateTime_6,
        rateSource_7,
        ComputeContentHash(name_1,
          description_2,
          relatingMonetaryUnit_3,
          relatedMonetaryUnit_4,
          exchangeRate_5,
          rateDateTime_6,
          rateSource_7))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Only assigns fields and never registers, which is what lets Spawn use a probe with a null
    /// database.
    /// </summary>
    private IfcCurrencyRelationship(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> relatingMonetaryUnit_3,
      Entry<IfcId> relatedMonetaryUnit_4,
      Entry<double> exchangeRate_5,
      Entry<IfcId> rateDateTime_6,
      Entry<IfcId> rateSource_7,
      uint contentHash) :
      base(database, id,
        name_1,
        description_2,
        contentHash)
    {
      RelatingMonetaryUnit = relatingMonetaryUnit_3;
      RelatedMonetaryUnit = relatedMonetaryUnit_4;
      ExchangeRate = exchangeRate_5;
      RateDateTime = rateDateTime_6;
      RateSource = rateSource_7;
    }

    /// <summary>
    /// Get-or-create, the same as the profile's Spawn: the lowest matching id is returned, or else
    /// a new object is registered under MaxIfcId + 1.
    /// </summary>
    public static IfcCurrencyRelationship Spawn(IfcDatabase db,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> relatingMonetaryUnit_3,
      Entry<IfcId> relatedMonetaryUnit_4,
      Entry<double> exchangeRate_5,
      Entry<IfcId> rateDateTime_6,
      Entry<IfcId> rateSource_7)
    {
      var hash = ComputeContentHash(
          name_1,
          description_2,
          relatingMonetaryUnit_3,
          relatedMonetaryUnit_4,
          exchangeRate_5,
          rateDateTime_6,
          rateSource_7);
      var existing = db.ExistingIfcId(new IfcCurrencyRelationship(null, IfcId.Null,
        name_1,
        description_2,
        relatingMonetaryUnit_3,
        relatedMonetaryUnit_4,
        exchangeRate_5,
        rateDateTime_6,
        rateSource_7,
        hash));

      if (existing != null)
        return (IfcCurrencyRelationship) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

      var obj = new IfcCurrencyRelationship(db, new IfcId(db.MaxIfcId() + 1),
        name_1,
        description_2,
        relatingMonetaryUnit_3,
        relatedMonetaryUnit_4,
        exchangeRate_5,
        rateDateTime_6,
        rateSource_7,
        hash);
      // Registration is explicit because the private constructor skips it.
      obj.AddToDatabase();

      return obj;
    }

    /// <summary>
    /// Positional parse, index 0 for Name through 6 for RateSource. ExchangeRate is the only
    /// numeric field, and its fallback is 0 under a Null state; every other failure falls back to
    /// IfcId.Null.
    /// </summary>
    public static (bool ok, IfcBase attribute) TryCurrencyRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool ok = true;

      string nextValue = (0 < data.Count ? data[0] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> name_1))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (1 < data.Count ? data[1] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> description_2))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (2 < data.Count ? data[2] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> relatingMonetaryUnit_3))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        relatingMonetaryUnit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (3 < data.Count ? data[3] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> relatedMonetaryUnit_4))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        relatedMonetaryUnit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (4 < data.Count ? data[4] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<double> exchangeRate_5))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + nextValue);
        exchangeRate_5 = new Entry<double>(DataEntry.Null, 0d);
      }

      nextValue = (5 < data.Count ? data[5] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> rateDateTime_6))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        rateDateTime_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      nextValue = (6 < data.Count ? data[6] : "$");
      if(!ImportIO.TryFromIfcString(nextValue, out Entry<IfcId> rateSource_7))
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + nextValue);
        rateSource_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Returned and registered even when ok is false.
      return (ok, new IfcCurrencyRelationship(database, id,
        name_1,
        description_2,
        relatingMonetaryUnit_3,
        relatedMonetaryUnit_4,
        exchangeRate_5,
        rateDateTime_6,
        rateSource_7));
    }
    /// <summary>
    /// Name, Description and RateDateTime are written with SelectToIfcString against the database,
    /// and the rest with ToIfcString, in parse order.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCCURRENCYRELATIONSHIP(" +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.ToIfcString(RelatingMonetaryUnit) + "," +
        ImportIO.ToIfcString(RelatedMonetaryUnit) + "," +
        ImportIO.ToIfcString(ExchangeRate) + "," +
        ImportIO.SelectToIfcString(RateDateTime, Database) + "," +
        ImportIO.ToIfcString(RateSource) + ");";
    }

    /// <summary>
    /// Yields the base class's ids first, then the four reference attributes in declaration order,
    /// each only when set and not IfcId.Null; ExchangeRate is never yielded. With RateSource unset,
    /// the output is the base ids, both units, then RateDateTime.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(var baseRet in base.ReferencedIfcIds())
        yield return baseRet;
      if(RelatingMonetaryUnit.Data == DataEntry.Value) if(!RelatingMonetaryUnit.Value.IsNull) yield return RelatingMonetaryUnit.Value;
      if(RelatedMonetaryUnit.Data == DataEntry.Value) if(!RelatedMonetaryUnit.Value.IsNull) yield return RelatedMonetaryUnit.Value;
      if(RateDateTime.Data == DataEntry.Value) if(!RateDateTime.Value.IsNull) yield return RateDateTime.Value;
      if(RateSource.Data == DataEntry.Value) if(!RateSource.Value.IsNull) yield return RateSource.Value;
    }

    /// <summary>
    /// All six id-valued attributes are mapped through map, and only ExchangeRate is copied as it
    /// is.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      var copyThis = SharedExtensions.IfcIdCopy(IfcId, map);
      var copyName = ImportExtensions.IfcIdCopy(Name, map);
      var copyDescription = ImportExtensions.IfcIdCopy(Description, map);
      var copyRelatingMonetaryUnit = ImportExtensions.IfcIdCopy(RelatingMonetaryUnit, map);
      var copyRelatedMonetaryUnit = ImportExtensions.IfcIdCopy(RelatedMonetaryUnit, map);
      var copyRateDateTime = ImportExtensions.IfcIdCopy(RateDateTime, map);
      var copyRateSource = ImportExtensions.IfcIdCopy(RateSource, map);
      new IfcCurrencyRelationship(other, copyThis,
        copyName,
        copyDescription,
        copyRelatingMonetaryUnit,
        copyRelatedMonetaryUnit,
        ExchangeRate,
        copyRateDateTime,
        copyRateSource);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// A shallow test: references are compared as stored ids, not by the objects they point to.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcCurrencyRelationship castItem)
          if(Name == castItem.Name)
            if(Description == castItem.Description)
              if(RelatingMonetaryUnit == castItem.RelatingMonetaryUnit)
                if(RelatedMonetaryUnit == castItem.RelatedMonetaryUnit)
                  if(ExchangeRate == castItem.ExchangeRate)
                    if(RateDateTime == castItem.RateDateTime)
                      if(RateSource == castItem.RateSource)
                        return true;
      return false;
    }
    /// <summary>
    /// Hashes all seven entries in declaration order through ImportIO.Add, with no special enum
    /// handling.
    /// </summary>
    static uint ComputeContentHash(
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> relatingMonetaryUnit_3,
      Entry<IfcId> relatedMonetaryUnit_4,
      Entry<double> exchangeRate_5,
      Entry<IfcId> rateDateTime_6,
      Entry<IfcId> rateSource_7)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name_1);
      ImportIO.Add(crc, description_2);
      ImportIO.Add(crc, relatingMonetaryUnit_3);
      ImportIO.Add(crc, relatedMonetaryUnit_4);
      ImportIO.Add(crc, exchangeRate_5);
      ImportIO.Add(crc, rateDateTime_6);
      ImportIO.Add(crc, rateSource_7);
      var hash = crc.Inverse;
      return hash;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Every reference attribute is hashed deeply, and ExchangeRate by value, in the order
    /// DeepEquals checks them.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatingMonetaryUnit, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatedMonetaryUnit, addOns);
      ImportIO.Add(crc, ExchangeRate);
      ImportDeepComparison.AddDeepHash(crc, Database, RateDateTime, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RateSource, addOns);
      var addOns1 = addOns != null && addOns.TryGetValue(IfcId, out var value1) ? value1 : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns1, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Returns false at the first difference. Only ExchangeRate is compared by value; every
    /// reference is followed into its own database.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null) return false;
      if(!(item is IfcCurrencyRelationship castItem)) return false;

      if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, RelatingMonetaryUnit, thisAddOns, castItem.Database, castItem.RelatingMonetaryUnit, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, RelatedMonetaryUnit, thisAddOns, castItem.Database, castItem.RelatedMonetaryUnit, itemAddOns)) return false;
      if(ExchangeRate != castItem.ExchangeRate) return false;
      if(!ImportDeepComparison.DeepEquals(Database, RateDateTime, thisAddOns, castItem.Database, castItem.RateDateTime, itemAddOns)) return false;
      if(!ImportDeepComparison.DeepEquals(Database, RateSource, thisAddOns, castItem.Database, castItem.RateSource, itemAddOns)) return false;
      var addOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value1) ? value1 : null;
      var addOns2 = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var value2) ? value2 : null;
      // The last check compares the two add-on sets, each found under its own object's id.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, castItem.Database, addOns2, itemAddOns, true);
    }
  }
  #endregion

  #endregion
}
