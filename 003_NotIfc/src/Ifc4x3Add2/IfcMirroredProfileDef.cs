/*
 * Represents a mirrored profile as an entity stored in an IfcDatabase. It adds no fields of its
 * own and passes the profile type, name, parent profile, operator and label to its base class. The
 * public constructor hashes and registers, and Spawn reuses an entity with equal content or
 * creates one with the next free id. Parsing reads five positional STEP arguments in the order
 * ToString writes them, and hashing and deep comparison visit the attributes in that same order,
 * hashing the enum ProfileType by its state and value bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

  /// <summary>
  /// A profile maintaining the overall shape of a given parent profile, but mirrored in the axis defined by an Operator, which is perpendicular to the Y Axis of the ParentProfile.
  /// </summary>
  public sealed class IfcMirroredProfileDef : IfcDerivedProfileDef {
    /// <summary>
    /// Returns the fixed class tag for this sealed type, which tells it apart from other classes
    /// that share the derived-profile base attributes.
    /// </summary>
    public override IfcClassId ClassId() {
      return IfcClassId.IfcMirroredProfileDef;
    }

    /// <summary>
    /// Computes the content hash from the five attributes and registers the entity with
    /// AddToDatabase, so building an instance with a database adds it under the given id.
    /// </summary>
    public IfcMirroredProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType, Entry<IfcId> profileName, Entry<IfcId> parentProfile, Entry<IfcId> @operator, Entry<IfcId> label)
    : this(database, id, profileType, profileName, parentProfile, @operator, label,
           ComputeContentHash(profileType, profileName, parentProfile, @operator, label)) {
      AddToDatabase();
    }
    /// <summary>
    /// Passes everything to the base without registering, which lets Spawn build a probe with a
    /// null database.
    /// </summary>
    IfcMirroredProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType, Entry<IfcId> profileName, Entry<IfcId> parentProfile, Entry<IfcId> @operator, Entry<IfcId> label, uint contentHash)
    : base(database, id, profileType, profileName, parentProfile, @operator, label, contentHash) {
    }

    /// <summary>
    /// Retrieves or spawns the managed granular data object based on a specified ID and property values
    /// </summary>
    public static IfcMirroredProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType, Entry<IfcId> profileName, Entry<IfcId> parentProfile, Entry<IfcId> @operator, Entry<IfcId> label) {
      var localhash = ComputeContentHash(profileType, profileName, parentProfile, @operator, label);
      // The probe carries only content and hash for ExistingIfcId and is never stored.
      var existing = db.ExistingIfcId(new IfcMirroredProfileDef(null, IfcId.Null, profileType, profileName, parentProfile, @operator, label, localhash));
      // With several matches the smallest id is returned, so matches 30 and 18 yield the entity
      // with id 18.
      if (existing != null) return (IfcMirroredProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A new entity takes MaxIfcId() + 1 and must be added explicitly, since this constructor
      // does not register it.
      var o = new IfcMirroredProfileDef(db, new IfcId(db.MaxIfcId()+1), profileType, profileName, parentProfile, @operator, label, localhash);
      o.AddToDatabase();
      return o;
    }

    /// <summary>
    /// Parses the variable values from IFC STEP format loaded into Database.
    /// Return true if the parsed content was equal to the entity's unique contents.
    /// </summary>
    public static (bool, IfcBase) TryMirroredProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
      // Missing trailing positions default to "$", and each unparsable value is logged and
      // replaced by a Null entry, so the profile is still built and registered. The flag only
      // reports whether all five values parsed. All five use the parser overload without a
      // database.
      string arg;
      bool success = true;
      arg = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcProfileTypeEnum> profileType)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + arg);
        // The enum fallback is the NULL member rather than IfcId.Null.
        profileType = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
      }
      arg = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> profileName)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        profileName = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> parentProfile)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        parentProfile = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> @operator)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        @operator = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> label)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMirroredProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
        label = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Uses the public constructor, which registers the result under the id from the file.
      return (success, new IfcMirroredProfileDef(database, id: id, profileType: profileType, profileName: profileName, parentProfile: parentProfile, @operator: @operator, label: label));
    }

    /// <summary>
    /// Outputs a STEP/IFC representation string of the IfcMirroredProfileDef
    /// </summary>
    public override string ToString() {
      // ProfileName and Label are written through SelectToIfcString with the database, while
      // ParentProfile and Operator are written with ToIfcString. The order must match the parse
      // indices 0 to 4.
      return ImportIO.ToIfcString(IfcId) + "= IFCMIRROREDPROFILEDEF("
        + ImportIO.ToIfcString(ProfileType) + ","
        + ImportIO.SelectToIfcString(ProfileName, Database) + ","
        + ImportIO.ToIfcString(ParentProfile) + ","
        + ImportIO.ToIfcString(Operator) + ","
        + ImportIO.SelectToIfcString(Label, Database)
        + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Yields only the base's references, since this class declares no fields of its own.
      foreach (var referencedid in base.ReferencedIfcIds()) yield return referencedid;
    }

    /// <summary>
    /// Makes a full copy of this into the "other" database.
    /// Recursive calls to all addons or the same granular object referenced by internal references of this.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Every reference, including the entity's own id, is remapped through map. ProfileType is an
      // enum and is copied as is, and the constructor registers the copy in other.
      var thisId = SharedExtensions.IfcIdCopy(IfcId, map);
      var profileName = ImportExtensions.IfcIdCopy(ProfileName, map);
      var parentProfile = ImportExtensions.IfcIdCopy(ParentProfile, map);
      var @operator = ImportExtensions.IfcIdCopy(Operator, map);
      var label = ImportExtensions.IfcIdCopy(Label, map);
      new IfcMirroredProfileDef(database: other, id: thisId, profileType: ProfileType, profileName: profileName, parentProfile: parentProfile, @operator: @operator, label: label);
    }

    /// <summary>
    /// Loosely comparing content for the purpose of debugging, does not involve addons
    /// </summary>
    public override bool SameData(IIfcBase item) {
      // Delegates to SameContent, so both checks give the same result.
      return SameContent(item);
    }

    /// <summary>
    /// Loosely comparing content for the purpose of debugging, does not involve addons
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      // References are compared by stored id only; DeepEquals follows them to their content.
      if (item is IfcMirroredProfileDef same
      && ProfileType == same.ProfileType
      && ProfileName == same.ProfileName
      && ParentProfile == same.ParentProfile
      && Operator == same.Operator
      && Label == same.Label)
        return true;
      return false;
    }

    /// <summary>
    /// Computes a non-negative hash based on the input
    /// </summary>
    static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType, Entry<IfcId> profileName, Entry<IfcId> parentProfile, Entry<IfcId> @operator, Entry<IfcId> label) {
      // ProfileType adds its Data state byte, plus its value byte only in the Value state; the id
      // entries follow in parse order.
      var crc = new Crc32();
      crc.Add((byte)(profileType.Data));
      if (profileType.Data == DataEntry.Value) crc.Add((byte)profileType.Value);
      ImportIO.Add(crc, profileName);
      ImportIO.Add(crc, parentProfile);
      ImportIO.Add(crc, @operator);
      ImportIO.Add(crc, label);
      return crc.Inverse;
    }

    // Content that references this IfcId in DeepHash and DeepEquals
    public override IEnumerable<IfcId> AddOnTo() {
      // The profile attaches to no other entity, so it feeds no add-ons into the deep comparison
      // of others.
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// IfcMirroredProfileDef DeepHash (but excludes IfcAttributeLoc)
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // Same order and enum handling as ComputeContentHash, with references hashed through
      // AddDeepHash and the add-on set stored under this entity's id folded in last.
      var crc = new Crc32();
      crc.Add((byte)(ProfileType.Data));
      if (ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
      ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ParentProfile, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Operator, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Label, addOns);
      {
        var theseAddOns = addOns != null && addOns.TryGetValue(IfcId, out var vAddOns) ? vAddOns : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
      }
      return crc.Inverse;
    }

    /// <summary>
    /// IfcMirroredProfileDef DeepEquals (but excludes IfcAttributeLoc)
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // Stops at the first difference. ProfileType is compared directly, and each reference is
      // compared through ImportDeepComparison.DeepEquals with each side's own database and add-on
      // map.
      if (item == null) return false;
      if (!(item is IfcMirroredProfileDef ent)) return false;
      if (ProfileType != ent.ProfileType) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, ent.Database, ent.ProfileName, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ParentProfile, thisAddOns, ent.Database, ent.ParentProfile, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Operator, thisAddOns, ent.Database, ent.Operator, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Label, thisAddOns, ent.Database, ent.Label, itemAddOns)) return false;
      {
        // Add-on lists are fetched under each entity's own id, and a missing map or key yields
        // null for that side.
        var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var vAddOns) ? vAddOns : null;
        var itemsAddOns = itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out var vitemAddOns) ? vitemAddOns : null;
        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, ent.Database, itemsAddOns, itemAddOns, callAsAddOn: true)) return false;
      }
      return true;
    }
  }
}
