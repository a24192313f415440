#pragma warning disable CS1723 // Disable warning caused by <see cref is not the same capitalization as the type.
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// The type used to define chillers.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The IfcChillerType is used to define a vessel that chills water or another fluid from one temperature to a lower temperature.
  /// </para>
  /// <para>
  /// IfcChillerType defines attributes that are specific to occurrences of chillers, within projects. The attributes applicable to all instances of the chiller can be handled through an IfcTypeObject.
  /// </para>
  /// </remarks>
  public sealed class IfcChillerType:IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Predefined generic types for a chiller that can be further refined in a property set.
    /// </summary>
    public readonly Entry<IfcChillerTypeEnum> PredefinedType;
    /// <inheritdoc/>
    public override IfcClassId ClassId() { return IfcClassId.IfcChillerType; }
    
    /// <summary>
    /// A complete constructor takes all attributes (including derived) and validates without cleaning. It can then be added to a database.
    /// </summary>
    public IfcChillerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChillerTypeEnum> predefinedType_10)
      : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    { 
      // Only this public constructor adds the object to its database. The private constructor does
      // not, so SpawnDeepCopyTo can build a throwaway probe with a null database and then add the
      // real copy itself.
      AddToDatabase();
    }

    /// <summary>
    /// The content hash is passed in rather than computed here. SpawnDeepCopyTo computes it once
    /// and reuses it for both the probe and the new item. Callers must supply a hash that matches
    /// the attributes, or duplicate lookup will miss.
    /// </summary>
    private IfcChillerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChillerTypeEnum> predefinedType_10, UInt32 contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    { 
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Use Spawn to spawn a new project object of this type. 
    /// The id will be available as myNewObject.IfcId, and it will be added to the database.
    /// Try to pass sensible values for all arguments.
    /// </summary>
    public static IfcChillerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChillerTypeEnum> predefinedType_10)
    {
      // Guids must be unique within a database, so a duplicate throws before any id is allocated.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcChillerType.Spawn : database already contains guid "+globalId_1.IfcGuid);
      // The new id is one above the current maximum. The public constructor adds the object to db.
      IfcChillerType newobject = new IfcChillerType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

      return newobject;
    }

    /// <summary>
    /// Parse a row of data as appears in an IFC file. You need to split the line into id and data (split by =), and parse the id as IfcId.
    /// </summary>
    public static (bool,IfcBase) TryChillerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var allOK = true;
      string s;
      // A missing trailing field is read as "$", the unset marker, so a short row still parses.
      // Index 0 holds the guid, which the caller parses and passes in.
      s = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        // A parse failure is logged and the attribute falls back to a null entry. Parsing goes on
        // so that every bad field is reported.
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
        // Collection attributes fall back to an empty collection rather than a null reference, so
        // later code can enumerate them.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (9 < data.Count) ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcChillerTypeEnum> predefinedType_10))
      {
        allOK = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,      "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcChillerTypeEnum> from "+s);
        predefinedType_10 = new Entry<IfcChillerTypeEnum>(DataEntry.Null, IfcChillerTypeEnum.NULL);
      }

      // The object is built, and added to the database, even when some fields failed. allOK tells
      // the caller whether to trust it.
      var _out = new IfcChillerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
      return (allOK, _out);
    }
    
    /// <summary>
    /// This method serializes all fields of the instance to a single line that can be a part of an IFC file.
    ///
    /// It includes parentheses and the terminating semicolon.
    /// </summary>
    public override string ToString()
    {
      // The line has the form "#id= IFCCHILLERTYPE(guid,...,enum);". Select-typed attributes need
      // the database to resolve which type each id refers to.
      return 
        this.IfcId.ToIfcString()+"= IFCCHILLERTYPE("+
          global::ImportIO.ToIfcString(GlobalId) + "," +
          ImportIO.ToIfcString(OwnerHistory) + "," +
          ImportIO.SelectToIfcString(Name,Database) + "," +
          ImportIO.SelectToIfcString(Description,Database) + "," +
          ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + "," +
          ImportIO.ToIfcString(HasPropertySets) + "," +
          ImportIO.ToIfcString(RepresentationMaps) + "," +
          ImportIO.SelectToIfcString(Tag,Database) + "," +
          ImportIO.SelectToIfcString(ElementType,Database) + "," +
          ImportIO.ToIfcString(PredefinedType) +
        ");";
    }

    /// <summary>
    /// This method returns all Ids that are referenced from this Data object.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      {
        // PredefinedType holds no reference, so only the base class ids are returned.
        foreach (var id in base.ReferencedIfcIds()) yield return id;
      }
    }

    /// <summary>
    /// Add the content of this object as id and instance to a dictionary. 
    /// The other database is the owner of the dictionary. The content of this object will be copied into the other database, using the supplied map.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Copy my id to the map, and detect whether it is already in it.
      var copyId       = SharedExtensions.IfcIdCopy(      this.IfcId,          map);
      // Each reference is translated through the map into the other database's ids.
      var ownerHistory_2   = ImportExtensions.IfcIdCopy(      OwnerHistory,      map);
      var name_3           = ImportExtensions.IfcIdCopy(      Name,              map);
      var description_4    = ImportExtensions.IfcIdCopy(      Description,       map);
      var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(      ApplicableOccurrence,  map);
      var hasPropertySets_6 = ImportExtensions.IfcIdCopy(      HasPropertySets,   map);
      var representationMaps_7 = ImportExtensions.IfcIdCopy(      RepresentationMaps,map);
      var tag_8            = ImportExtensions.IfcIdCopy(      Tag,               map);
      var elementType_9    = ImportExtensions.IfcIdCopy(      ElementType,       map);

      // The guid and PredefinedType are copied unchanged. The public constructor adds the copy to
      // other.
      new IfcChillerType(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }
    
    /// <summary>
    /// Add the content of this object as id and instance to a dictionary. 
    /// The other database is the owner of the dictionary. The content of this object will be copied into the other database, using the supplied map.
    /// If the object with the same content already exists, it is not created but returned. A match is found if the content is semantically the same.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An id already in the map has been copied or matched before. Repeated or recursive visits
      // therefore do nothing.
      if (!map.ContainsKey(this.IfcId))
      {
        // Referenced objects are spawned first so their target ids are in the map. The hash and
        // comparison below then work on target-side ids.
        var ownerHistory_2   = ImportExtensions.IfcIdSpawn(      OwnerHistory,      this.Database, thisAddOns, target, targetAddOns, map);
        var name_3           = ImportExtensions.IfcIdSpawn(      Name,              this.Database, thisAddOns, target, targetAddOns, map);
        var description_4    = ImportExtensions.IfcIdSpawn(      Description,       this.Database, thisAddOns, target, targetAddOns, map);
        var applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(      ApplicableOccurrence,  this.Database, thisAddOns, target, targetAddOns, map);
        var hasPropertySets_6 = ImportExtensions.IfcIdSpawn(      HasPropertySets,   this.Database, thisAddOns, target, targetAddOns, map);
        var representationMaps_7 = ImportExtensions.IfcIdSpawn(      RepresentationMaps,this.Database, thisAddOns, target, targetAddOns, map);
        var tag_8            = ImportExtensions.IfcIdSpawn(      Tag,               this.Database, thisAddOns, target, targetAddOns, map);
        var elementType_9    = ImportExtensions.IfcIdSpawn(      ElementType,       this.Database, thisAddOns, target, targetAddOns, map);
      
        // Keep the guid, unless it is already in the target, in which case a new guid is spawned.
        var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

        // The hash leaves out the guid and owner history, matching SameContent. Copies that differ
        // only in those still find each other.
        var content =
          ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        // This probe has a null database and IfcId.Null and is never added. It exists only so the
        // target can look up candidates by content hash.
        var ids = target.ExistingIfcId(new IfcChillerType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, content));
        if (ids != null)
        {
          // Candidates are tried in ascending id order, so when several target objects match, the
          // lowest id is always chosen.
          foreach (var id in ids.OrderBy(x => x.Id))
          {
            var item = (IfcChillerType) target.GetObject(id);
            // An equal hash does not prove equal content, since different content can share a
            // CRC32. DeepEquals confirms the match by comparing referenced content across both
            // databases.
            if (DeepEquals(thisAddOns, item, targetAddOns, false))
            {
              // The existing target object is reused. Nothing new is added, and add-ons are not
              // spawned for it.
              map.Add(this.IfcId, id);
              return;
            }
          }
        }
        // The new id is one above the current maximum. This private constructor does not add the
        // object, so it is added on the next line.
        var newitem = new IfcChillerType(target, new(target.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, content);
        newitem.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so add-ons can resolve this object
        // through the map and hook onto newitem.IfcId.
        map.Add(this.IfcId, newitem.IfcId);
        if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addthisids))
          if (addthisids != null)
          {
            // Add-on ids that do not resolve to an object in the source database are skipped.
            var addthisitems = addthisids.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null);
            foreach (var item in addthisitems) item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newitem.IfcId);
          }
      }
    }

    /// <inheritdoc/>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }

    /// <summary>
    /// Compare this item with another item.
    /// If you have the same guid, the same owner history, and the same content.
    /// </summary>
    public override bool SameData(IIfcBase item) 
    {
      if (item == null) return false;
      if (item is not IfcChillerType olditem) return false;
      // Identity is checked first (guid, then owner history), and the remaining attributes are
      // left to SameContent.
      if (GlobalId!=olditem.GlobalId) return false;
      if (OwnerHistory!=olditem.OwnerHistory) return false;
      return SameContent(olditem);
    }

    /// <summary>
    /// Compare this item with another item.
    /// Compares content except the guid in globalid_1 and the owner history.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (item is not IfcChillerType olditem) return false;
      if (Name!=olditem.Name) return false;
      if (Description!=olditem.Description) return false;
      if (ApplicableOccurrence!=olditem.ApplicableOccurrence) return false;
      // HasPropertySets is compared with set semantics and RepresentationMaps as an ordered list,
      // matching how ComputeContentHash treats them.
      if (!HasPropertySets.ContentEqualsExpressSet(olditem.HasPropertySets)) return false;
      if (!RepresentationMaps.ContentEquals(olditem.RepresentationMaps)) return false;
      if (Tag!=olditem.Tag) return false;
      if (ElementType!=olditem.ElementType) return false;
      if (PredefinedType!=olditem.PredefinedType) return false;
      return true;
    }

    /// <summary>
    /// Compute the instance content hash from the values supplied.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcChillerTypeEnum> predefinedType_10)
    {
      var crc32=new Crc32(); 
      
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      // Property sets are hashed as an EXPRESS set, which is unordered. Representation maps are
      // hashed in order. This must stay in step with SameContent and DeepHash.
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      // The entry state byte is always hashed, and the enum value only when the state is Value.
      // Unset and null entries therefore hash differently, and a leftover Value field on a
      // non-value entry has no effect.
      crc32.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data==DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);

      // Inverse is the finished CRC32 value.
      return crc32.Inverse;
    }

    /// <summary>
    /// Return add-ons for this entity. That is: objects that only this entity uses. You need to cycle through these in the same order as the AddToDatabase code is written.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

	/// <summary>
    /// Compute a hash over the deep content of this object, including the content of its add-ons.
	/// </summary>
	public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
      // Unlike ComputeContentHash, this hashes the content behind each reference rather than the
      // ids. Equal objects in different databases therefore get equal hashes.
      var crc32=new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name,               addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence,   addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets,    addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Tag,                addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ElementType,        addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc32.Add((byte)PredefinedType.Value);
      }
      // AddOn (from 1 database)
      List<IfcId> addthisids = addOns != null && addOns.TryGetValue(this.IfcId, out var addthisids_) ? addthisids_ : null;
      // Add-ons are folded in as an unordered set. When there is no dictionary or no entry for
      // this id, a null list is passed.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addthisids, addOns, true));

      return crc32.Inverse;
	}
  
	/// <summary>
    /// If two entries in the ifcfile have the same Id, but different content, we need to compare their deep content and select one. Normally you use IfcDatabase.Spawn to create new instances in the database, which locates exact duplicates. If we input an IFC file, then Spawn is not used, thus allowing inconsistencies in the IFC file.
    /// The item may not be of the same type, so they may not be comparable.
    ///  
    /// This deep compare will compare this item with the other item, and return TRUE if the elements are the same.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      // An object of another class never equals this one, even if the shared attributes match.
      if (item is not IfcChillerType other) return false;
      
      if (!ImportDeepComparison.DeepEquals(Database, Name,               thisAddOns, other.Database, other.Name,               itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence,   thisAddOns, other.Database, other.ApplicableOccurrence,   itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets,    thisAddOns, other.Database, other.HasPropertySets,    itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag,                thisAddOns, other.Database, other.Tag,                itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType,        thisAddOns, other.Database, other.ElementType,        itemAddOns)) return false;
      // PredefinedType is an enum entry with no reference, so it is compared directly rather than
      // deeply.
      if (PredefinedType != other.PredefinedType) return false;

      // AddOn (from 1 database)
      List<IfcId> addthisids = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addthisids_) ? addthisids_ : null;
      List<IfcId> additemids = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var additemids_) ? additemids_ : null;
      // Add-on lists are compared as sets, so two objects with the same attributes but different
      // add-ons are not equal.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addthisids, thisAddOns, other.Database, additemids, itemAddOns, true)) return false;

      return true;
  	}
  }
}
