/*
 * Models a tendon anchor entity that is stored in an IfcDatabase and can be read from or written
 * back to an IFC text line. New objects come from Spawn, imported ones from
 * TryTendonAnchorFromIfcString, and copies from AddCopyTo, and all three go through the public
 * constructor, which computes a content hash and registers the instance with AddToDatabase. The
 * inherited attributes and the local PredefinedType feed three levels of comparison. SameData
 * checks GlobalId and OwnerHistory on top of SameContent, while DeepHash and DeepEquals follow
 * references through the database and also take the add-on lists into account.
 */
using System.Collections.Generic;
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
  public sealed partial class IfcTendonAnchor : IfcReinforcingElement
  {
    /// <summary>
    /// This enum-valued attribute is assigned once, in the private constructor. It holds no IfcId,
    /// so it is never remapped when copying and is compared by value rather than through the
    /// database.
    /// </summary>
    public readonly Entry<IfcTendonAnchorTypeEnum> PredefinedType;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTendonAnchor;
    }
    /// <summary>
    /// The content hash is computed from the arguments before either constructor body runs, and it
    /// covers every attribute except globalId_1 and ownerHistory_2, which is the same set
    /// SameContent compares. AddToDatabase runs only after the private constructor has assigned
    /// PredefinedType, so the instance is complete when it is registered.
    /// </summary>
    public IfcTendonAnchor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10)) { AddToDatabase(); }
    // This constructor is used internally when the content hash is already known,
    // WITHOUT calling AddToDatabase()
    private IfcTendonAnchor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Spawns a new instance and adds it to the database. Throws an exception
    /// if an instance with the same guid is already in the database.
    /// </summary>
    public static IfcTendonAnchor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
    {
      // The guid is checked before an id is taken, so a duplicate throws without creating or
      // registering anything.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception("IfcTendonAnchor.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum: a database whose highest id is 41 gives 42.
      // The public constructor then registers the instance.
      return new IfcTendonAnchor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10);
    }

    /// <summary>
    /// Position 0 of data is not read here, because the guid arrives already parsed as globalId_1;
    /// attributes come from positions 1 to 9, in the order ToString writes them. A parse failure
    /// does not stop the import: it logs an error, substitutes a Null entry, clears success and
    /// goes on, so the caller always gets a constructed and registered instance, possibly with Null
    /// fields.
    /// </summary>
    public static (bool success, IfcBase ifcBase) TryTendonAnchorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // A short list is read as unset trailing attributes. With data.Count of 5, positions 5 to 9
      // are each parsed from "$", the STEP notation for an unset value.
      string dataString_x1 = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x1, out Entry<IfcId> ownerHistory_x3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x1);
        // The Null fallback keeps the attribute defined, so parsing of the remaining positions and
        // the final construction can proceed.
        ownerHistory_x3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x2 = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x2, out Entry<IfcId> name_x4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x2);
        name_x4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x3 = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x3, out Entry<IfcId> description_x5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x3);
        description_x5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x4 = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x4, out Entry<IfcId> objectType_x6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x4);
        objectType_x6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x5 = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x5, out Entry<IfcId> objectPlacement_x7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x5);
        objectPlacement_x7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x6 = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x6, out Entry<IfcId> representation_x8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x6);
        representation_x8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x7 = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x7, out Entry<IfcId> tag_x9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x7);
        tag_x9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x8 = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(dataString_x8, out Entry<IfcId> steelGrade_x10))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_x8);
        steelGrade_x10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string dataString_x9 = data.Count > 9 ? data[9] : "$";
      // PredefinedType is parsed as an enum entry, so its fallback uses the enum's NULL member
      // instead of IfcId.Null.
      if (!ImportIO.TryFromIfcString(dataString_x9, out Entry<IfcTendonAnchorTypeEnum> predefinedType_x11))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTendonAnchor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTendonAnchorTypeEnum> from " + dataString_x9);
        predefinedType_x11 = new Entry<IfcTendonAnchorTypeEnum>(DataEntry.Null, IfcTendonAnchorTypeEnum.NULL);
      }

      // The public constructor is used, so the instance is added to database even when success is
      // false.
      return (success, new IfcTendonAnchor(database, id, globalId_1, ownerHistory_x3, name_x4, description_x5, objectType_x6, objectPlacement_x7, representation_x8, tag_x9, steelGrade_x10, predefinedType_x11));
    }

    /// <summary>
    /// Attributes are written in the order the parser reads positions 1 to 9. The ones written with
    /// SelectToIfcString are also given Database, while the plain references and the enum use
    /// ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCTENDONANCHOR("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + ImportIO.ToIfcString(OwnerHistory) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
        + ImportIO.ToIfcString(ObjectPlacement) + ","
        + ImportIO.ToIfcString(Representation) + ","
        + ImportIO.SelectToIfcString(Tag, Database) + ","
        + ImportIO.SelectToIfcString(SteelGrade, Database) + ","
        + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// PredefinedType holds no IfcId, so this class adds nothing to the references its base class
    /// reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// The instance's own id and every id-bearing attribute are passed through IfcIdCopy with map,
    /// while GlobalId and PredefinedType are carried over unchanged. The public constructor used
    /// here computes a fresh content hash from the mapped entries and calls AddToDatabase on the
    /// copy built for other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var idCopy = this.IfcId.IfcIdCopy(map);
      var ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
      var name_copy = Name.IfcIdCopy(map);
      var description_copy = Description.IfcIdCopy(map);
      var objectType_copy = ObjectType.IfcIdCopy(map);
      var objectPlacement_copy = ObjectPlacement.IfcIdCopy(map);
      var representation_copy = Representation.IfcIdCopy(map);
      var tag_copy = Tag.IfcIdCopy(map);
      var steelGrade_copy = SteelGrade.IfcIdCopy(map);
      var copy = new IfcTendonAnchor(other, idCopy, GlobalId, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, steelGrade_copy, PredefinedType);
    }

    /// <summary>
    /// A null or differently typed item gives false. Otherwise the guid and owner history must
    /// match first, and then every content attribute is checked through SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      var second = item as IfcTendonAnchor;
      return second != null
        && GlobalId == second.GlobalId
        && OwnerHistory == second.OwnerHistory
        && SameContent(second);
    }

    /// <summary>
    /// The entries themselves are compared with ==, without looking up the entities they refer to;
    /// DeepEquals does that lookup.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      var second = item as IfcTendonAnchor;
      return second != null
        && Name == second.Name
        && Description == second.Description
        && ObjectType == second.ObjectType
        && ObjectPlacement == second.ObjectPlacement
        && Representation == second.Representation
        && Tag == second.Tag
        && SteelGrade == second.SteelGrade
        && PredefinedType == second.PredefinedType;
    }

    /// <summary>
    /// The hash covers exactly the attributes SameContent compares, in a fixed order, so content
    /// that compares equal also hashes equal.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      crc.Add(steelGrade_9);
      // The Data flag is added first and the enum value only when Data is Value, so every unset
      // PredefinedType hashes alike whatever placeholder it holds. For example, a Null entry
      // contributes one byte and a set one contributes two.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_10.Value);
      return crc.Inverse;
    }

    /// <summary>
    /// The sequence is empty, so this instance names no entity that it attaches to as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Each reference is hashed through Database with AddDeepHash rather than by its id value.
    /// GlobalId and OwnerHistory are left out, just as DeepEquals leaves them out, and
    /// PredefinedType is hashed the same way as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, SteelGrade, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);

      // The add-on list is looked up by this instance's IfcId and is null when addOns is null or
      // has no entry. It is hashed with DeepHashExpressSet and mixed in last.
      var addOn = addOns == null || !addOns.TryGetValue(IfcId, out var list_addOn) ? null : list_addOn; 
      crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Checks run in the same attribute order as DeepHash and return false at the first difference.
    /// Each side's references are resolved in its own Database with its own add-on dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null)
        return false;
      var second = item as IfcTendonAnchor;
      if(second == null)
        return false;
      if(!Database.DeepEquals(Name, thisAddOns, second.Database, second.Name, itemAddOns))
        return false;
      if(!Database.DeepEquals(Description, thisAddOns, second.Database, second.Description, itemAddOns))
        return false;
      if(!Database.DeepEquals(ObjectType, thisAddOns, second.Database, second.ObjectType, itemAddOns))
        return false;
      if(!Database.DeepEquals(ObjectPlacement, thisAddOns, second.Database, second.ObjectPlacement, itemAddOns))
        return false;
      if(!Database.DeepEquals(Representation, thisAddOns, second.Database, second.Representation, itemAddOns))
        return false;
      if(!Database.DeepEquals(Tag, thisAddOns, second.Database, second.Tag, itemAddOns))
        return false;
      if(!Database.DeepEquals(SteelGrade, thisAddOns, second.Database, second.SteelGrade, itemAddOns))
        return false;
      // PredefinedType refers to nothing, so a direct comparison of the entries is enough.
      if(PredefinedType != second.PredefinedType)
        return false;
      // Each side looks up its add-on list with its own dictionary and its own IfcId, because the
      // two instances can sit in different databases under different ids.
      var addOn = thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out var list_addOn) ? null : list_addOn; 
      var addOnSecond = itemAddOns == null || !itemAddOns.TryGetValue(second.IfcId, out var list_addOnSecond) ? null : list_addOnSecond; 
      if(!Database.DeepEqualsExpressSet(addOn, thisAddOns, second.Database, addOnSecond, itemAddOns, true))
        return false;
      return true;
    }
  }
}
