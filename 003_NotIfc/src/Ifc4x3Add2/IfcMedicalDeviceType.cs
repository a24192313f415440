/*
 * Holds one medical device type of an IFC STEP model stored in an IfcDatabase. It carries the flow
 * terminal type attributes, including the HasPropertySets and RepresentationMaps id collections,
 * plus a predefined device type. Spawn, the string parser and AddCopyTo all end in the public
 * constructor, which hashes the content attributes and registers the object. ToString writes it
 * back as a STEP line. SameContent, ComputeContentHash, DeepHash and DeepEquals each handle
 * HasPropertySets with the ExpressSet helpers and RepresentationMaps with the plain ones, and
 * these four must keep that pairing consistent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using static ImportIO;



namespace NotIfc.Ifc4x3Add2
{
  using static ImportDeepComparison;



  public sealed class IfcMedicalDeviceType : IfcFlowTerminalType
  {
    /// <summary>
    /// Set once in the private constructor; a parse failure leaves it as a Null entry holding
    /// IfcMedicalDeviceTypeEnum.NULL.
    /// </summary>
    public readonly Entry<IfcMedicalDeviceTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcMedicalDeviceType;

    /// <summary>
    /// The hash covers the eight attributes SameContent compares, leaving out the global id and
    /// owner history.
    /// </summary>
    public IfcMedicalDeviceType(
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
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_10)
      : this(database, id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        predefinedType_10,
        ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // Registration happens only after every field, PredefinedType included, has been assigned by
      // the private and base constructors.
      AddToDatabase();
    }

    /// <summary>
    /// The hash is passed in because it has to be ready before the base constructor runs. This
    /// constructor does not add the object to a database.
    /// </summary>
    private IfcMedicalDeviceType(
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
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_10,
      uint contentHash)
      : base(database, id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Gives the new type the id one above db.MaxIfcId(); with a maximum of 41 it becomes #42.
    /// </summary>
    public static IfcMedicalDeviceType Spawn(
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
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_10)
    {
      // The guid check runs before an id is taken or the object is built, so a duplicate guid
      // throws and nothing is registered.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcMedicalDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);

      return new IfcMedicalDeviceType(db,
        new IfcId(db.MaxIfcId() + 1),
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        predefinedType_10);
    }

    /// <summary>
    /// Reads data[1] through data[9] as OwnerHistory through PredefinedType; the global id arrives
    /// separately, so data[0] is not read. Each failing attribute logs an error, falls back to a
    /// Null entry and sets ok to false. The object is still built and registered, so only the bool
    /// tells a clean parse from a partial one.
    /// </summary>
    public static (bool, IfcBase) TryMedicalDeviceTypeFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data)
    {
      string x;
      bool ok = true;

      // An index past the end of data reads as "$". With data.Count of 8, ElementType (8) and
      // PredefinedType (9) both get "$".
      x = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> applicableOccurrence_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + x);
        // A failed collection falls back to the Null flag with ImportIO.EmptyIfcIdCollection
        // rather than a null reference. Later calls such as IfcIdCopy and ContentEquals therefore
        // always get a collection object.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      x = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + x);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      x = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> tag_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> elementType_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      x = 9 < data.Count ? data[9] : "$";
      // PredefinedType is the tenth attribute, one index later than on the occurrence entity
      // because this type also carries ElementType.
      if (!ImportIO.TryFromIfcString(x, out Entry<IfcMedicalDeviceTypeEnum> predefinedType_10))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcMedicalDeviceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMedicalDeviceTypeEnum> from " + x);
        predefinedType_10 = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Null, IfcMedicalDeviceTypeEnum.NULL);
      }
      // The object is built even when ok is false, using whatever fallbacks were set above.
      return (ok, new IfcMedicalDeviceType(database, id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        predefinedType_10));
    }

    /// <summary>
    /// The field order must match the parser's index order. The two collections print themselves,
    /// while the single-id select attributes go through SelectToIfcString with the database.
    /// </summary>
    public override string ToString() =>
      IfcId.ToIfcString() + "= IFCMEDICALDEVICETYPE(" +
      GlobalId.ToIfcString() + "," +
      OwnerHistory.ToIfcString() + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
      HasPropertySets.ToIfcString() + "," +
      RepresentationMaps.ToIfcString() + "," +
      ImportIO.SelectToIfcString(Tag, Database) + "," +
      ImportIO.SelectToIfcString(ElementType, Database) + "," +
      PredefinedType.ToIfcString() + ");";

    /// <summary>
    /// No extra ids are reported beyond the base list; the enum field has none.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Every id-bearing attribute is translated through map. For the collections, each contained id
    /// depends on map, so referenced entities should be mapped first.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var globalId_1 = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var elementType_9 = ElementType.IfcIdCopy(map);
      var predefinedType_10 = PredefinedType;

      // The mapped id fills the id slot and the original GlobalId is kept. The public constructor
      // registers the copy in other, so the returned instance is not needed.
      new IfcMedicalDeviceType(other,
        globalId_1,
        GlobalId,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        predefinedType_10);
    }

    /// <summary>
    /// SameContent plus an exact match of the global id and owner history entries.
    /// </summary>
    public override bool SameData(IIfcBase item) => item is IfcMedicalDeviceType i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory && SameContent(i);

    /// <summary>
    /// HasPropertySets is compared with ContentEqualsExpressSet, while RepresentationMaps uses
    /// ContentEquals. Changing either rule without the matching change in ComputeContentHash could
    /// give equal objects different hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item is IfcMedicalDeviceType i && Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, i.HasPropertySets) && RepresentationMaps.ContentEquals(i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType;

    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcMedicalDeviceTypeEnum> predefinedType_10)
    {
      var hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, applicableOccurrence_5);
      // The set helper here pairs with ContentEqualsExpressSet in SameContent.
      ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
      // The plain helper here pairs with ContentEquals on RepresentationMaps.
      ImportExtensions.Add(hash, representationMaps_7);
      ImportIO.Add(hash, tag_8);
      ImportIO.Add(hash, elementType_9);
      // The flag byte always goes in, and the value byte only for a Value entry. Any two Null
      // PredefinedType entries therefore add identical bytes.
      hash.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
      return hash.Inverse;
    }

    /// <summary>
    /// Returns nothing, so no other entity has this one counted among its add-ons.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// Follows the same attribute order as ComputeContentHash, but resolves references through
    /// Database and addOns.
    /// </summary>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns,
      bool callAsAddOn)
    {
      var hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
      // The set variant here has to agree with DeepEqualsExpressSet on HasPropertySets in
      // DeepEquals.
      ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
      // A missing map or a missing entry for this IfcId gives null, which means no add-ons.
      var thisAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var ta) ? ta : null;
      // Mixes in the hash of the attached add-on entities, so types that differ only in their
      // add-ons get different deep hashes.
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Compares attributes in DeepHash order and stops at the first difference. Each side uses its
    /// own database and add-on map, so the two types may come from different databases.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item is null) return false;
      if (item is not IfcMedicalDeviceType converted) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns,
              converted.Database, converted.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns,
              converted.Database, converted.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns,
              converted.Database, converted.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns,
              converted.Database, converted.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns,
              converted.Database, converted.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns,
              converted.Database, converted.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns,
              converted.Database, converted.ElementType, itemAddOns)) return false;
      // PredefinedType holds no reference and is compared as a plain entry.
      if (PredefinedType != converted.PredefinedType) return false;

      // Each add-on list is looked up under its own object's IfcId, and a missing one becomes null
      // before the set comparison.
      var thisSrlAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var ta) ? ta : null;
      var itemSrlAddOns = itemAddOns is not null && itemAddOns.TryGetValue(converted.IfcId, out var ia) ? ia : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSrlAddOns, thisAddOns,
              converted.Database, itemSrlAddOns, itemAddOns, true );
    }
  }
}
