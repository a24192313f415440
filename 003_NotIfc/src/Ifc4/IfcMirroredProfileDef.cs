/*
 * Represents a mirrored profile definition held in an IfcDatabase, whose five attributes are
 * stored by the IfcDerivedProfileDef base, and lets it be created, parsed from an IFC text line,
 * written back and copied between databases. Spawn and SpawnDeepCopyTo avoid duplicates: they
 * compute a CRC32 content hash over the attributes and ask the database for existing ids through a
 * probe object built with a null database. A match is reused; otherwise a new id one past the
 * current maximum is allocated. SameContent compares raw attribute values, while DeepHash and
 * DeepEquals follow referenced ids into their databases and also take in the add-on lists from the
 * supplied dictionaries.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using Int = System.Int32;
using Real = System.Double;
using Txt = System.String;
using Lgc = System.Boolean;
using Bin = System.Byte;

namespace NotIfc.Ifc4
{
  /********************************************/
  public sealed class IfcMirroredProfileDef : IfcDerivedProfileDef
  {
    public override IfcClassId ClassId() { return IfcClassId.IfcMirroredProfileDef; }

    /*************************************************************/
    public IfcMirroredProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5) :
      this(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5))
    {
      // Registration runs only after the chained constructor has stored the attributes and the
      // content hash, so the database sees a complete object; the private constructor has no such
      // call of its own.
      AddToDatabase();
    }

    /*************************************************************/
    private IfcMirroredProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5, uint contentHash) :
      base(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, contentHash)
    {
    }

    /*************************************************************/
    public static IfcMirroredProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
    {
      var contentHash = ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5);
      // The probe has no database and a null id and serves only as a lookup key; a null result
      // means no stored object has matching content.
      var qIds = db.ExistingIfcId(new IfcMirroredProfileDef(database: null, id: IfcId.Null, profileType_1: profileType_1, profileName_2: profileName_2, parentProfile_3: parentProfile_3, operator_4: operator_4, label_5: label_5, contentHash: contentHash));
      // When several stored objects match, the smallest id wins, so matches 12 and 7 return object
      // 7.
      if (qIds is not null)
        return (IfcMirroredProfileDef)db.GetObject(new IfcId(qIds.Select(x => x.Id).Min()));
      // With the database's maximum id at 40, the new object gets 41 and is then registered.
      var newObject = new IfcMirroredProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, parentProfile_3, operator_4, label_5, contentHash);
      newObject.AddToDatabase();
      return newObject;
    }


    /// <summary>
    /// Reads the five attributes by position, and any attribute past the end of data is read as
    /// "$". Each parse failure logs an error, substitutes a null entry and clears success, but
    /// parsing continues and an object is still constructed, which registers itself through the
    /// public constructor. For example, with three items in data, Operator and Label are parsed
    /// from "$".
    /// </summary>
    public static (bool, IfcBase) TryMirroredProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool success = true;
      string attr;
      attr = (0 < data.Count) ? data[0] : "$";
      Entry<IfcProfileTypeEnum> _profileType_1;
      if (!ImportIO.TryFromIfcString(attr, out _profileType_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + attr);
        _profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
      }
      attr = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> _profileName_2;
      if (!ImportIO.TryFromIfcString(attr, out _profileName_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
        _profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      attr = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> _parentProfile_3;
      if (!ImportIO.TryFromIfcString(attr, out _parentProfile_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
        _parentProfile_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      attr = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> _operator_4;
      if (!ImportIO.TryFromIfcString(attr, out _operator_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
        _operator_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      attr = (4 < data.Count) ? data[4] : "$";
      Entry<IfcId> _label_5;
      if (!ImportIO.TryFromIfcString(attr, out _label_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
        _label_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcMirroredProfileDef(database, id, _profileType_1, _profileName_2, _parentProfile_3, _operator_4, _label_5));
    }


    /******************************************************/
    public override string ToString()
    {
      // Produces the id text, then "= IFCMIRROREDPROFILEDEF(", the five attributes separated by
      // commas and ");". ProfileName and Label go through SelectToIfcString with the database, and
      // the other attributes go through plain ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCMIRROREDPROFILEDEF(" +
      ImportIO.ToIfcString(ProfileType)  + "," +
      ImportIO.SelectToIfcString(ProfileName,Database)  + "," +
      ImportIO.ToIfcString(ParentProfile)  + "," +
      ImportIO.ToIfcString(Operator)  + "," +
      ImportIO.SelectToIfcString(Label,Database)  + ");";
    }

    /// <summary>
    /// Adds no ids of its own beyond those the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /******************************************************/
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The object's own id and the four id-valued attributes are translated through map;
      // ProfileType is an enum entry and is passed unchanged. The constructor registers the new
      // object in other.
      var newIfcId = this.IfcId.IfcIdCopy(map);
      var newProfileName_2 = ProfileName.IfcIdCopy(map);
      var newParentProfile_3 = ParentProfile.IfcIdCopy(map);
      var newOperator_4 = Operator.IfcIdCopy(map);
      var newLabel_5 = Label.IfcIdCopy(map);
      var newObject = new IfcMirroredProfileDef(other, newIfcId, ProfileType, newProfileName_2, newParentProfile_3, newOperator_4, newLabel_5);
    }

    /******************************************************/
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Objects already in map have been copied or matched before and are skipped, so repeated or
      // cyclic visits create nothing new.
      if (!map.ContainsKey(this.IfcId))
      {
        // Referenced objects are copied first so that their target ids are known before the
        // content hash is computed.
        var newProfileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newParentProfile_3 = ParentProfile.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newOperator_4 = Operator.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newLabel_5 = Label.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // The hash is taken over the remapped ids, so it matches what an equivalent object in
        // target would hold.
        var contentHash = ComputeContentHash(ProfileType, newProfileName_2, newParentProfile_3, newOperator_4, newLabel_5);
        var qIfc = target.ExistingIfcId(new IfcMirroredProfileDef(database: null, id: IfcId.Null, profileType_1: ProfileType, profileName_2: newProfileName_2, parentProfile_3: newParentProfile_3, operator_4: newOperator_4, label_5: newLabel_5, contentHash: contentHash));
        if (qIfc is not null)
        {

          // Candidates are checked in ascending id order, and the first that is deep-equal,
          // including add-ons, is mapped instead of creating a copy.
          foreach (var qIfcId in qIfc.OrderBy(x => x.Id))
          {
            var qObject = (IfcMirroredProfileDef)target.GetObject(qIfcId);
            if (qObject is not null && DeepEquals(thisAddOns, qObject, targetAddOns, false))
            {
              // only map not add object.
              map.Add(this.IfcId, qIfcId);
              return;
            }
          }
        }
        // No equivalent exists in target, so a new object is created at the target's maximum id
        // plus one.
        var newObject = new IfcMirroredProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, newProfileName_2, newParentProfile_3, newOperator_4, newLabel_5, contentHash);
        newObject.AddToDatabase();
        map.Add(this.IfcId, newObject.IfcId);
        // thisAddOns must not be null here. Add-on ids that do not resolve in the source database
        // are skipped, and each remaining add-on is spawned onto the new object's id.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
        {
          if (addOns is not null)
          {
            foreach (var qAddOn in addOns.Select(id => Database.GetObject(id)).Where(x=>x is not null))
            {
              qAddOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
            }
          }
        }
      }
    }

    /// <summary>
    /// Does nothing, so this type never attaches itself to another object as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }


    /***************************************************/

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Attribute entries are compared directly, so referenced ids must be equal as ids, not just
      // refer to equal content.
      if (item is not null && item is IfcMirroredProfileDef pd &&
        ProfileType == pd.ProfileType &&
        ProfileName == pd.ProfileName &&
        ParentProfile == pd.ParentProfile &&
        Operator == pd.Operator &&
        Label == pd.Label)
        return true;
      return false;
    }

    /***************************************************/
    private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
    {
      Crc32 crc32 = new Crc32();
      // The entry state byte is hashed first, and the enum value only when the state is Value, so
      // two null entries hash the same whatever value they carry.
      crc32.Add((Bin)profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value) crc32.Add((Bin)profileType_1.Value);
      crc32.Add(profileName_2);
      crc32.Add(parentProfile_3);
      crc32.Add(operator_4);
      crc32.Add(label_5);
      return crc32.Inverse;
    }

    /// <summary>
    /// The object is not an add-on of any other object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Follows the same order as ComputeContentHash, but hashes the referenced objects through
    /// AddDeepHash instead of their raw ids. It then adds a hash of this object's add-on list,
    /// which is null when addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      crc32.Add((Bin)ProfileType.Data);
      if (ProfileType.Data == DataEntry.Value) crc32.Add((Bin)ProfileType.Value);
      crc32.AddDeepHash(Database, ProfileName, addOns);
      crc32.AddDeepHash(Database, ParentProfile, addOns);
      crc32.AddDeepHash(Database, Operator, addOns);
      crc32.AddDeepHash(Database, Label, addOns);
      var qAddOns = (addOns is not null && addOns.TryGetValue(IfcId, out var a)) ? a : null;
      crc32.Add(Database.DeepHashExpressSet(qAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks run in order and stop at the first difference, with the enum compared before any
    /// referenced objects are looked up in either database. The add-on lists of both objects are
    /// compared last and are null when the dictionary or its entry is missing.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null || item is not IfcMirroredProfileDef o)
        return false;
      if(ProfileType != o.ProfileType)
        return false;
      if (!Database.DeepEquals(ProfileName, thisAddOns, o.Database, o.ProfileName, itemAddOns))
        return false;
      if (!Database.DeepEquals(ParentProfile, thisAddOns, o.Database, o.ParentProfile, itemAddOns))
        return false;
      if (!Database.DeepEquals(Operator, thisAddOns, o.Database, o.Operator, itemAddOns))
        return false;
      if (!Database.DeepEquals(Label, thisAddOns, o.Database, o.Label, itemAddOns))
        return false;
      var qAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var a)) ? a : null;
      var qItemAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(o.IfcId, out var b)) ? b : null;
      return Database.DeepEqualsExpressSet(qAddOns, thisAddOns, o.Database, qItemAddOns, itemAddOns, true);
    }
  }
}
