/*
 * Represents one flow-segment entity held in an IfcDatabase. The public constructor computes a
 * CRC32 content hash and registers the object, Spawn picks the next free id after a duplicate-guid
 * check, and the string factory rebuilds an instance from parsed STEP fields. ToString writes the
 * instance back as a STEP line, and AddCopyTo re-creates it in another database through an id map.
 * Name, Description, ObjectType, ObjectPlacement, Representation and Tag, in that order, feed the
 * content hash, SameContent, DeepHash and DeepEquals. GlobalId and OwnerHistory stay out of all
 * four and are checked only by SameData.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Adds no attributes of its own: every value is passed up the base constructor chain, and this
  /// class supplies the class id, parsing, serialization, copying and comparison.
  /// </summary>
  public class IfcFlowSegment : IfcDistributionFlowElement
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcFlowSegment;
    }

    /// <summary>
    /// Public construction path: the content hash is computed from name through tag before the
    /// protected constructor runs. AddToDatabase is called in the body, so it runs only after the
    /// whole base chain has finished. Changing GlobalId or OwnerHistory does not change the hash.
    /// </summary>
    public IfcFlowSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) { AddToDatabase(); }
    /// <summary>
    /// Takes an already computed hash and does not call AddToDatabase, so an object built only
    /// through this constructor is not registered by it.
    /// </summary>
    protected IfcFlowSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    public static IfcFlowSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      // A GlobalId already known to db is rejected with an exception before any id is allocated.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFlowSegment.Spawn : database already contains guid " + globalId_1.IfcGuid + "");
      // The new id is one past the current maximum, so a database whose MaxIfcId is 41 gives the
      // new entity id 42. The public constructor then registers it.
      return new IfcFlowSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// Index 0 of data is not read here because the GlobalId arrives already decoded in globalId_1,
    /// so attributes are taken from index 1 onward. A field that fails to parse is logged at INFO
    /// level, replaced by a null entry and clears success. The entity is still constructed and
    /// registered, so the caller always receives an object together with the flag.
    /// </summary>
    public static (bool, IfcBase) TryFlowSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      string s;

      // Indices past the end of data read as "$", the STEP unset marker. With data.Count of 5,
      // objectPlacement, representation and tag all read "$".
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        // The null fallback lets construction go ahead after a parse failure instead of aborting
        // the whole record.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      return (success, new IfcFlowSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }

    /// <summary>
    /// Fields are written in schema position order. Name, Description, ObjectType and Tag go
    /// through SelectToIfcString with the database, while OwnerHistory, ObjectPlacement and
    /// Representation use plain ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return "" + IfcId.ToIfcString() + "= IFCFLOWSEGMENT(" + global::ImportIO.ToIfcString(GlobalId) + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ObjectType.SelectToIfcString(Database) + ","
        + ObjectPlacement.ToIfcString() + ","
        + Representation.ToIfcString() + ","
        + Tag.SelectToIfcString(Database) + ");";
    }

    /// <summary>
    /// With no attributes of its own, the referenced ids are exactly those the base reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Builds the copy in other. Its own id and every referenced id are translated through map,
    /// while GlobalId is carried over unchanged. The public constructor registers the new object in
    /// other, which is why it is not kept in a variable.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId tId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> tOwnerHistory = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> tName = Name.IfcIdCopy(map);
      Entry<IfcId> tDescription = Description.IfcIdCopy(map);
      Entry<IfcId> tObjectType = ObjectType.IfcIdCopy(map);
      Entry<IfcId> tObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> tRepresentation = Representation.IfcIdCopy(map);
      Entry<IfcId> tTag = Tag.IfcIdCopy(map);
      new IfcFlowSegment(other, tId, GlobalId, tOwnerHistory, tName, tDescription, tObjectType, tObjectPlacement, tRepresentation, tTag);
    }

    /// <summary>
    /// Full equality: checks GlobalId and OwnerHistory, then everything SameContent compares.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcFlowSegment typed)) return false;
      if (GlobalId != typed.GlobalId) return false;
      if (OwnerHistory != typed.OwnerHistory) return false;
      return SameContent(typed);
    }

    /// <summary>
    /// Compares only the six hashed attributes, so two entities with different guids or owner
    /// histories can still match here.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcFlowSegment typed)) return false;
      // The type test also lets subclasses through; this check rejects any whose ClassId differs
      // from this class.
      if (IfcClassId.IfcFlowSegment != typed.ClassId()) return false;
      if (Name != typed.Name) return false;
      if (Description != typed.Description) return false;
      if (ObjectType != typed.ObjectType) return false;
      if (ObjectPlacement != typed.ObjectPlacement) return false;
      if (Representation != typed.Representation) return false;
      if (Tag != typed.Tag) return false;
      return true;
    }

    /// <summary>
    /// Adds the six entries to a CRC32 in schema order and returns its Inverse. Reordering the Add
    /// calls changes the resulting hash values.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      Crc32 s = new Crc32();
      s.Add(name_3);
      s.Add(description_4);
      s.Add(objectType_5);
      s.Add(objectPlacement_6);
      s.Add(representation_7);
      s.Add(tag_8);
      return s.Inverse;
    }

    /// <summary>
    /// Empty: this entity is not attached as an add-on to any other id.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes through references. Each attribute goes through AddDeepHash against this database and
    /// addOns, in the same order as DeepEquals. The add-on ids recorded under this entity's id are
    /// then folded in through DeepHashExpressSet.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 s = new Crc32();
      s.AddDeepHash(Database, Name, addOns);
      s.AddDeepHash(Database, Description, addOns);
      s.AddDeepHash(Database, ObjectType, addOns);
      s.AddDeepHash(Database, ObjectPlacement, addOns);
      s.AddDeepHash(Database, Representation, addOns);
      s.AddDeepHash(Database, Tag, addOns);
      List<IfcId> tFound;
      // A null addOns map, or one with no entry for this id, passes null to DeepHashExpressSet.
      List<IfcId> tThis = addOns != null && addOns.TryGetValue(IfcId, out tFound) ? tFound : null;
      s.Add(Database.DeepHashExpressSet(tThis, addOns, true));
      return s.Inverse;
    }

    /// <summary>
    /// Structural comparison that can span two databases. Each attribute is compared through the
    /// entities it refers to in each side's own database, and then the add-on lists of both
    /// entities are compared by DeepEqualsExpressSet. The first mismatch returns false.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcFlowSegment typed)) return false;
      if (IfcClassId.IfcFlowSegment != typed.ClassId()) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns)) return false;
      List<IfcId> tFound;
      List<IfcId> tThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out tFound) ? tFound : null;
      // Each side looks up its own id in its own map, because the two entities may carry different
      // ids in their databases.
      List<IfcId> tItem = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> tFoundItem) ? tFoundItem : null;
      if (!Database.DeepEqualsExpressSet(tThis, thisAddOns, typed.Database, tItem, itemAddOns, true)) return false;
      return true;
    }
  }
}
