/*
 * Represents one IfcInterceptorType record in an IfcDatabase: the inherited type attributes plus a
 * PredefinedType enum. Records come from parsed STEP fields, from Spawn under a new id, from
 * copying with id remapping, or from a deep copy into another database. The deep copy reuses an
 * existing target record when its content hash and deep comparison match. Equality works at three
 * levels. SameData also checks GlobalId and OwnerHistory, SameContent checks the remaining
 * attributes, and DeepEquals follows references and add-ons across databases. ComputeContentHash
 * covers exactly the attributes SameContent compares, so both must change together.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// Entity IfcInterceptorType, <see href="http://www.buildingsmart-tech.org/ifc/IFC4/Final/HTML/link/ifcinterceptortype.htm">IFC Documentation</see> 
  /// </summary>
  public sealed class IfcInterceptorType : IfcFlowTreatmentDeviceType
  {
    public override IfcClassId ClassId() { return IfcClassId.IfcInterceptorType; }
    /// <summary>
    /// Set only in the private constructor and immutable afterwards; it takes part in the content
    /// hash, the deep hash and every equality check.
    /// </summary>
    public readonly Entry<IfcInterceptorTypeEnum> PredefinedType;
    /// <summary>
    /// The content hash covers every attribute except GlobalId and OwnerHistory, so records that
    /// differ only in those hash alike. Constructing through this overload also registers the
    /// object via AddToDatabase.
    /// </summary>
    public IfcInterceptorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10) : 
        this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }
        /// <summary>
        /// Does not register the object, so SpawnDeepCopyTo can use it both for a lookup probe with
        /// a null database and for a new object that it adds explicitly afterwards.
        /// </summary>
        private IfcInterceptorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10, uint contentHash) : 
        base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
      {
      this.PredefinedType = predefinedType_10;
      }
    /// <summary>
    /// Creates a new IfcInterceptorType instance in the Database, if an instance with GlobalId does not already exist.
    /// </summary>
    /// <param name="db"></param>
    /// <param name="globalId_1"></param>
    /// <param name="ownerHistory_2"></param>
    /// <param name="name_3"></param>
    /// <param name="description_4"></param>
    /// <param name="applicableOccurrence_5"></param>
    /// <param name="hasPropertySets_6"></param>
    /// <param name="representationMaps_7"></param>
    /// <param name="tag_8"></param>
    /// <param name="elementType_9"></param>
    /// <param name="predefinedType_10"></param>
    /// <returns></returns>
    public static IfcInterceptorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10)
    {
      // A GlobalId already present in the database is rejected with an exception instead of
      // returning the existing record.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception ("IfcInterceptorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, e.g. MaxIfcId() 57 gives 58; the public
      // constructor adds the object to db.
      return new IfcInterceptorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    /// <summary>
    /// data holds the STEP fields by position, and index 0 is skipped because the GlobalId arrives
    /// separately, so attribute n is read from data[n-1]. Missing trailing fields are read as "$"
    /// (unset). A parse failure logs an error, substitutes a Null entry and continues, so an object
    /// is built with the given id even when the returned flag is false.
    /// </summary>
    public static (bool, IfcBase) TryInterceptorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string str;
      bool result = true;
      // With data.Count 5, indices 5 to 9 are out of range and the remaining attributes are all
      // parsed from "$".
      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        // Failed collections get the shared empty collection with a Null flag rather than a null
        // reference, so later code can enumerate them.
        hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcInterceptorTypeEnum> predefinedType_10))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcInterceptorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcInterceptorTypeEnum> from " + str);
        predefinedType_10 = new Entry<IfcInterceptorTypeEnum>(DataEntry.Null, IfcInterceptorTypeEnum.NULL);
      }
      // The public constructor registers the object under id whether or not every field parsed.
      return (result, new IfcInterceptorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }
    /// <summary>
    /// Writes the STEP line in attribute order. Name, Description, ApplicableOccurrence, Tag and
    /// ElementType go through SelectToIfcString with the database; the other attributes are written
    /// directly.
    /// </summary>
    public override string ToString() { return IfcId.ToIfcString() + "= IFCINTERCEPTORTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
    /// <summary>
    /// PredefinedType is an enum and adds no references, so the base list is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();  }
    /// <summary>
    /// Rewrites this object's id and every reference through map. GlobalId and PredefinedType are
    /// carried over unchanged, and the public constructor registers the copy in other without any
    /// duplicate check.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcId = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
      Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
      new IfcInterceptorType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);      
    }
    /// <summary>
    /// map doubles as the visited set: an id already mapped is skipped. References are spawned
    /// first so their target ids are known before hashing. The lookup then tries candidates from
    /// the target, and the first deep-equal one is mapped and returned. Otherwise a new record is
    /// added under MaxIfcId()+1, and this object's add-ons are spawned onto it.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // A GlobalId already used in the target is replaced by a fresh one so the copy does not
        // collide.
        QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        // The probe has a null database and is never registered; it only carries the content hash
        // and attributes for ExistingIfcId.
        var existingIds = target.ExistingIfcId(new IfcInterceptorType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
        if (existingIds != null)
          foreach (IfcId existing in existingIds.OrderBy(x => x.Id))
          {
            IfcInterceptorType existingObject = (IfcInterceptorType) target.GetObject(existing);
            // Compares this source object against the target candidate, each side resolved with
            // its own add-on map.
            if (DeepEquals(thisAddOns, existingObject, targetAddOns, false))
            {
              map.Add(IfcId, existing);
              return;
            }
          }
        var newObject = new IfcInterceptorType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
        newObject.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so their recursive copies see this
        // object as already copied.
        map.Add(IfcId, newObject.IfcId);
        // Add-on ids are resolved in the source database, and ids with no object are skipped.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
          foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
      }
    }
    /// <summary>
    /// Empty because this entity never attaches to another object; AddOnTo likewise returns
    /// nothing.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    /// <summary>
    /// Adds the GlobalId and OwnerHistory checks on top of SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcInterceptorType s))
        return false;
      if (GlobalId != s.GlobalId)
        return false;
      if (OwnerHistory != s.OwnerHistory)
        return false;
      return SameContent(s);
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcInterceptorType s))
        return false;
      if (Name != s.Name)
        return false;
      if (Description != s.Description)
        return false;
      if (ApplicableOccurrence != s.ApplicableOccurrence)
        return false;
      // HasPropertySets uses the express-set helper and RepresentationMaps the plain
      // ContentEquals, matching how ComputeContentHash adds each one.
      if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, s.HasPropertySets))
        return false;
      if (!RepresentationMaps.ContentEquals(s.RepresentationMaps))
        return false;
      if (Tag != s.Tag)
        return false;
      if (ElementType != s.ElementType)
        return false;
      if (PredefinedType != s.PredefinedType)
        return false;
      return true;
    }
    /// <summary>
    /// Feeds each attribute into a CRC32 in the same order and manner SameContent compares them,
    /// then returns hash.Inverse. For the enum, the Data flag byte is always added, and the value
    /// byte only when Data is Value, so unset entries hash by flag alone.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcInterceptorTypeEnum> predefinedType_10)
    {
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
      ImportExtensions.Add(hash, representationMaps_7);
      ImportIO.Add(hash, tag_8);
      ImportIO.Add(hash, elementType_9);
      hash.Add((byte) predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
    hash.Add((byte) predefinedType_10.Value);
      return hash.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Unlike the content hash, this follows referenced objects through the database and add-on
    /// map. It also folds in the hash of this object's own add-on list, so two records that differ
    /// only in their add-ons hash differently.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        hash.Add((byte)PredefinedType.Value);
      // Null when the dictionary is null or has no entry for this id.
      List<IfcId> thisSortedSet = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisSortedSetIn) ? thisSortedSetIn : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSortedSet, addOns, true));
      return hash.Inverse;
    }
    /// <summary>
    /// Compares attribute by attribute across two possibly different databases, each with its own
    /// add-on map, then compares the add-on lists. GlobalId and OwnerHistory are not compared, so a
    /// deep copy can match a record with a different guid.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcInterceptorType s))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s.Database, s.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, s.Database, s.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, s.Database, s.ApplicableOccurrence, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, s.Database, s.HasPropertySets, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, s.Database, s.RepresentationMaps, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, s.Database, s.Tag, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, s.Database, s.ElementType, itemAddOns))
        return false;
      // The enum holds no references, so a direct comparison suffices.
      if (PredefinedType != s.PredefinedType)
        return false;
      List<IfcId> thisSortedSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisSortedSetIn) ? thisSortedSetIn : null;
      List<IfcId> itemSortedSet = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> itemSortedSetIn) ? itemSortedSetIn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSortedSet, thisAddOns, s.Database, itemSortedSet, itemAddOns, true);
    }
  }
}
