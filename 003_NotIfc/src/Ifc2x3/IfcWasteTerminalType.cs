/*
 * Holds a waste terminal type record in an IfcDatabase: the inherited type-object fields plus an
 * optional predefined enum. Spawn creates a new record after rejecting a duplicate GlobalId.
 * TryWasteTerminalTypeFromIfcString builds one from parsed file fields, and AddCopyTo rebuilds it
 * in another database with its ids remapped. All three go through the public constructor, which
 * hashes every field except GlobalId and OwnerHistory and then registers the object. ToString
 * writes it back as a file line, SameData and SameContent compare stored fields, and DeepHash and
 * DeepEquals compare through the referenced objects and the add-ons recorded for this id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

//ENTITY IfcWasteTerminalType
//SUBTYPE OF(IfcFlowTerminalType);
//   PredefinedType : OPTIONAL IfcWasteTerminalTypeEnum;
//WHERE
//   ApplicableOccurrenceOK : SIZEOF(QUERY(Temp <* USEDIN(SELF, 'IFC2X3.IFCTYPEOBJECT.APPLICABLEOCCURRENCE') | NOT('IFC2X3.IFCWASTETERMINAL' IN TYPEOF(Temp)))) = 0;

  /// <summary>
  /// IfcWasteTerminalType
  /// </summary>
  public sealed class IfcWasteTerminalType : IfcFlowTerminalType
  {
      /// <summary>
      /// Returns the fixed class tag for this entity kind.
      /// </summary>
      public override IfcClassId ClassId()
      { return IfcClassId.IfcWasteTerminalType; }
    
    /// <summary>
    /// The one field this class adds; everything else is stored by the base type. When Data is not
    /// Value, only the Data byte enters the content hash, but SameContent compares the whole entry.
    /// </summary>
    public readonly Entry<IfcWasteTerminalTypeEnum> PredefinedType;

    /// <summary>
    /// IfcWasteTerminalType Constructor
    /// To be used internally when a IfcWasteTerminalType is created, to insure it becomes registered in the database
    /// </summary>
    public IfcWasteTerminalType
    (
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcWasteTerminalTypeEnum> predefinedType_10
    )
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // The chained constructor runs first, so PredefinedType and the content hash are already set
      // when the object is registered.
      AddToDatabase();
    }

    /// <summary>
    /// IfcWasteTerminalType Constructor
    /// To be used when reading from a file, in that case the database should not be automatlly changed, as it already give the correct file structure
    /// </summary>
    private IfcWasteTerminalType
    (
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcWasteTerminalTypeEnum> predefinedType_10,
      uint contentHash
    )
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      // The base constructor has already stored the inherited fields and the content hash passed
      // down from the public constructor.
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Create and add the value to the database
    /// </summary>
    public static IfcWasteTerminalType Spawn
    (
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcWasteTerminalTypeEnum> predefinedType_10
    )
    {
      // A GlobalId already in the database raises a plain Exception. Otherwise the new id is one
      // past the current maximum: if MaxIfcId returns 41, the object gets 42. There is no
      // content-based reuse here, unlike value-shared entities.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWasteTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // we do not search the database for an existing value, because globalId_1 is different almost surely
      return new IfcWasteTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Try create a new IfcWasteTerminalType in the database and return true, or return false and the error message
    /// And can be used if a missing value is OK by using Entry or EntryArray<EntryObject>
    /// </summary>
    public static (bool, IfcBase) TryWasteTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      // Index 0 is not read here because the GlobalId arrives already parsed as globalId_1. Any
      // field that fails to parse clears r, reports an error and falls back to a Null entry, and
      // parsing goes on, so an object is always returned. A short list reads its missing tail as
      // "$": with 5 entries, indices 5 to 9 all become "$".
      string str; bool r = true;
                str = data.Count > 1 ? data[1] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                str = data.Count > 2 ? data[2] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                str = data.Count > 3 ? data[3] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                str = data.Count > 4 ? data[4] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                // A failed set falls back to a Null entry wrapping ImportIO.EmptyIfcIdCollection
                // rather than a null collection.
                str = data.Count > 5 ? data[5] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry< ReadOnlyCollection<IfcId>> hasPropertySets_6))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
                str = data.Count > 6 ? data[6] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry< ReadOnlyCollection<IfcId>> representationMaps_7))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
                str = data.Count > 7 ? data[7] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                str = data.Count > 8 ? data[8] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                // A failed enum falls back to a Null entry holding IfcWasteTerminalTypeEnum.NULL.
                str = data.Count > 9 ? data[9] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcWasteTerminalTypeEnum> predefinedType_10))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcWasteTerminalTypeEnum> from " + str); predefinedType_10 = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Null, IfcWasteTerminalTypeEnum.NULL); }
                // This uses the public constructor, so the object is hashed and registered under
                // the file's id even when r is false.
                return (r, new IfcWasteTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    /// <summary>
    /// Writes the fields in the order that TryWasteTerminalTypeFromIfcString reads them, with
    /// GlobalId first. Name, Description, ApplicableOccurrence, Tag and ElementType go through
    /// SelectToIfcString, which is also given the Database.
    /// </summary>
    public override string ToString()
    { 
      return ImportIO.ToIfcString(IfcId) + "= IFCWASTETERMINALTYPE("
      + global::ImportIO.ToIfcString(GlobalId) + ","
      + ImportIO.ToIfcString(OwnerHistory) + ","
      + ImportIO.SelectToIfcString(Name, Database) + ","
      + ImportIO.SelectToIfcString(Description, Database) + ","
      + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
      + ImportIO.ToIfcString(HasPropertySets) + ","
      + ImportIO.ToIfcString(RepresentationMaps) + ","
      + ImportIO.SelectToIfcString(Tag, Database) + ","
      + ImportIO.SelectToIfcString(ElementType, Database) + ","
      + ImportIO.ToIfcString(PredefinedType) + ");"; }
    
    /// <summary>
    /// PredefinedType holds no ids, so the references are exactly those of the base type.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() 
    { return base.ReferencedIfcIds(); }

    /// <summary>
    /// Every id-bearing field is remapped through map. GlobalId and PredefinedType are carried over
    /// unchanged, so the copy keeps the source GlobalId. The public constructor registers the copy
    /// in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
      Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
      Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
      new IfcWasteTerminalType(other, newId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    /// <summary>
    /// Identity fields GlobalId and OwnerHistory must match first; the remaining fields are left to
    /// SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (! (item is IfcWasteTerminalType it)) return false;
      if (GlobalId != it.GlobalId) return false;
      if (OwnerHistory != it.OwnerHistory) return false;
      return SameContent(it);
    }

    /// <summary>
    /// Compares the same fields that ComputeContentHash hashes, leaving out GlobalId and
    /// OwnerHistory. HasPropertySets uses the ExpressSet helper while RepresentationMaps uses the
    /// plain one, matching AddExpressSet and Add in the hash. Keep the two methods in step so equal
    /// content always hashes equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (! (item is IfcWasteTerminalType it)) return false;
      if (Name != it.Name) return false;
      if (Description != it.Description) return false;
      if (ApplicableOccurrence != it.ApplicableOccurrence) return false;
      if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, it.HasPropertySets)) return false;
      if (!ImportExtensions.ContentEquals(RepresentationMaps, it.RepresentationMaps)) return false;
      if (Tag != it.Tag) return false;
      if (ElementType != it.ElementType) return false;
      if (PredefinedType != it.PredefinedType) return false;
      return true;
    }

    /// <summary>
    /// Hashes the same fields in the same order that SameContent compares, so two records with
    /// equal content get equal hashes whatever their ids or GlobalIds.
    /// </summary>
    private static uint ComputeContentHash
    (
    Entry<IfcId> name_3,
    Entry<IfcId> description_4,
    Entry<IfcId> applicableOccurrence_5,
    Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
    Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
    Entry<IfcId> tag_8,
    Entry<IfcId> elementType_9,
    Entry<IfcWasteTerminalTypeEnum> predefinedType_10
    )
    {
      Crc32 c = new Crc32();
      ImportIO.Add(c, name_3);
      ImportIO.Add(c, description_4);
      ImportIO.Add(c, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(c, hasPropertySets_6);
      ImportExtensions.Add(c, representationMaps_7);
      ImportIO.Add(c, tag_8);
      ImportIO.Add(c, elementType_9);
      // The enum is hashed as its Data byte, plus the Value byte only when Data is Value. Two Null
      // entries therefore hash alike whatever Value they hold.
      c.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) c.Add((byte)predefinedType_10.Value);
      return c.Inverse;
    }

    /// <summary>
    /// This type is not an add-on of any other object, so the list is always empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Reference fields are hashed through the objects they point to in Database rather than by raw
    /// id. Two equal structures stored under different ids can therefore hash alike. The enum is
    /// hashed the same way as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 c = new Crc32();
      ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(c, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, ElementType, addOns);
      c.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);

      List<IfcId> add;
      // With no addOns dictionary, or no entry for this IfcId, add is null and is passed on as
      // such.
      List<IfcId> addOn_2; add = ((addOns == null) || !addOns.TryGetValue(IfcId, out addOn_2)) ? null : addOn_2;
      // Mixes in the hash of the add-ons recorded for this object, so attached data also counts
      // toward the deep hash.
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
      return c.Inverse;
    }

    /// <summary>
    /// Follows the same field order as DeepHash. Reference fields are resolved in each side's own
    /// Database, and PredefinedType is compared directly because it holds no reference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (! (item is IfcWasteTerminalType it)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, it.Database, it.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, it.Database, it.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, it.Database, it.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, it.Database, it.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, it.Database, it.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, it.Database, it.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, it.Database, it.ElementType, itemAddOns)) return false;
      if (PredefinedType != it.PredefinedType) return false;

      List<IfcId> thisAdd;
      // Each side's add-on list is looked up in its own dictionary under its own IfcId; a missing
      // dictionary or entry yields null.
      List<IfcId> thisAddOn; thisAdd = ((thisAddOns == null) || !thisAddOns.TryGetValue(IfcId, out thisAddOn)) ? null : thisAddOn;
      List<IfcId> itemAdd;
      List<IfcId> itemAddOn; itemAdd = ((itemAddOns == null) || !itemAddOns.TryGetValue(it.IfcId, out itemAddOn)) ? null : itemAddOn;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdd, thisAddOns, it.Database, itemAdd, itemAddOns, true)) return false;
      return true;
    }
  }
}
