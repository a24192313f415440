/*
 * Holds one audio-visual appliance type record inside an IfcDatabase and converts it between split
 * argument strings, its text form and several comparisons. Spawn, the parser and AddCopyTo all
 * create objects through the public constructor, which hashes the content and registers the object
 * with its database. Alongside single references it carries two id collections, HasPropertySets
 * and RepresentationMaps. Each parse, print, copy, hash and comparison handles these two with
 * their own calls. SameContent and ComputeContentHash work on stored ids, SameData adds GlobalId
 * and OwnerHistory, and DeepHash and DeepEquals follow references and add-ons through the
 * database.
 */
#nullable enable
#pragma warning disable CS0169
#pragma warning disable CS0612
#pragma warning disable CS1591
using Obtevia;
using static NotIfc.SharedExtensions;
using static ImportIO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcAudioVisualApplianceType : IfcFlowTerminalType
  {
    /// <summary>
    /// Parsed from the last argument. The enum value enters the hashes only when the entry's
    /// DataEntry state is Value.
    /// </summary>
    public readonly Entry<IfcAudioVisualApplianceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcAudioVisualApplianceType;
    /// <summary>
    /// The content hash is computed from every attribute except GlobalId and OwnerHistory, both
    /// collections included, before the base constructor runs. AddToDatabase runs only after
    /// PredefinedType has been assigned by the chained constructor, so the database receives a
    /// complete object.
    /// </summary>
    public IfcAudioVisualApplianceType(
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
      Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Assigns fields without registering. In this class it is reached only through the public
    /// constructor, which supplies the hash and then registers the object.
    /// </summary>
    private IfcAudioVisualApplianceType(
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
      Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10,
      uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      this.PredefinedType = predefinedType_10;
    }
    public static IfcAudioVisualApplianceType Spawn(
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
      Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10)
    {
      // Throws when db already maps this GUID to an id, so Spawn never creates a second object
      // with the same GUID.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw (new Exception("IfcAudioVisualApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid));
      // The new id is one above the current maximum, so with a highest id of 120 the type gets
      // 121.
      IfcId id = new IfcId(db.MaxIfcId() + 1);
      return new IfcAudioVisualApplianceType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    public static (bool dataOk, IfcBase entry) TryAudioVisualApplianceTypeFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data)
    {
      // GlobalId is passed in already parsed, so index 0 is skipped. data[1] to data[9] hold
      // OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets,
      // RepresentationMaps, Tag, ElementType and PredefinedType. Missing trailing positions are
      // read as "$" and so become unset entries rather than index errors.
      string str1 = 1 < data.Count ? data[1] : "$";
      // Cleared by any failed attribute. Each failure is logged, replaced by a Null entry and
      // skipped over, so the object is still built from the rest.
      bool flag1 = true;
      Entry<IfcId> entry1;
      if (!ImportIO.TryFromIfcString(str1, out entry1))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str1);
        entry1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> entry2;
      if (!ImportIO.TryFromIfcString(str2, out entry2))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str2);
        entry2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str3 = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> entry3;
      if (!ImportIO.TryFromIfcString(str3, out entry3))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str3);
        entry3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> entry4;
      if (!ImportIO.TryFromIfcString(str4, out entry4))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str4);
        entry4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str5 = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> entry5;
      // Collections go through the collection overload of TryFromIfcString.
      if (!ImportIO.TryFromIfcString(str5, out entry5))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str5);
        // An unparsable collection becomes a Null entry holding the shared empty id collection.
        // The entry therefore still carries a collection rather than a null reference.
        entry5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string str6 = 6 < data.Count ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> entry6;
      if (!ImportIO.TryFromIfcString(str6, out entry6))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str6);
        entry6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string str7 = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> entry7;
      if (!ImportIO.TryFromIfcString(str7, out entry7))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str7);
        entry7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str8 = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> entry8;
      if (!ImportIO.TryFromIfcString(str8, out entry8))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str8);
        entry8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str9 = 9 < data.Count ? data[9] : "$";
      Entry<IfcAudioVisualApplianceTypeEnum> entry9;
      // An unparsable type falls back to a Null entry holding the NULL enum member.
      if (!ImportIO.TryFromIfcString(str9, out entry9))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcAudioVisualApplianceTypeEnum> from " + str9);
        entry9 = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, IfcAudioVisualApplianceTypeEnum.NULL);
      }
      Entry<IfcId> entry10 = entry1;
      Entry<IfcId> entry11 = entry2;
      Entry<IfcId> entry12 = entry3;
      Entry<IfcId> entry13 = entry4;
      Entry<ReadOnlyCollection<IfcId>> entry14 = entry5;
      Entry<ReadOnlyCollection<IfcId>> entry15 = entry6;
      Entry<IfcId> entry16 = entry7;
      Entry<IfcId> entry17 = entry8;
      Entry<IfcAudioVisualApplianceTypeEnum> entry18 = entry9;
      // Built and registered through the public constructor even when dataOk is false. The
      // returned flag is the only record that substitutions happened.
      return (flag1, (IfcBase) new IfcAudioVisualApplianceType(database, id, globalId_1, entry10, entry11, entry12, entry13, entry14, entry15, entry16, entry17, entry18));
    }
    /// <summary>
    /// Writes the id text, then "= IFCAUDIOVISUALAPPLIANCETYPE(", then the attributes
    /// comma-separated in the parser's order, then ");". Name, Description, ApplicableOccurrence,
    /// Tag and ElementType go through SelectToIfcString with the database. GlobalId, OwnerHistory,
    /// the two collections and PredefinedType are rendered directly.
    /// </summary>
    public override string ToString()
    {
      string ifcString1 = ImportIO.ToIfcString(this.IfcId);
      string ifcString2 = ifcString1 + "= IFCAUDIOVISUALAPPLIANCETYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + ",";
      string ifcString3 = ImportIO.SelectToIfcString(this.Name, this.Database);
      string ifcString4 = (ifcString2 + ifcString3) + ",";
      string ifcString5 = ImportIO.SelectToIfcString(this.Description, this.Database);
      string ifcString6 = (ifcString4 + ifcString5) + ",";
      string ifcString7 = ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database);
      string ifcString8 = (ifcString6 + ifcString7) + ",";
      string ifcString9 = ImportIO.ToIfcString(this.HasPropertySets);
      string ifcString10 = (ifcString8 + ifcString9) + ",";
      string ifcString11 = ImportIO.ToIfcString(this.RepresentationMaps);
      string ifcString12 = (ifcString10 + ifcString11) + ",";
      string ifcString13 = ImportIO.SelectToIfcString(this.Tag, this.Database);
      string ifcString14 = (ifcString12 + ifcString13) + ",";
      string ifcString15 = ImportIO.SelectToIfcString(this.ElementType, this.Database);
      string ifcString16 = (ifcString14 + ifcString15) + ",";
      string ifcString17 = ImportIO.ToIfcString(this.PredefinedType);
      return (ifcString16 + ifcString17) + ");";
    }
    /// <summary>
    /// PredefinedType is an enum and holds no id, so the base's list of references is returned
    /// unchanged.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    /// <summary>
    /// Remaps the object's id and every referenced id through map, with the collection overload of
    /// IfcIdCopy used for HasPropertySets and RepresentationMaps. GlobalId and PredefinedType carry
    /// over unchanged. The public constructor registers the copy in other, and the constructed
    /// reference is dropped.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> entry1 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
      Entry<IfcId> entry2 = ImportExtensions.IfcIdCopy(this.Name, map);
      Entry<IfcId> entry3 = ImportExtensions.IfcIdCopy(this.Description, map);
      Entry<IfcId> entry4 = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
      Entry<ReadOnlyCollection<IfcId>> entry5 = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
      Entry<ReadOnlyCollection<IfcId>> entry6 = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
      Entry<IfcId> entry7 = ImportExtensions.IfcIdCopy(this.Tag, map);
      Entry<IfcId> entry8 = ImportExtensions.IfcIdCopy(this.ElementType, map);
      new IfcAudioVisualApplianceType(other, ifcId, this.GlobalId, entry1, entry2, entry3, entry4, entry5, entry6, entry7, entry8, this.PredefinedType);
    }
    public override bool SameData(IIfcBase item)
    {
      // Adds GlobalId and OwnerHistory to everything SameContent checks.
      if (item != null && item is IfcAudioVisualApplianceType audioVisualApplianceType && this.GlobalId == audioVisualApplianceType.GlobalId && this.OwnerHistory == audioVisualApplianceType.OwnerHistory)
        return this.SameContent(item);
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      // Compares stored ids rather than the data they reach. HasPropertySets uses
      // ContentEqualsExpressSet and RepresentationMaps uses ContentEquals. ComputeContentHash
      // pairs them with AddExpressSet and Add in the same way. Changing the rule for one
      // collection here without the matching hash call would let equal content produce different
      // hashes.
      if (item != null && item is IfcAudioVisualApplianceType ifcAudioVisualApplianceType && this.Name == ifcAudioVisualApplianceType.Name && this.Description == ifcAudioVisualApplianceType.Description && this.ApplicableOccurrence == ifcAudioVisualApplianceType.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, ifcAudioVisualApplianceType.HasPropertySets) && ImportExtensions.ContentEquals(this.RepresentationMaps, ifcAudioVisualApplianceType.RepresentationMaps) && this.Tag == ifcAudioVisualApplianceType.Tag && this.ElementType == ifcAudioVisualApplianceType.ElementType)
        return this.PredefinedType == ifcAudioVisualApplianceType.PredefinedType;
      return false;
    }
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10)
    {
      // Covers the same attributes as SameContent, in declaration order. For PredefinedType the
      // state byte is added first and the enum byte follows only for a Value entry. A Null entry
      // and a set entry thus never contribute the same bytes.
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
      ImportExtensions.Add(crc32, representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      crc32.Add((byte) predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        crc32.Add((byte) predefinedType_10.Value);
      return crc32.Inverse;
    }
    /// <summary>
    /// This entity attaches as an add-on to no other object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>>? addOns,
      bool callAsAddOn)
    {
      // Each reference is hashed by the content reached through the database instead of by its id,
      // so records copied under new ids can still hash alike.
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.ApplicableOccurrence, addOns);
      // HasPropertySets uses the ExpressSet variant here as well, matching DeepEqualsExpressSet in
      // DeepEquals. Objects that DeepEquals accepts are therefore hashed by the same rule.
      ImportDeepComparison.AddDeepHashExpressSet(crc32, this.Database, this.HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.ElementType, addOns);
      crc32.Add((byte) this.PredefinedType.Data);
      if (this.PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte) this.PredefinedType.Value);
      // Holds the add-ons filed under this object's id, or null when addOns is null or holds none
      // for it. Their combined hash is added last.
      List<IfcId>? addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? foundAddOns) ? foundAddOns : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnIds, addOns, true));
      return crc32.Inverse;
    }
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>>? thisAddOns,
      IIfcBase? item,
      Dictionary<IfcId, List<IfcId>>? itemAddOns,
      bool callAsAddOn)
    {
      // Stops at the first mismatch. It checks the type, then each reference by content across
      // both databases, with HasPropertySets compared through the ExpressSet variant, then
      // PredefinedType directly. The add-on sets are compared only after all of these pass.
      if (item == null || !(item is IfcAudioVisualApplianceType ifcAudioVisualApplianceType) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Name, thisAddOns, (IfcDataStorage) ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.Name, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Description, thisAddOns, (IfcDataStorage) ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.Description, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.ApplicableOccurrence, thisAddOns, (IfcDataStorage) ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.ApplicableOccurrence, itemAddOns) || !ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.HasPropertySets, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.RepresentationMaps, thisAddOns, (IfcDataStorage) ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.RepresentationMaps, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Tag, thisAddOns, (IfcDataStorage) ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.Tag, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.ElementType, thisAddOns, (IfcDataStorage) ifcAudioVisualApplianceType.Database, ifcAudioVisualApplianceType.ElementType, itemAddOns) || this.PredefinedType != ifcAudioVisualApplianceType.PredefinedType)
        return false;
      List<IfcId>? thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
      List<IfcId>? itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(ifcAudioVisualApplianceType.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
      // Each side's add-ons are looked up in its own dictionary under its own id, so the two
      // objects may carry different ids and still compare equal.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, ifcAudioVisualApplianceType.Database, itemAddOnIds, itemAddOns, true);
    }
  }
}
