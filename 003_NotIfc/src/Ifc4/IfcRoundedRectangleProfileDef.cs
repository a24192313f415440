/*
 * Holds one rounded-rectangle profile record in an IfcDatabase and keeps equal records from being
 * stored twice. Every instance carries a content hash over all six attributes, which is passed to
 * the base constructor. Spawn and SpawnDeepCopyTo build a throwaway probe with a null database and
 * ask the database for records with equal content. They reuse a match if one exists, or else
 * allocate the next free id. DeepHash and DeepEquals follow the ProfileName and Position
 * references and the add-ons attached to the record, so records in different databases can be
 * compared by structure rather than by raw ids.
 */
namespace NotIfc.Ifc4 {
  using System.Linq;

  /// <summary />
  public sealed class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef {
    /// <summary />
    public readonly Entry<double> RoundingRadius;

    /// <summary />
    public override IfcClassId ClassId() {
      return IfcClassId.IfcRoundedRectangleProfileDef;
    }

    /// <summary />
    public IfcRoundedRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6) : this(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6, ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6)) {
      // The public constructor registers the new record in its database at once. The private
      // constructor does not, which lets probe instances with a null database exist without being
      // stored.
      AddToDatabase();
    }

    /// <summary>
    /// Used for lookup probes (null database, IfcId.Null) and for the Spawn paths, which call
    /// AddToDatabase themselves once they have decided to keep the object.
    /// </summary>
    private IfcRoundedRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6, uint contentHash) :
      base(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash) {
      RoundingRadius = roundingRadius_6;
    }

    /// <summary>Returns existing IfcRoundedRectangleProfileDef from the database, if possible. Otherwise creates a new IfcRoundedRectangleProfileDef with the given data.</summary>
    public static IfcRoundedRectangleProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6) {
      // The hash is computed once and shared by the probe and by any new item, so both are checked
      // against the same key.
      var contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6);
      // The probe only carries data for the lookup and is never registered. A null result means no
      // stored record has equal content.
      var existingIds = db.ExistingIfcId(new IfcRoundedRectangleProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6, contentHash));
      if (existingIds != null) {
        // When several equal records exist, the smallest id wins, so repeated calls return the
        // same object. For example, existing ids 7 and 12 give 7.
        var minId = new IfcId(existingIds.Select(x => x.Id).Min());
        var target = (IfcRoundedRectangleProfileDef)db.GetObject(minId);
        return target;
      }
      // The new id is one past the current maximum: if MaxIfcId() is 40, the record gets 41.
      var newItem = new IfcRoundedRectangleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6, contentHash);
      newItem.AddToDatabase();
      return newItem;
    }


    /// <summary>Parses the given Ifc-string into an IfcRoundedRectangleProfileDef, adds it to the given database and returns true, if successfull. Returns false (lacking elements are filled with defaults) if not.</summary>
    public static System.ValueTuple<bool, Ifc4.IfcBase> TryRoundedRectangleProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_, System.Collections.Generic.List<string> data) {
      var noErrors = true;
      string s;
      // Trailing attributes missing from data are parsed as if they were written "$", so a short
      // list still yields a full record.
      s = (0 < data.Count) ? data[0] : "$";
      if (!s.TryFromIfcString(out Entry<IfcProfileTypeEnum> profileType_1)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s);
        // On a parse failure a null entry is substituted and parsing goes on, so every bad
        // attribute gets its own error message.
        profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
      }
      s = (1 < data.Count) ? data[1] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> profileName_2)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> position_3)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (3 < data.Count) ? data[3] : "$";
      if (!s.TryFromIfcString(out Entry<double> xDim_4)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
        xDim_4 = new Entry<double>(DataEntry.Null, 0);
      }
      s = (4 < data.Count) ? data[4] : "$";
      if (!s.TryFromIfcString(out Entry<double> yDim_5)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
        yDim_5 = new Entry<double>(DataEntry.Null, 0);
      }
      s = (5 < data.Count) ? data[5] : "$";
      if (!s.TryFromIfcString(out Entry<double> roundingRadius_6)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
        roundingRadius_6 = new Entry<double>(DataEntry.Null, 0);
      }
      // Built through the public constructor, so the record is added to the database even when
      // noErrors is false.
      var newItem =  new IfcRoundedRectangleProfileDef(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6);
      return (noErrors, newItem);
    }

    /// <summary />
    public override string ToString() {
      // Attributes are written in the order the parser reads them, which lets the output be read
      // back into an equal record.
      return IfcId.ToIfcString() + "= IFCROUNDEDRECTANGLEPROFILEDEF("
        + ProfileType.ToIfcString() + ","
        + ProfileName.SelectToIfcString(Database) + ","
        + Position.ToIfcString() + ","
        + XDim.ToIfcString() + ","
        + YDim.ToIfcString() + ","
        + RoundingRadius.ToIfcString() + ");";
    }

    /// <summary />
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // This type adds no references of its own beyond those the base class reports.
      return base.ReferencedIfcIds();
    }

    /// <summary />
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Ids are translated through map into the other database's numbering. The public constructor
      // registers the copy there, and no duplicate check is made.
      var ifcId = IfcId.IfcIdCopy(map);
      var profileName_2 = ProfileName.IfcIdCopy(map);
      var position_3 = Position.IfcIdCopy(map);
      new IfcRoundedRectangleProfileDef(other, ifcId, ProfileType, profileName_2, position_3, XDim, YDim, RoundingRadius);
    }

    /// <summary />
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // Another object's deep copy may already have created this one as a referenced parent.
      // Without this check the second map.Add would throw on the duplicate key.
      if (map.ContainsKey(IfcId)) return; // check in case this has already been created as a parent for another
      // Referenced objects are copied first so their target ids are known before the content hash
      // is taken.
      var profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var position_3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // The hash is built from target-side ids, so it can match records that already live in the
      // target.
      var contentHash = ComputeContentHash(ProfileType, profileName_2, position_3, XDim, YDim, RoundingRadius);
      var existingIds = target.ExistingIfcId(new IfcRoundedRectangleProfileDef(null, IfcId.Null, ProfileType, profileName_2, position_3, XDim, YDim, RoundingRadius, contentHash));
      if (existingIds != null) {
        // Candidates are tried in ascending id order and the first deep match is used. An equal
        // hash alone is not taken as proof of equality.
        foreach (var existingId in existingIds.OrderBy(x => x.Id)) {
          var existingObject = (IfcRoundedRectangleProfileDef)target.GetObject(existingId);
          var match = DeepEquals(thisAddOns, existingObject, targetAddOns, false);
          if (match) {
            map.Add(IfcId, existingId);
            return;
          }
        }
      }
      var newItem = new IfcRoundedRectangleProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, position_3, XDim, YDim, RoundingRadius, contentHash);
      newItem.AddToDatabase();
      // The source-to-target entry lets later references to this record resolve to the new id.
      map.Add(IfcId, newItem.IfcId);
      // recursively look for things this is added to and try to spawn them in target
      if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null) {
        // Objects registered as add-ons of the source record are spawned onto the new item. Ids
        // that no longer resolve to an object are skipped.
        foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
      }
    }

    /// <summary />
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
    }


    /// <summary />
    public override bool SameData(IIfcBase item) {
      // This type has no identity fields beyond its content, so data equality and content equality
      // are the same test.
      return SameContent(item);
    }

    /// <summary />
    public override bool SameContent(IIfcBase item) {
      // This is a shallow comparison: referenced records are compared by id, not by what they
      // contain.
      if (item is IfcRoundedRectangleProfileDef r) {
        return ProfileType == r.ProfileType
          && ProfileName == r.ProfileName
          && Position == r.Position
          && XDim == r.XDim
          && YDim == r.YDim
          && RoundingRadius == r.RoundingRadius;
      }
      return false;
    }

    private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6) {
      var crc = new Obtevia.Crc32();
      // The entry kind is always hashed, but the enum value only when the kind is Value. Two null
      // entries therefore hash the same whatever value they hold.
      crc.Add((byte)profileType_1.Data);
      if (profileType_1.Data == DataEntry.Value) 
        crc.Add((byte)profileType_1.Value);
      crc.Add(profileName_2);
      crc.Add(position_3);
      crc.Add(xDim_4);
      crc.Add(yDim_5);
      crc.Add(roundingRadius_6);
      return crc.Inverse;
    }

    /// <summary />
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
      // This record is never attached to other objects as an add-on.
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary />
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.Add((byte)ProfileType.Data);
      if( ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
      // References are hashed by the structure of their targets, not by id, so equal records in
      // two databases give equal hashes.
      crc.AddDeepHash((IfcDataStorage) Database, ProfileName, addOns);
      crc.AddDeepHash((IfcDataStorage) Database, Position, addOns);
      crc.Add(XDim);
      crc.Add(YDim);
      crc.Add(RoundingRadius);
      // Only add-ons attached to this record's id are included, and they are hashed as an
      // unordered set.
      var thisAddedTo = (addOns != null && addOns.TryGetValue(IfcId, out var xx)) ? xx : null;
      crc.Add(Database.DeepHashExpressSet( thisAddedTo, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcRoundedRectangleProfileDef o)) return false;
      // The cheap value checks come before the recursive reference checks, so a mismatch fails
      // fast.
      if (ProfileType != o.ProfileType) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( ProfileName, thisAddOns, (IfcDataStorage) o.Database, o.ProfileName, itemAddOns)) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( Position, thisAddOns, (IfcDataStorage) o.Database, o.Position, itemAddOns)) return false;
      if (XDim != o.XDim) return false;
      if (YDim != o.YDim) return false;
      if (RoundingRadius != o.RoundingRadius) return false;
      // A record with no add-on entry is compared as having a null add-on set, the same as a
      // missing dictionary.
      var thisAddedTo = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var xx)) ? xx : null;
      var otherAddedTo = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var yy)) ? yy : null;
      return Database.DeepEqualsExpressSet( thisAddedTo, thisAddOns, o.Database, otherAddedTo, itemAddOns, true);
    }

  } // IfcRoundedRectangleProfileDef
} // namespace NotIfc.Ifc4
