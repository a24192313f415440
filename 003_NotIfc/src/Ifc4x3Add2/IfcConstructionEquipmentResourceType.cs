/*
 * Holds one construction equipment resource type entity, an IFC 4.3 resource type that adds a
 * predefined type enum to the attributes kept by IfcConstructionResourceType. Instances come from
 * three routes: Spawn for new entities, TryConstructionEquipmentResourceTypeFromIfcString for
 * parsed STEP attribute lists, and AddCopyTo for copies into another database; each goes through
 * the public constructor, which computes a content hash and calls AddToDatabase. ToString writes
 * the attributes back in the same order the parser reads them. Equality comes in shallow
 * (SameData, SameContent) and deep (DeepHash, DeepEquals) forms, and each form must cover the same
 * attributes as its matching hash so that equal entities hash alike.
 */
namespace NotIfc.Ifc4x3Add2
{
  using Obtevia;
  using NotIfc;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;


  /// <summary>
  /// Sealed leaf type: the base class stores the first eleven attributes after the GlobalId, and
  /// only PredefinedType lives here.
  /// </summary>
  public sealed class IfcConstructionEquipmentResourceType : IfcConstructionResourceType
	{
    public override IfcClassId ClassId() { return IfcClassId.IfcConstructionEquipmentResourceType; }
    /// <summary>
    /// The enum is wrapped in an Entry so that a null state can be told apart from a set value; the
    /// hash and deep hash read Data before Value.
    /// </summary>
    public readonly Entry<IfcConstructionEquipmentResourceTypeEnum> PredefinedType;

