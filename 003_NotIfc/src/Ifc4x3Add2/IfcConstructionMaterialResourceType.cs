/*
 * Defines one entity type of the model database and everything it needs to take part in import,
 * export, copying and comparison. An instance is built from a parsed text line, from Spawn with a
 * fresh id, or as a copy into another database. Each of those paths goes through the public
 * constructor, which hashes the content fields and registers the object in its database. The
 * shallow comparisons use the same fields as that hash. The deep hash and deep equality follow
 * referenced ids through the owning database and include any add-on entities listed for this id.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcConstructionMaterialResourceType
    : IfcConstructionResourceType
  {
    /// <summary>
    /// Holds a plain enum value, not a reference, so it is never remapped when copying and never
    /// adds to the referenced ids; a null entry carries the NULL member as its value.
    /// </summary>
    public readonly Entry<IfcConstructionMaterialResourceTypeEnum> PredefinedType; // OPTIONAL IfcConstructionMaterialResourceTypeEnum

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcConstructionMaterialResourceType;
    }

    /// <summary>
    /// Every public way of creating this entity ends here. The content hash is computed from the
    /// fields from name onward, leaving out the guid and owner history, and is passed to the
    /// private constructor. The object is registered with its database only after all fields are
    /// set.
    /// </summary>
    public IfcConstructionMaterialResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Only reachable through the public constructor. It takes a precomputed hash and does not
    /// register the object, so it must not be called on its own if the object is to appear in the
    /// database.
    /// </summary>
    private IfcConstructionMaterialResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12, UInt32 contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
    {
      PredefinedType = predefinedType_12;
    }

    public static IfcConstructionMaterialResourceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12)
    {
      // A guid may appear only once per database. Creating a second entity with a guid already
      // present would make guid lookups ambiguous, so this throws instead.
      if (db.GetIfcIdForGuid(globalId_1) != null)
      {
        throw new Exception($"IfcConstructionMaterialResourceType.Spawn : database already contains guid {globalId_1.IfcGuid}");
      }
      // The new id is one past the current maximum, for example 42 when the highest id in use is
      // 41. This assumes no other entity is created between this read and the registration done by
      // the constructor.
      IfcId id = new IfcId(db.MaxIfcId()+1);
      return new IfcConstructionMaterialResourceType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
    }

    /// <summary>
    /// Parses attribute strings for one entity line. The guid arrives already parsed, so parsing
    /// starts at index 1. A missing trailing attribute is read as "$", so a list of five strings
    /// gives "$" for indices 5 through 11. A field that fails to parse is logged, set to a null
    /// entry and marks the result unsuccessful. The entity is still built and registered, so
    /// callers must check the flag.
    /// </summary>
    public static (bool success, IfcBase item) TryConstructionMaterialResourceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string str;
      bool success = true;
      // Index 1 is the owner history. The indices run in the same order as the constructor
      // parameters, one less than each parameter's suffix.
      str =  1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        // Collection fields fall back to the shared empty id collection rather than to a null id,
        // so later code can iterate them without a null check.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
       str =  6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> identification_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> longDescription_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> resourceType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> baseCosts_10))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
       str =  10 < data.Count ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> baseQuantity_11))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
       str =  11 < data.Count ? data[11] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum> from " + str);
        // The enum fallback uses its NULL member, matching the null data flag, in the same way the
        // id fields use the null id.
        predefinedType_12 = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Null, IfcConstructionMaterialResourceTypeEnum.NULL);
      }
      return (success, new IfcConstructionMaterialResourceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12));
    }

    /// <summary>
    /// Writes the entity back as a single text line with attributes in the same order the parser
    /// reads them. The fields passed the database are written through the select helper, which is
    /// given the database to resolve the referenced entity. The owner history, the collections, the
    /// base quantity and the enum are written directly.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCCONSTRUCTIONMATERIALRESOURCETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," 
                                         + ImportIO.ToIfcString(OwnerHistory) + "," 
                                         + ImportIO.SelectToIfcString(Name, Database) + "," 
                                         + ImportIO.SelectToIfcString(Description, Database) + "," 
                                         + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," 
                                         + ImportIO.ToIfcString(HasPropertySets) + "," 
                                         + ImportIO.SelectToIfcString(Identification, Database) + "," 
                                         + ImportIO.SelectToIfcString(LongDescription, Database) + "," 
                                         + ImportIO.SelectToIfcString(ResourceType, Database) + "," 
                                         + ImportIO.ToIfcString(BaseCosts) + "," 
                                         + ImportIO.ToIfcString(BaseQuantity) + "," 
                                         + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// Only the inherited reference fields are reported, because the one field this type adds is an
    /// enum.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Copies this entity into another database, rewriting its own id and every reference through
    /// the map. The guid and the enum are carried over unchanged. The new object registers itself
    /// in the target database through the public constructor, so its result is not needed here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      var ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
      var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var name_3 = ImportExtensions.IfcIdCopy(Name, map);
      var description_4 = ImportExtensions.IfcIdCopy(Description, map);
      var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
      var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
      var identification_7 = ImportExtensions.IfcIdCopy(Identification, map);
      var longDescription_8 = ImportExtensions.IfcIdCopy(LongDescription, map);
      var resourceType_9 = ImportExtensions.IfcIdCopy(ResourceType, map);
      var baseCosts_10 = ImportExtensions.IfcIdCopy(BaseCosts, map);
      var baseQuantity_11 = ImportExtensions.IfcIdCopy(BaseQuantity, map);
      new IfcConstructionMaterialResourceType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, PredefinedType);
    }

    /// <summary>
    /// True only when the guid and owner history match and all content fields match. Two entities
    /// that differ only in id still count as the same data.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item is IfcConstructionMaterialResourceType item_0
       && GlobalId == item_0.GlobalId
       && OwnerHistory == item_0.OwnerHistory)
      {
        return SameContent(item_0);
      }
      return false;
    }

    /// <summary>
    /// Compares exactly the fields that go into the content hash, so equal content gives an equal
    /// hash. The property set list uses the set comparison helper, while the cost list uses the
    /// plain collection comparison, matching the two different helpers used when hashing.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcConstructionMaterialResourceType item_0
       && Name == item_0.Name
       && Description == item_0.Description
       && ApplicableOccurrence == item_0.ApplicableOccurrence
       && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, item_0.HasPropertySets)
       && Identification == item_0.Identification
       && LongDescription == item_0.LongDescription
       && ResourceType == item_0.ResourceType
       && ImportExtensions.ContentEquals(BaseCosts, item_0.BaseCosts)
       && BaseQuantity == item_0.BaseQuantity
       && PredefinedType == item_0.PredefinedType)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// The fields are added in attribute order. Reordering these steps would change every stored
    /// hash and stop old and new hashes from matching.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12)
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
      // The data flag is always added, but the enum byte is added only when the flag says a value
      // is present. Two null entries therefore hash the same whatever enum value they hold, so the
      // hash agrees with how null entries are treated.
      crc.Add((Byte) predefinedType_12.Data);
      if (predefinedType_12.Data == DataEntry.Value)
      {
        crc.Add((Byte) predefinedType_12.Value);
      }
      return crc.Inverse;
    }

    /// <summary>
    /// Returns nothing, so this entity is never listed as an add-on of another entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, each reference is followed through the database and hashed by what
    /// it points to, so two copies with different ids can hash equally. The enum is added in the
    /// same flag-then-value way as in the content hash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ResourceType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, BaseCosts, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, BaseQuantity, addOns);
      crc.Add((Byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc.Add((Byte) PredefinedType.Value);
      }
      // The add-on list for this entity is looked up by its own id. With no dictionary, or no
      // entry for this id, null is passed and the helper hashes it as having no add-ons.
      var map = addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
      // The add-ons are hashed as a set and folded in last, after the attributes, so extra
      // entities attached to this one change its deep hash.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, map, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Checks the same fields in the same order as the deep hash and returns at the first mismatch.
    /// Each reference is resolved in its own database, so the two items may live in different
    /// databases. The enum is compared directly because it has nothing to follow.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcConstructionMaterialResourceType item_1)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_1.Database, item_1.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_1.Database, item_1.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_1.Database, item_1.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_1.Database, item_1.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, item_1.Database, item_1.Identification, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, item_1.Database, item_1.LongDescription, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ResourceType, thisAddOns, item_1.Database, item_1.ResourceType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, item_1.Database, item_1.BaseCosts, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, item_1.Database, item_1.BaseQuantity, itemAddOns)) return false;
      if (PredefinedType != item_1.PredefinedType) return false;
      // Each side's add-on list is looked up in its own dictionary under its own id, since the two
      // items may have different ids. A missing list is passed as null.
      var thisMap = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOn) ? thisAddOn : null;
      var itemMap = itemAddOns != null && itemAddOns.TryGetValue(item_1.IfcId, out var itemAddOn) ? itemAddOn : null;
      // The add-on lists are compared as sets, in line with how the deep hash treats them, so
      // entities with equal hashes can still be told apart here.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisMap, thisAddOns, item_1.Database, itemMap, itemAddOns, true)) return false;
      return true;
    }
  }
}
