/*
 * Holds one filter occurrence as an immutable record: six Entry<IfcId> attributes inherited from
 * the base class, plus the PredefinedType enumeration entry, all bound to an IfcDatabase. An
 * instance is made in one of three ways, all ending in the registering public constructor: Spawn
 * assigns a fresh id, TryFilterFromIfcString parses positional text fields, and AddCopyTo remaps
 * ids into another database. ToString writes the same positional layout back out. SameData and
 * SameContent compare the stored values as they are, while DeepHash and DeepEquals follow
 * references through the database and also cover the add-on lists keyed by IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// An IfcFilter is a physical device that consists of a porous medium to remove undesired matter, e.g. solids, from gas or fluids. The filter is characterized by the efficiency to remove the matter, e.g. according to size and the pressure drop created when the fluid passes the device.
  /// </summary>
  public sealed class IfcFilter : IfcFlowTreatmentDevice
  {
    /// <summary>
    /// An Entry whose Data flag says whether a value is present; when the text cannot be parsed it
    /// is set to Data Null with IfcFilterTypeEnum.NULL, and it is never remapped when copying.
    /// </summary>
    public readonly Entry<IfcFilterTypeEnum> PredefinedType;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcFilter;
    }
    /// <summary>
    /// The content hash is computed by a static method inside the chained call, so it exists before
    /// the base constructor runs. It covers every attribute except globalId and ownerHistory, the
    /// same set that SameContent compares.
    /// </summary>
    public IfcFilter(IfcDatabase database, IfcId id
      , QGuid globalId
      , Entry<IfcId> ownerHistory
      , Entry<IfcId> name
      , Entry<IfcId> description
      , Entry<IfcId> objectType
      , Entry<IfcId> objectPlacement
      , Entry<IfcId> representation
      , Entry<IfcId> tag
      , Entry<IfcFilterTypeEnum> predefinedType
      ) : this(database, id
      , globalId
      , ownerHistory
      , name
      , description
      , objectType
      , objectPlacement
      , representation
      , tag
      , predefinedType
      , ComputeContentHash(name, description, objectType, objectPlacement, representation, tag, predefinedType)
      )
    {
      // Registration happens only here, after the private constructor has set PredefinedType, so
      // the database never sees a half-initialised object; the private constructor alone does not
      // register.
      AddToDatabase();
    }
    /// <summary>
    /// Within this class it is reached only through the public constructor, which supplies the
    /// precomputed contentHash that is passed on to the base class.
    /// </summary>
    private IfcFilter(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, Entry<IfcId> tag, Entry<IfcFilterTypeEnum> predefinedType, uint contentHash) : base(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, contentHash)
    {
      PredefinedType = predefinedType;
    }
    public static IfcFilter Spawn(IfcDatabase db
      , QGuid globalId
      , Entry<IfcId> ownerHistory
      , Entry<IfcId> name
      , Entry<IfcId> description
      , Entry<IfcId> objectType
      , Entry<IfcId> objectPlacement
      , Entry<IfcId> representation
      , Entry<IfcId> tag
      , Entry<IfcFilterTypeEnum> predefinedType
      )
    {
      // Rejects a guid the database already maps to an id. Otherwise the new id is one past the
      // current maximum, so a database whose largest id is 41 gives the new filter id 42.
      if (db.GetIfcIdForGuid(globalId).HasValue) throw new Exception("IfcFilter.Spawn : database already contains guid " + globalId.IfcGuid);
      return new IfcFilter(db, new IfcId(db.MaxIfcId() + 1)
        , globalId
        , ownerHistory
        , name
        , description
        , objectType
        , objectPlacement
        , representation
        , tag
        , predefinedType
        );
    }
    /// <summary>
    /// data holds the entity's attributes by position. Index 0 is not read because globalId arrives
    /// already parsed; indices 1 to 8 give ownerHistory through predefinedType. Each failed field
    /// logs an error, clears success and falls back to a Null entry, but the object is still built,
    /// registered and returned, so callers must check success rather than the returned value.
    /// </summary>
    public static (bool success, IfcBase ifc) TryFilterFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
      bool success = true;
      Entry<IfcId> ownerHistory;
      // A missing position is read as "$", the STEP notation for an unset attribute; for example,
      // a list of 5 items gives "$" for indices 5 to 8.
      string v = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(v, out ownerHistory))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        // The fallback marks the attribute as absent (DataEntry.Null), so later hashing and output
        // treat it as unset rather than pointing at any id.
        ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> name;
      v = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(v, out name))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> description;
      v = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(v, out description))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> objectType;
      v = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(v, out objectType))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> objectPlacement;
      v = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(v, out objectPlacement))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> representation;
      v = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(v, out representation))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> tag;
      v = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(v, out tag))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcFilterTypeEnum> predefinedType;
      v = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(v, out predefinedType))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilter " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFilterTypeEnum> from " + v);
        // The enum fallback uses the NULL member together with DataEntry.Null, so the hash adds
        // only the Data byte for it.
        predefinedType = new Entry<IfcFilterTypeEnum>(DataEntry.Null, IfcFilterTypeEnum.NULL);
      }
      // The eleven-argument public constructor is used, so the parsed object gets its content hash
      // and is added to database even when success is false.
      return (success, new IfcFilter(database, id
      , globalId
      , ownerHistory
      , name
      , description
      , objectType
      , objectPlacement
      , representation
      , tag
      , predefinedType
      ));
    }
    /// <summary>
    /// Attributes are written in the same order that TryFilterFromIfcString reads them. Name,
    /// Description, ObjectType and Tag go through SelectToIfcString, which is given Database, while
    /// the other attributes use ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(this.IfcId) + "= IFCFILTER("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + ImportIO.ToIfcString(OwnerHistory) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
        + ImportIO.ToIfcString(ObjectPlacement) + ","
        + ImportIO.ToIfcString(Representation) + ","
        + ImportIO.SelectToIfcString(Tag, Database) + ","
        + ImportIO.ToIfcString(PredefinedType) + ");";
    }
    /// <summary>
    /// PredefinedType holds an enum value rather than an id, so this class adds nothing to the
    /// references reported by the base class.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Every id-valued attribute, including this object's own id, is translated through map.
    /// GlobalId and PredefinedType are carried over unchanged. The copy is built with the public
    /// constructor on other, so it registers itself there and needs no further step.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory = OwnerHistory.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var objectType = ObjectType.IfcIdCopy(map);
      var objectPlacement = ObjectPlacement.IfcIdCopy(map);
      var representation = Representation.IfcIdCopy(map);
      var tag = Tag.IfcIdCopy(map);
      var copy = new IfcFilter(other
      , ifcId
      , GlobalId
      , ownerHistory
      , name
      , description
      , objectType
      , objectPlacement
      , representation
      , tag
      , PredefinedType
    );
    }
    /// <summary>
    /// Adds the identity attributes, GlobalId and OwnerHistory, to the content check; two filters
    /// with the same content but different guids are SameContent yet not SameData.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      var anotherItem = item as IfcFilter;
      if (anotherItem == null) return false;
      if (GlobalId != anotherItem.GlobalId) return false;
      if (OwnerHistory != anotherItem.OwnerHistory) return false;
      return SameContent(anotherItem);
    }
    /// <summary>
    /// Compares exactly the attributes fed to ComputeContentHash, so items that are equal here also
    /// have equal content hashes. Adding an attribute to one of the two without the other breaks
    /// that agreement.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      var anotherItem = item as IfcFilter;
      if (anotherItem == null) return false;
      if (Name != anotherItem.Name) return false;
      if (Description != anotherItem.Description) return false;
      if (ObjectType != anotherItem.ObjectType) return false;
      if (ObjectPlacement != anotherItem.ObjectPlacement) return false;
      if (Representation != anotherItem.Representation) return false;
      if (Tag != anotherItem.Tag) return false;
      if (PredefinedType != anotherItem.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// Builds a CRC32 over the content attributes in a fixed order and returns crc.Inverse.
    /// Reordering the Add calls changes every stored hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name
      , Entry<IfcId> description
      , Entry<IfcId> objectType
      , Entry<IfcId> objectPlacement
      , Entry<IfcId> representation
      , Entry<IfcId> tag
      , Entry<IfcFilterTypeEnum> predefinedType
      )
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name);
      ImportIO.Add(crc, description);
      ImportIO.Add(crc, objectType);
      ImportIO.Add(crc, objectPlacement);
      ImportIO.Add(crc, representation);
      ImportIO.Add(crc, tag);
      // The Data flag is always hashed, but the enum value only when Data is Value, so two Null
      // entries hash alike whatever their Value field holds.
      crc.Add((byte)predefinedType.Data);
      if (predefinedType.Data == DataEntry.Value)
      {
        crc.Add((byte)predefinedType.Value);
      }
      return crc.Inverse;
    }
    /// <summary>
    /// A filter is never attached as an add-on to other entities, so an empty sequence is returned.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Unlike ComputeContentHash, each reference is resolved through Database by
    /// ImportDeepComparison instead of hashing the raw id. The enum is hashed the same way as in
    /// ComputeContentHash, and the hash of this item's own add-on list is then mixed in.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc.Add((byte)PredefinedType.Value);
      }
      List<IfcId> ownAddOn;
      // If addOns is null or has no entry for this IfcId, null is passed on as the add-on list.
      var ownAddOns = (addOns != null && addOns.TryGetValue(IfcId, out ownAddOn)) ? ownAddOn : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Compares two filters that may live in different databases: each reference is compared
    /// deeply, with each side using its own database and add-on map. The enum is compared directly,
    /// and the two items' own add-on lists are compared last as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var anotherItem = item as IfcFilter;
      if (anotherItem == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, anotherItem.Database, anotherItem.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, anotherItem.Database, anotherItem.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, anotherItem.Database, anotherItem.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, anotherItem.Database, anotherItem.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, anotherItem.Database, anotherItem.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, anotherItem.Database, anotherItem.Tag, itemAddOns)) return false;
      // PredefinedType holds no reference, so a direct comparison is enough here, as in
      // SameContent.
      if (PredefinedType != anotherItem.PredefinedType) return false;
      List<IfcId> ownAddOn, anotherOwnAddOn;
      var ownAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out ownAddOn)) ? ownAddOn : null;
      var anotherOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(anotherItem.IfcId, out anotherOwnAddOn)) ? anotherOwnAddOn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, anotherItem.Database, anotherOwnAddOns, itemAddOns, true);
    }
  }
}