    /// <summary>
    /// The content hash is computed from the arguments before the object exists, then passed to the
    /// private constructor, so the base receives it at construction; AddToDatabase runs only after
    /// all fields, PredefinedType included, are assigned.
    /// </summary>
    public IfcConstructionEquipmentResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12)) { AddToDatabase(); }

    /// <summary>
    /// Reached only through the public constructor, so it never adds itself to the database on its
    /// own.
    /// </summary>
    private IfcConstructionEquipmentResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
    {
      PredefinedType = predefinedType_12;
    }

    /// <summary>
    /// Creates a fresh entity with a new local id; the caller supplies a GlobalId that the database
    /// must not hold yet.
    /// </summary>
    public static IfcConstructionEquipmentResourceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12) 
    {
      // A repeated GlobalId throws instead of creating a second entity with the same GUID.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcConstructionEquipmentResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      // The new id is one above the current maximum, so if db.MaxIfcId() returns 41 the entity
      // gets 42.
      return new IfcConstructionEquipmentResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
    }

    /// <summary>
    /// Parses positions 1 to 11 of a STEP attribute list; position 0 is the GlobalId, already
    /// parsed and passed in as globalId_1. A failed attribute logs an error, clears success and is
    /// replaced by a null Entry, so the entity is still built and returned with success false
    /// rather than dropped.
    /// </summary>
    public static (bool success, IfcBase result) TryConstructionEquipmentResourceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) 
    {
      bool success = true;
      string text;
    
      // A short list is padded with "$", the STEP mark for an unset attribute; with five items,
      // positions 5 to 11 are all read as "$".
      text = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> applicableOccurrence_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); 
        // List attributes fall back to the shared empty id collection rather than a null
        // collection, so later code can enumerate them without a null check.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
      }

      text = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> identification_7)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> longDescription_8)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> resourceType_9)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (9 < data.Count) ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> baseCosts_10)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); 
        baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
      }

      text = (10 < data.Count) ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> baseQuantity_11)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text); 
        baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
      }

      text = (11 < data.Count) ? data[11] : "$";
      if (!ImportIO.TryFromIfcString(text, out Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionEquipmentResourceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum> from " + text); 
        // The enum fallback uses its NULL member together with DataEntry.Null.
        predefinedType_12 = new Entry<IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Null, IfcConstructionEquipmentResourceTypeEnum.NULL); 
      }

      // Built with the public constructor, so even a partly failed parse is hashed and added to
      // the database.
      return (success, new IfcConstructionEquipmentResourceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12));
    }

    /// <summary>
    /// Writes the attributes in the order the parser reads them; Name, Description,
    /// ApplicableOccurrence, Identification, LongDescription and ResourceType go through
    /// SelectToIfcString with the database, while the other attributes use ToIfcString.
    /// </summary>
    public override string ToString() { return IfcId.ToIfcString() + "= IFCCONSTRUCTIONEQUIPMENTRESOURCETYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + Identification.SelectToIfcString(Database) + "," + LongDescription.SelectToIfcString(Database) + "," + ResourceType.SelectToIfcString(Database) + "," + BaseCosts.ToIfcString() + "," + BaseQuantity.ToIfcString() + "," + PredefinedType.ToIfcString() + ");"; }
    /// <summary>
    /// PredefinedType holds no entity ids, so the base list of references is already complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

    /// <summary>
    /// Rebuilds this entity in another database, passing every id-bearing attribute through the
    /// map; GlobalId and PredefinedType carry no local ids and are passed unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The entity's own id is mapped too, so its id in the other database comes from the map, not
      // from Spawn's maximum-plus-one rule.
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      Entry<IfcId> identification_7 = Identification.IfcIdCopy(map);
      Entry<IfcId> longDescription_8 = LongDescription.IfcIdCopy(map);
      Entry<IfcId> resourceType_9 = ResourceType.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> baseCosts_10 = BaseCosts.IfcIdCopy(map);
      Entry<IfcId> baseQuantity_11 = BaseQuantity.IfcIdCopy(map);
      // The result is not kept: the public constructor adds the copy to the other database.
      new IfcConstructionEquipmentResourceType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, PredefinedType);
    }

    /// <summary>
    /// Full comparison: GlobalId and OwnerHistory first, then the same attributes SameContent
    /// checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item is null) { return false; }
      if (!(item is IfcConstructionEquipmentResourceType e)) { return false; }
      if (GlobalId != e.GlobalId) { return false; }
      if (OwnerHistory != e.OwnerHistory) { return false; }
      return SameContent(e);
    }

    /// <summary>
    /// Leaves out GlobalId and OwnerHistory, matching ComputeContentHash, so two entities that
    /// differ only in identity or history compare equal here.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is null) { return false; }
      if (!(item is IfcConstructionEquipmentResourceType e)) { return false; }
      if (Name != e.Name) { return false; }
      if (Description != e.Description) { return false; }
      if (ApplicableOccurrence != e.ApplicableOccurrence) { return false; }
      // HasPropertySets uses the EXPRESS set comparison and BaseCosts the plain ContentEquals;
      // ComputeContentHash pairs them with AddExpressSet and Add in the same way, so both methods
      // must change together.
      if (!HasPropertySets.ContentEqualsExpressSet(e.HasPropertySets)) { return false; }
      if (Identification != e.Identification) { return false; }
      if (LongDescription != e.LongDescription) { return false; }
      if (ResourceType != e.ResourceType) { return false; }
      if (!BaseCosts.ContentEquals(e.BaseCosts)) { return false; }
      if (BaseQuantity != e.BaseQuantity) { return false; }
      if (PredefinedType != e.PredefinedType) { return false; }
      return true;
    }

    /// <summary>
    /// Covers the same ten attributes as SameContent, in the same order, and leaves out GlobalId
    /// and OwnerHistory.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
      ImportIO.Add(crc, identification_7);
      ImportIO.Add(crc, longDescription_8);
      ImportIO.Add(crc, resourceType_9);
      ImportExtensions.Add(crc, baseCosts_10);
      ImportIO.Add(crc, baseQuantity_11);
      // The data state byte is always added, and the enum value byte only when a value is present,
      // so a null PredefinedType adds one byte and a set one adds two.
      crc.Add((byte)predefinedType_12.Data);
      if (predefinedType_12.Data == DataEntry.Value)
      {
        crc.Add((byte)predefinedType_12.Value);
      }
      // Returns the CRC in its final inverted form, the value the base receives through the
      // private constructor.
      return crc.Inverse;
    }

    /// <summary>
    /// This type attaches to no other entity as an add-on, so it contributes no targets.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Hashes the same attributes as ComputeContentHash but through ImportDeepComparison with the
    /// database, so referenced entities enter the hash rather than only their ids; PredefinedType
    /// is hashed exactly as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Identification, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, LongDescription, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ResourceType, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, BaseCosts, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, BaseQuantity, addOns);
      crc.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
      // Add-ons attached to this entity are looked up by its IfcId; a null dictionary or a missing
      // key gives null, which is passed on as is.
      List<IfcId> addOnIds = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found)) ? found : null;
      // The add-ons are hashed as a set and folded into this entity's hash, so two entities with
      // the same attributes but different add-ons hash differently.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash attribute for attribute; each side resolves references through its own
    /// database and its own add-on dictionary, so the two entities may come from different
    /// databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) { return false; }
      if (!(item is IfcConstructionEquipmentResourceType q)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)q.Database, q.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)q.Database, q.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)q.Database, q.ApplicableOccurrence, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, q.Database, q.HasPropertySets, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Identification, thisAddOns, (IfcDataStorage)q.Database, q.Identification, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, LongDescription, thisAddOns, (IfcDataStorage)q.Database, q.LongDescription, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ResourceType, thisAddOns, (IfcDataStorage)q.Database, q.ResourceType, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, BaseCosts, thisAddOns, (IfcDataStorage)q.Database, q.BaseCosts, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, BaseQuantity, thisAddOns, (IfcDataStorage)q.Database, q.BaseQuantity, itemAddOns)) { return false; }
      // The enum holds no references, so plain equality of the Entry is enough here.
      if (PredefinedType != q.PredefinedType) { return false; }
      // Each side looks up its add-on list in its own dictionary by its own IfcId, since the two
      // entities need not share ids.
      List<IfcId> thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound)) ? thisFound : null;
      List<IfcId> itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(q.IfcId, out List<IfcId> itemFound)) ? itemFound : null;
      // The add-on lists are compared with the same set comparison that DeepHash uses for them.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, q.Database, itemAddOnIds, itemAddOns, true);
    }
  }
} /* NotIfc.Ifc4x3Add2 */
