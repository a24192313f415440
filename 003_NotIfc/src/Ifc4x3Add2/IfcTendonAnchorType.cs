/*
 * Holds the type-level record that shares IfcTendonAnchorTypeEnum with IfcTendonAnchor; it is kept
 * in an IfcDatabase and read from or written to an IFC text line. Spawn, the import parser and
 * AddCopyTo all create instances through the public constructor, which computes a content hash and
 * calls AddToDatabase. Besides single references it carries two id collections. HasPropertySets
 * goes through the ExpressSet variants of comparison and hashing everywhere, and
 * RepresentationMaps goes through the plain ones. Each of these pairings must stay the same across
 * SameContent, ComputeContentHash, DeepHash and DeepEquals, so that objects that compare equal
 * keep equal hashes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static ImportIO;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportIO;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
namespace NotIfc.Ifc4x3Add2
{
  public sealed partial class IfcTendonAnchorType : IfcReinforcingElementType
  {
    /// <summary>
    /// This attribute is assigned only in the private constructor. As an enum entry it contains no
    /// IfcId, so copying passes it through untouched and every comparison treats it by value.
    /// </summary>
    public readonly Entry<IfcTendonAnchorTypeEnum> PredefinedType;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTendonAnchorType;
    }
    /// <summary>
    /// The hash argument is evaluated before the constructor bodies run and leaves out globalId_1
    /// and ownerHistory_2, matching SameContent. Registration with AddToDatabase happens last,
    /// after PredefinedType has been set.
    /// </summary>
    public IfcTendonAnchorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
    // This constructor is used internally when the content hash is already known,
    // WITHOUT calling AddToDatabase()
    private IfcTendonAnchorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Spawns a new instance and adds it to the database. Throws an exception
    /// if an instance with the same guid is already in the database.
    /// </summary>
    public static IfcTendonAnchorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
    {
      // A guid that is already present throws before any id is reserved or any instance built.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception("IfcTendonAnchorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The id is the database maximum plus one: with a highest id of 107, the new type gets 108.
      return new IfcTendonAnchorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// The guid at position 0 is parsed by the caller and arrives as globalId_1, so this method
    /// reads positions 1 to 9. Each failure is logged and replaced by a Null entry and marks
    /// success false, but parsing continues, so a partially filled instance is still constructed
    /// and registered.
    /// </summary>
    public static (bool success, IfcBase ifcBase) TryTendonAnchorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // Any position beyond the end of data is parsed from "$", the STEP notation for an unset
      // value. For example, a list of 7 items leaves positions 7, 8 and 9 unset.
      string dataString_x1 = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x1, out Entry<IfcId> ownerHistory_x3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x1);
        ownerHistory_x3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x2 = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x2, out Entry<IfcId> name_x4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x2);
        name_x4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x3 = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x3, out Entry<IfcId> description_x5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x3);
        description_x5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x4 = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x4, out Entry<IfcId> applicableOccurrence_x6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x4);
        applicableOccurrence_x6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x5 = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_x7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString_x5);
        // A collection that fails to parse becomes a Null entry holding
        // ImportIO.EmptyIfcIdCollection rather than a null reference, so code reading its Value
        // gets an empty collection.
        hasPropertySets_x7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      string dataString_x6 = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x6, out Entry<ReadOnlyCollection<IfcId>> representationMaps_x8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString_x6);
        representationMaps_x8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      string dataString_x7 = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x7, out Entry<IfcId> tag_x9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x7);
        tag_x9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x8 = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x8, out Entry<IfcId> elementType_x10))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x8);
        elementType_x10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x9 = data.Count > 9 ? data[9] : "$";
      // The enum fallback uses IfcTendonAnchorTypeEnum.NULL, because IfcId.Null does not fit this
      // entry type.
      if (!ImportIO.TryFromIfcString(dataString_x9, out Entry<IfcTendonAnchorTypeEnum> predefinedType_x11))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTendonAnchorTypeEnum> from " + dataString_x9);
        predefinedType_x11 = new Entry<IfcTendonAnchorTypeEnum>(DataEntry.Null, IfcTendonAnchorTypeEnum.NULL);
      }

      // Construction goes through the public constructor, so even a failed parse leaves the
      // instance in database.
      return (success, new IfcTendonAnchorType(database, id, globalId_1, ownerHistory_x3, name_x4, description_x5, applicableOccurrence_x6, hasPropertySets_x7, representationMaps_x8, tag_x9, elementType_x10, predefinedType_x11));
    }

    /// <summary>
    /// Output order matches the parser's positions 1 to 9, so a written line reads back into the
    /// same attributes. The two collections and the enum are written with ToIfcString, while the
    /// attributes written with SelectToIfcString also receive Database.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCTENDONANCHORTYPE("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + ImportIO.ToIfcString(OwnerHistory) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
        + ImportIO.ToIfcString(HasPropertySets) + ","
        + ImportIO.ToIfcString(RepresentationMaps) + ","
        + ImportIO.SelectToIfcString(Tag, Database) + ","
        + ImportIO.SelectToIfcString(ElementType, Database) + ","
        + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// The enum attribute adds no ids, so the references are exactly those the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// The own id, the single references and both collections are passed through IfcIdCopy with
    /// map. GlobalId and PredefinedType are reused as they are. The public constructor then hashes
    /// the mapped content and calls AddToDatabase on the copy built for other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var idCopy = this.IfcId.IfcIdCopy(map);
      var ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
      var name_copy = Name.IfcIdCopy(map);
      var description_copy = Description.IfcIdCopy(map);
      var applicableOccurrence_copy = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_copy = HasPropertySets.IfcIdCopy(map);
      var representationMaps_copy = RepresentationMaps.IfcIdCopy(map);
      var tag_copy = Tag.IfcIdCopy(map);
      var elementType_copy = ElementType.IfcIdCopy(map);
      var copy = new IfcTendonAnchorType(other, idCopy, GlobalId, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType);
    }

    /// <summary>
    /// The guid and owner history are compared here, and everything else is delegated to
    /// SameContent. A null or differently typed item returns false.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      var second = item as IfcTendonAnchorType;
      return second != null
        && GlobalId == second.GlobalId
        && OwnerHistory == second.OwnerHistory
        && SameContent(second);
    }

    /// <summary>
    /// Entries are compared directly, without resolving the entities they point to. HasPropertySets
    /// uses ContentEqualsExpressSet and RepresentationMaps uses ContentEquals, so the two
    /// collections are not compared the same way.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      var second = item as IfcTendonAnchorType;
      return second != null
        && Name == second.Name
        && Description == second.Description
        && ApplicableOccurrence == second.ApplicableOccurrence
        && HasPropertySets.ContentEqualsExpressSet(second.HasPropertySets)
        && RepresentationMaps.ContentEquals(second.RepresentationMaps)
        && Tag == second.Tag
        && ElementType == second.ElementType
        && PredefinedType == second.PredefinedType;
    }

    /// <summary>
    /// The hashed attributes are exactly those SameContent compares, so instances that are
    /// content-equal produce the same hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      // AddExpressSet is paired with ContentEqualsExpressSet in SameContent, while the plain Add
      // on representationMaps_7 is paired with ContentEquals. Changing one side of a pair without
      // the other can give content-equal instances different hashes.
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The enum value is added only when Data is Value, so a Null entry contributes a single byte
      // whatever its placeholder, and a set entry contributes two bytes.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_10.Value);
      return crc.Inverse;
    }

    /// <summary>
    /// No ids are returned, so this type object attaches to no other entity as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Each reference is followed through Database with AddDeepHash, and HasPropertySets uses
    /// AddDeepHashExpressSet to match DeepEquals. GlobalId and OwnerHistory stay out of the hash,
    /// as they stay out of DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);

      // The add-on list is taken from addOns under this instance's IfcId, or null if there is
      // none. It is hashed with DeepHashExpressSet and mixed in last.
      var addOn = addOns == null || !addOns.TryGetValue(IfcId, out var list_addOn) ? null : list_addOn; 
      crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// The attribute order follows DeepHash, and the method returns false at the first mismatch.
    /// Each side resolves its references in its own Database with its own add-on dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null)
        return false;
      var second = item as IfcTendonAnchorType;
      if(second == null)
        return false;
      if(!Database.DeepEquals(Name, thisAddOns, second.Database, second.Name, itemAddOns))
        return false;
      if(!Database.DeepEquals(Description, thisAddOns, second.Database, second.Description, itemAddOns))
        return false;
      if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, second.Database, second.ApplicableOccurrence, itemAddOns))
        return false;
      // HasPropertySets uses the ExpressSet comparison here too, so it agrees with
      // AddDeepHashExpressSet in DeepHash.
      if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, second.Database, second.HasPropertySets, itemAddOns))
        return false;
      if(!Database.DeepEquals(RepresentationMaps, thisAddOns, second.Database, second.RepresentationMaps, itemAddOns))
        return false;
      if(!Database.DeepEquals(Tag, thisAddOns, second.Database, second.Tag, itemAddOns))
        return false;
      if(!Database.DeepEquals(ElementType, thisAddOns, second.Database, second.ElementType, itemAddOns))
        return false;
      if(PredefinedType != second.PredefinedType)
        return false;
      // The two add-on lists are looked up separately, each under its own instance's IfcId in its
      // own dictionary, because the instances can live in different databases.
      var addOn = thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out var list_addOn) ? null : list_addOn; 
      var addOnSecond = itemAddOns == null || !itemAddOns.TryGetValue(second.IfcId, out var list_addOnSecond) ? null : list_addOnSecond; 
      if(!Database.DeepEqualsExpressSet(addOn, thisAddOns, second.Database, addOnSecond, itemAddOns, true))
        return false;
      return true;
    }
  }
}
