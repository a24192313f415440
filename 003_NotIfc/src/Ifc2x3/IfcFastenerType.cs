/*
 * Models an IFC 2x3 fastener type entity stored in an IfcDatabase, with its nine attributes held
 * by the base class. Construction computes a CRC32 content hash over the seven attributes other
 * than GlobalId and OwnerHistory, then registers the object. It is reached either through Spawn,
 * which allocates a fresh id, or through TryFastenerTypeFromIfcString, which reads a parsed
 * attribute list. ToString writes the attributes back out in the order they are read, and
 * AddCopyTo rebuilds the entity in another database with remapped ids. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all cover the same seven attributes and treat
 * HasPropertySets as a set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public class IfcFastenerType :
    IfcElementComponentType
  {     
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcFastenerType;
    }

    /// <summary>
    /// Hashes the content attributes before the chained constructor runs, so the base receives the
    /// hash, then registers the fully built object; GlobalId and OwnerHistory do not feed the hash.
    /// </summary>
    public IfcFastenerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Builds the object without registering it in the database; the caller supplies the content
    /// hash.
    /// </summary>
    protected IfcFastenerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
      :base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
    }

    /// <summary>
    /// Rejects a GlobalId the database already knows and otherwise gives the entity the next id
    /// after the current maximum, for example 42 when MaxIfcId returns 41; the public constructor
    /// then registers it. Entities with equal content but different GUIDs are not merged.
    /// </summary>
    public static IfcFastenerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception("IfcFastenerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcFastenerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
    }

    /// <summary>
    /// Builds the entity from its textual attribute list, where data[1] to data[8] map to
    /// OwnerHistory through ElementType; data[0] is not read because the GlobalId arrives already
    /// parsed. Each attribute is handled on its own, so one bad value logs an error and is replaced
    /// by a null entry while the rest still parse.
    /// </summary>
    public static (bool success, IfcBase result) TryFastenerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // Missing trailing attributes read as "$", the IFC unset marker; with data.Count of 3,
      // indices 3 to 8 all become "$".
      var s2 = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        // The fallback keeps construction going, while success stays false so the caller can tell
        // the entity is incomplete.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s2 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s2 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s2 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s2 = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s2);
        // Collection attributes fall back to the shared empty id collection rather than to a null
        // list.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s2 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s2);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s2 = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s2 = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> elementType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The object is created and registered in the database even when success is false.
      IfcBase r = new IfcFastenerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
      return (success, r);
    }

    /// <summary>
    /// Writes the attributes in the same order TryFastenerTypeFromIfcString reads them;
    /// select-typed single values go through SelectToIfcString with the database, while
    /// OwnerHistory and the two collections use their own formatting.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCFASTENERTYPE("
            + GlobalId.ToIfcString() + ","
            + OwnerHistory.ToIfcString() + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
            + HasPropertySets.ToIfcString() + ","
            + RepresentationMaps.ToIfcString() + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.SelectToIfcString(ElementType, Database) + ");";
    }

    /// <summary>
    /// This type declares no attributes of its own, so it reports exactly the base references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Each reference, and this entity's own id, is translated through map; the GlobalId is copied
    /// unchanged, and the public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newItemId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var elementType_9 = ElementType.IfcIdCopy(map);
      new IfcFastenerType(other, newItemId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the SameContent check, so two objects match here only if
    /// they agree in identity as well as content.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      var item_cc_0_0 = item as IfcFastenerType;
      return (item_cc_0_0 != null) && (this.GlobalId == item_cc_0_0.GlobalId) && (this.OwnerHistory == item_cc_0_0.OwnerHistory) && SameContent(item_cc_0_0);
    }

    /// <summary>
    /// The ClassId test rejects derived types whose ClassId differs, which the as cast alone would
    /// accept. HasPropertySets uses the set comparison and RepresentationMaps uses ContentEquals,
    /// mirroring how ComputeContentHash feeds each one.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      var item_cc_0_1 = item as IfcFastenerType;
      return (item_cc_0_1 != null)
        && (IfcClassId.IfcFastenerType == item_cc_0_1.ClassId())
        && (this.Name == item_cc_0_1.Name)
        && (this.Description == item_cc_0_1.Description)
        && (this.ApplicableOccurrence == item_cc_0_1.ApplicableOccurrence)
        && (this.HasPropertySets.ContentEqualsExpressSet(item_cc_0_1.HasPropertySets))
        && (this.RepresentationMaps.ContentEquals(item_cc_0_1.RepresentationMaps))
        && (this.Tag == item_cc_0_1.Tag)
        && (this.ElementType == item_cc_0_1.ElementType);
    }

    /// <summary>
    /// Covers the same attributes as SameContent with the same set or list treatment, so content
    /// that is equal under SameContent hashes equally.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
    {
      var crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(applicableOccurrence_5);
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      crc32.Add(tag_8);
      crc32.Add(elementType_9);
      return crc32.Inverse;
    }

    /// <summary>
    /// An empty result means this entity is not an add-on of any other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes what each attribute refers to through the database rather than the raw ids, then
    /// folds in the hash of the entities recorded as add-ons of this one.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc32.AddDeepHash(Database, RepresentationMaps, addOns);
      crc32.AddDeepHash(Database, Tag, addOns);
      crc32.AddDeepHash(Database, ElementType, addOns);
      // When addOns is null or lacks this IfcId, the add-on list is null, and that null is passed
      // on to DeepHashExpressSet.
      var x_11 = (null != addOns) && addOns.TryGetValue(IfcId, out List<IfcId> value_11_0) ? value_11_0 : null;
      crc32.Add(Database.DeepHashExpressSet(x_11, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Follows the same attribute order and treatment as DeepHash and returns false at the first
    /// mismatch. It ends by comparing both objects' add-on lists as sets, each looked up by its own
    /// IfcId in its own dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var item_cc_0_1 = item as IfcFastenerType;
      if (null == item_cc_0_1) return false;
      if (IfcClassId.IfcFastenerType != item_cc_0_1.ClassId()) return false;
      if (!this.Database.DeepEquals(Name, thisAddOns, item_cc_0_1.Database, item_cc_0_1.Name, itemAddOns)) return false;
      if (!this.Database.DeepEquals(Description, thisAddOns, item_cc_0_1.Database, item_cc_0_1.Description, itemAddOns)) return false;
      if (!this.Database.DeepEquals(ApplicableOccurrence, thisAddOns, item_cc_0_1.Database, item_cc_0_1.ApplicableOccurrence, itemAddOns)) return false;
      if (!this.Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, item_cc_0_1.Database, item_cc_0_1.HasPropertySets, itemAddOns)) return false;
      if (!this.Database.DeepEquals(RepresentationMaps, thisAddOns, item_cc_0_1.Database, item_cc_0_1.RepresentationMaps, itemAddOns)) return false;
      if (!this.Database.DeepEquals(Tag, thisAddOns, item_cc_0_1.Database, item_cc_0_1.Tag, itemAddOns)) return false;
      if (!this.Database.DeepEquals(ElementType, thisAddOns, item_cc_0_1.Database, item_cc_0_1.ElementType, itemAddOns)) return false;
      var x_16 = (null != thisAddOns) && thisAddOns.TryGetValue(IfcId, out List<IfcId> value_16_0) ? value_16_0 : null;
      var y_16 = (null != itemAddOns) && itemAddOns.TryGetValue(item_cc_0_1.IfcId, out List<IfcId> value_16_1) ? value_16_1 : null;
      return this.Database.DeepEqualsExpressSet(x_16, thisAddOns, item_cc_0_1.Database, y_16, itemAddOns, true);
    }
  }
}
