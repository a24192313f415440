/*
 * Holds one audio-visual appliance occurrence inside an IfcDatabase and converts it between split
 * argument strings, its text form and several comparisons. Spawn, the parser and AddCopyTo all
 * create objects through the public constructor, which computes a content hash and then registers
 * the object with its database. ToString writes the attributes back in the same positions the
 * parser reads them from. Equality works in layers. SameContent and ComputeContentHash cover the
 * same attributes by stored id, and SameData adds GlobalId and OwnerHistory. DeepHash and
 * DeepEquals follow references through the database and include add-ons filed under this object's
 * id.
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
using System.Linq;
using NotIfc;
namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcAudioVisualAppliance : IfcFlowTerminal
  {
    /// <summary>
    /// Each Entry carries a DataEntry state alongside its value. The hashing code below feeds the
    /// enum value in only when the state is DataEntry.Value, so the state by itself separates an
    /// unset type from a set one.
    /// </summary>
    public readonly Entry<IfcAudioVisualApplianceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcAudioVisualAppliance;
    /// <summary>
    /// The content hash is computed from the arguments before the base constructor runs, so the
    /// base receives it ready made; GlobalId and OwnerHistory are left out of it. AddToDatabase
    /// runs only after the chained private constructor has assigned PredefinedType, so the object
    /// is complete when the database receives it.
    /// </summary>
    public IfcAudioVisualAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Assigns fields without registering anything. In this class it is reached only through the
    /// public constructor, which supplies the hash argument and adds the registration step.
    /// </summary>
    private IfcAudioVisualAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      this.PredefinedType = predefinedType_9;
    }
    public static IfcAudioVisualAppliance Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9)
    {
      // A GUID that db already maps to an id makes Spawn throw, instead of creating a second
      // object with the same GUID.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw (new Exception("IfcAudioVisualAppliance.Spawn : database already contains guid " + globalId_1.IfcGuid));
      // The new id is one above the current maximum: with a highest id of 41, the appliance gets
      // 42.
      IfcId id = new IfcId(db.MaxIfcId() + 1);
      return new IfcAudioVisualAppliance(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    public static (bool dataOk, IfcBase entry) TryAudioVisualApplianceFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      List<string> data)
    {
      // Index 0 is not read because the GlobalId arrives already parsed. data[1] to data[8] hold
      // OwnerHistory, Name, Description, ObjectType, ObjectPlacement, Representation, Tag and
      // PredefinedType. A position past the end of the list is read as "$", so a record with only
      // five arguments yields unset entries for the rest instead of an index error.
      string str1 = 1 < data.Count ? data[1] : "$";
      // Stays true only if every attribute parses. On a failure the attribute is logged as an
      // error and replaced by a Null entry, and parsing carries on, so one bad field does not stop
      // the object from being built.
      bool flag1 = true;
      Entry<IfcId> entry1;
      if (!ImportIO.TryFromIfcString(str1, out entry1))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str1);
        entry1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> entry2;
      if (!ImportIO.TryFromIfcString(str2, out entry2))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str2);
        entry2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str3 = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> entry3;
      if (!ImportIO.TryFromIfcString(str3, out entry3))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str3);
        entry3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> entry4;
      if (!ImportIO.TryFromIfcString(str4, out entry4))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str4);
        entry4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str5 = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> entry5;
      if (!ImportIO.TryFromIfcString(str5, out entry5))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str5);
        entry5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str6 = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> entry6;
      if (!ImportIO.TryFromIfcString(str6, out entry6))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str6);
        entry6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str7 = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> entry7;
      if (!ImportIO.TryFromIfcString(str7, out entry7))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str7);
        entry7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string str8 = 8 < data.Count ? data[8] : "$";
      Entry<IfcAudioVisualApplianceTypeEnum> entry8;
      // An unparsable type falls back to a Null entry holding the NULL enum member.
      if (!ImportIO.TryFromIfcString(str8, out entry8))
      {
        flag1 = false;
        Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcAudioVisualApplianceTypeEnum> from " + str8);
        entry8 = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, IfcAudioVisualApplianceTypeEnum.NULL);
      }
      // These copies pass the parsed entries unchanged, in the order the constructor expects them.
      Entry<IfcId> entry9 = entry1;
      Entry<IfcId> entry10 = entry2;
      Entry<IfcId> entry11 = entry3;
      Entry<IfcId> entry12 = entry4;
      Entry<IfcId> entry13 = entry5;
      Entry<IfcId> entry14 = entry6;
      Entry<IfcId> entry15 = entry7;
      Entry<IfcAudioVisualApplianceTypeEnum> entry16 = entry8;
      // The object is built through the public constructor, and so is hashed and registered, even
      // when dataOk is false. The returned flag is then the only sign that some attributes were
      // substituted.
      return (flag1, (IfcBase) new IfcAudioVisualAppliance(database, id, globalId_1, entry9, entry10, entry11, entry12, entry13, entry14, entry15, entry16));
    }
    /// <summary>
    /// Writes the id text, then "= IFCAUDIOVISUALAPPLIANCE(", then the attributes comma-separated
    /// in the parser's order, then ");". Name, Description, ObjectType and Tag are rendered through
    /// SelectToIfcString with the database. GlobalId, OwnerHistory, ObjectPlacement, Representation
    /// and PredefinedType are rendered directly.
    /// </summary>
    public override string ToString()
    {
      string ifcString1 = ImportIO.ToIfcString(this.IfcId);
      string ifcString2 = ifcString1 + "= IFCAUDIOVISUALAPPLIANCE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + ",";
      string ifcString3 = ImportIO.SelectToIfcString(this.Name, this.Database);
      string ifcString4 = (ifcString2 + ifcString3) + ",";
      string ifcString5 = ImportIO.SelectToIfcString(this.Description, this.Database);
      string ifcString6 = (ifcString4 + ifcString5) + ",";
      string ifcString7 = ImportIO.SelectToIfcString(this.ObjectType, this.Database);
      string ifcString8 = (ifcString6 + ifcString7) + ",";
      string ifcString9 = ImportIO.ToIfcString(this.ObjectPlacement);
      string ifcString10 = (ifcString8 + ifcString9) + ",";
      string ifcString11 = ImportIO.ToIfcString(this.Representation);
      string ifcString12 = (ifcString10 + ifcString11) + ",";
      string ifcString13 = ImportIO.SelectToIfcString(this.Tag, this.Database);
      string ifcString14 = (ifcString12 + ifcString13) + ",";
      string ifcString15 = ImportIO.ToIfcString(this.PredefinedType);
      return (ifcString14 + ifcString15) + ");";
    }
    /// <summary>
    /// PredefinedType holds an enum rather than an id, so this class adds no references beyond
    /// those the base reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    /// <summary>
    /// Remaps the object's own id and every referenced id through map, and keeps GlobalId and
    /// PredefinedType unchanged. It builds the copy with the public constructor, which registers it
    /// in other, and then discards the constructed reference.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> entry1 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
      Entry<IfcId> entry2 = ImportExtensions.IfcIdCopy(this.Name, map);
      Entry<IfcId> entry3 = ImportExtensions.IfcIdCopy(this.Description, map);
      Entry<IfcId> entry4 = ImportExtensions.IfcIdCopy(this.ObjectType, map);
      Entry<IfcId> entry5 = ImportExtensions.IfcIdCopy(this.ObjectPlacement, map);
      Entry<IfcId> entry6 = ImportExtensions.IfcIdCopy(this.Representation, map);
      Entry<IfcId> entry7 = ImportExtensions.IfcIdCopy(this.Tag, map);
      new IfcAudioVisualAppliance(other, ifcId, this.GlobalId, entry1, entry2, entry3, entry4, entry5, entry6, entry7, this.PredefinedType);
    }
    public override bool SameData(IIfcBase item)
    {
      // Adds GlobalId and OwnerHistory to the checks of SameContent, so two records can share
      // content and still differ here.
      if (item != null && item is IfcAudioVisualAppliance audioVisualAppliance && this.GlobalId == audioVisualAppliance.GlobalId && this.OwnerHistory == audioVisualAppliance.OwnerHistory)
        return this.SameContent(item);
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      // Compares the stored entries themselves, so references to two different ids fail even when
      // the referenced data match; DeepEquals handles that case. These are exactly the attributes
      // ComputeContentHash covers, which keeps equal content at an equal hash. Adding an attribute
      // to one of them means adding it to the other.
      if (item != null && item is IfcAudioVisualAppliance ifcAudioVisualAppliance && this.Name == ifcAudioVisualAppliance.Name && this.Description == ifcAudioVisualAppliance.Description && this.ObjectType == ifcAudioVisualAppliance.ObjectType && this.ObjectPlacement == ifcAudioVisualAppliance.ObjectPlacement && this.Representation == ifcAudioVisualAppliance.Representation && this.Tag == ifcAudioVisualAppliance.Tag)
        return this.PredefinedType == ifcAudioVisualAppliance.PredefinedType;
      return false;
    }
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9)
    {
      // Hashes the same attributes SameContent compares, in declaration order. For PredefinedType
      // the DataEntry state byte goes in first, and the enum byte follows only when the state is
      // Value. An unset entry therefore hashes differently from a set one, whatever value it
      // carries.
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, objectType_5);
      ImportIO.Add(crc32, objectPlacement_6);
      ImportIO.Add(crc32, representation_7);
      ImportIO.Add(crc32, tag_8);
      crc32.Add((byte) predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        crc32.Add((byte) predefinedType_9.Value);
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
      // Unlike ComputeContentHash, each reference is hashed by the content it reaches through the
      // database, with addOns passed along. Copies with different ids but matching data can
      // therefore hash alike.
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) this.Database, this.Tag, addOns);
      crc32.Add((byte) this.PredefinedType.Data);
      if (this.PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte) this.PredefinedType.Value);
      // Holds the add-ons filed under this object's id, or null when addOns is null or has no
      // entry for it. Their combined hash is folded in last.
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
      // Returns false at the first mismatch. It checks the type, then each reference attribute by
      // content across the two databases, then PredefinedType by direct comparison. The add-on
      // sets are compared only when all of these agree.
      if (item == null || !(item is IfcAudioVisualAppliance ifcAudioVisualAppliance) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Name, thisAddOns, (IfcDataStorage) ifcAudioVisualAppliance.Database, ifcAudioVisualAppliance.Name, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Description, thisAddOns, (IfcDataStorage) ifcAudioVisualAppliance.Database, ifcAudioVisualAppliance.Description, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.ObjectType, thisAddOns, (IfcDataStorage) ifcAudioVisualAppliance.Database, ifcAudioVisualAppliance.ObjectType, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.ObjectPlacement, thisAddOns, (IfcDataStorage) ifcAudioVisualAppliance.Database, ifcAudioVisualAppliance.ObjectPlacement, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Representation, thisAddOns, (IfcDataStorage) ifcAudioVisualAppliance.Database, ifcAudioVisualAppliance.Representation, itemAddOns) || !ImportDeepComparison.DeepEquals((IfcDataStorage) this.Database, this.Tag, thisAddOns, (IfcDataStorage) ifcAudioVisualAppliance.Database, ifcAudioVisualAppliance.Tag, itemAddOns) || this.PredefinedType != ifcAudioVisualAppliance.PredefinedType)
        return false;
      List<IfcId>? thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? thisFound) ? thisFound : null;
      List<IfcId>? itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(ifcAudioVisualAppliance.IfcId, out List<IfcId>? itemFound) ? itemFound : null;
      // Each side's add-on list is looked up in its own dictionary under its own id, so the two
      // objects need not share an id.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, ifcAudioVisualAppliance.Database, itemAddOnIds, itemAddOns, true);
    }
  }
}
