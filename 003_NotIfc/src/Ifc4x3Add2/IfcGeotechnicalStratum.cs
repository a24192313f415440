/*
 * Represents one geotechnical stratum entity held in an IfcDatabase, adding a PredefinedType enum
 * entry to the attributes it inherits. The public constructor computes a CRC32 content hash first,
 * passes it through the private constructor to the base, and then registers the object with
 * AddToDatabase. Spawn and the text parser both go through that public constructor, so every
 * entity they build is stored in its database. ToString writes the attributes in the same order
 * the parser reads them. Shallow comparisons (SameData, SameContent) compare ids directly, while
 * DeepHash and DeepEquals follow references through the database and include add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
#pragma warning disable CS1591
namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcGeotechnicalStratum : IfcGeotechnicalElement
  {
    #region Schema
    #region Attributes
    /// <summary>
    /// Set only in the private constructor. In hashing it counts as its DataEntry kind byte, plus
    /// its value byte only when the kind is Value.
    /// </summary>
    public readonly Entry<IfcGeotechnicalStratumTypeEnum> PredefinedType;
    #endregion Attributes
    #region IIfcGeotechnicalStratum
    #endregion IIfcGeotechnicalStratum
    #endregion Schema
    #region Constructor
    public override IfcClassId ClassId() { return IfcClassId.IfcGeotechnicalStratum; }
    /// <summary>
    /// The chained call computes the hash before any field is assigned, and AddToDatabase runs only
    /// after the private constructor has set PredefinedType. GlobalId and OwnerHistory are left out
    /// of the hash, just as SameContent leaves them out, so two strata that differ only in those
    /// attributes get the same hash.
    /// </summary>
    public IfcGeotechnicalStratum(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeotechnicalStratumTypeEnum> predefinedType_9)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object. Within this file it is reached only through the public
    /// constructor, which does the registering.
    /// </summary>
    private IfcGeotechnicalStratum(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeotechnicalStratumTypeEnum> predefinedType_9, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }
    #endregion Constructor
    #region Value Semantic
    /// <summary>
    /// Identity is the GUID, not the content: a GUID already mapped in db throws, and identical
    /// content under a new GUID still gives a new entity. The id is one past the current maximum,
    /// so a database whose highest id is 41 gives the new stratum 42.
    /// </summary>
    public static IfcGeotechnicalStratum Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeotechnicalStratumTypeEnum> predefinedType_9)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new Exception("IfcGeotechnicalStratum.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }

      return new IfcGeotechnicalStratum(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// Reads data from index 1; index 0 is not read here because the GUID arrives separately as
    /// globalId_1. A field that fails to parse is logged, clears success, and is replaced by a null
    /// entry, and parsing goes on. The caller therefore always gets an entity together with a flag
    /// saying whether every field parsed.
    /// </summary>
    public static (bool, IfcBase) TryGeotechnicalStratumFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // An absent trailing field reads as "$", the unset token, so a list of 5 items makes fields
      // 5 to 8 all read "$".
      string i_1Txt = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(i_1Txt, out Entry<IfcId> i_1)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1Txt);
        i_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_2Txt = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(i_2Txt, out Entry<IfcId> i_2)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_2Txt);
        i_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_3Txt = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(i_3Txt, out Entry<IfcId> i_3)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_3Txt);
        i_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_4Txt = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(i_4Txt, out Entry<IfcId> i_4)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_4Txt);
        i_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_5Txt = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(i_5Txt, out Entry<IfcId> i_5)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_5Txt);
        i_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_6Txt = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(i_6Txt, out Entry<IfcId> i_6)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_6Txt);
        i_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_7Txt = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(i_7Txt, out Entry<IfcId> i_7)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_7Txt);
        i_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The last field is the enum. A failed parse falls back to a null entry holding the NULL
      // member.
      string i_8Txt = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(i_8Txt, out Entry<IfcGeotechnicalStratumTypeEnum> i_8)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGeotechnicalStratum " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum> from " + i_8Txt);
        i_8 = new Entry<IfcGeotechnicalStratumTypeEnum>(DataEntry.Null, IfcGeotechnicalStratumTypeEnum.NULL);
      }

      // Goes through the public constructor, so the entity is added to the database even when
      // success is false.
      return (success, new IfcGeotechnicalStratum(database, id, globalId_1, i_1, i_2, i_3, i_4, i_5, i_6, i_7, i_8));
    }
    #endregion Value Semantic
    #region To String
    public override string ToString()
    {
      // Name, Description, ObjectType and Tag are written with SelectToIfcString and the database,
      // the other attributes with plain ToIfcString. The order must match the parser's index order
      // for a written entity to read back.
      return this.IfcId.ToIfcString() + "= IFCGEOTECHNICALSTRATUM(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
    }
    #endregion To String
    #region Inverse and other set support
    /// <summary>
    /// PredefinedType is an enum and holds no reference, so the list of referenced ids is just the
    /// base list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }
      yield break;
    }
    #endregion Inverse and other set support
    #region Copy To
    /// <summary>
    /// Each id-valued attribute, and the entity's own id, is translated through map. GlobalId and
    /// PredefinedType go across unchanged. The public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_IfcId = this.IfcId.IfcIdCopy(map);
      var copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
      var copy_Name = Name.IfcIdCopy(map);
      var copy_Description = Description.IfcIdCopy(map);
      var copy_ObjectType = ObjectType.IfcIdCopy(map);
      var copy_ObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      var copy_Representation = Representation.IfcIdCopy(map);
      var copy_Tag = Tag.IfcIdCopy(map);
      new IfcGeotechnicalStratum(other, copy_IfcId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ObjectType, copy_ObjectPlacement, copy_Representation, copy_Tag, PredefinedType);
    }
    #endregion Copy To
    #region Entity Equals
    /// <summary>
    /// Stricter than SameContent: GlobalId and OwnerHistory must also match.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null && item is IfcGeotechnicalStratum other)
      {
        if (GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory)
        {
          return false;
        }

        return SameContent(other);
      }
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcGeotechnicalStratum other)
      {
        // The entries are compared as stored ids and are not resolved, so equal content behind
        // different ids counts as different here, unlike in DeepEquals.
        if (Name != other.Name || Description != other.Description || ObjectType != other.ObjectType || ObjectPlacement != other.ObjectPlacement || Representation != other.Representation || Tag != other.Tag || PredefinedType != other.PredefinedType)
        {
          return false;
        }

        return true;
      }
      return false;
    }
    #endregion Entity Equals
    #region Hash
    /// <summary>
    /// Covers the same attributes as SameContent, in constructor order, and changing the order
    /// changes the hash. Because the enum value byte is added only for Value entries, a null entry
    /// contributes one byte whatever its stored Value.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeotechnicalStratumTypeEnum> predefinedType_9)
    {
      Crc32 hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(objectType_5);
      hash.Add(objectPlacement_6);
      hash.Add(representation_7);
      hash.Add(tag_8);
      hash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        hash.Add((byte)predefinedType_9.Value);
      return hash.Inverse;
    }
    #endregion Hash
    #region Add on support
    /// <summary>
    /// Returns no ids, so this entity is an add-on to no other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    #endregion Add on support
    #region DeepCompare
    /// <summary>
    /// AddDeepHash resolves each reference through the database, so strata in different databases
    /// with different ids but equivalent referenced content can hash alike. GlobalId and
    /// OwnerHistory are excluded.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 loc_hash = new Crc32();
      loc_hash.AddDeepHash(Database, Name, addOns);
      loc_hash.AddDeepHash(Database, Description, addOns);
      loc_hash.AddDeepHash(Database, ObjectType, addOns);
      loc_hash.AddDeepHash(Database, ObjectPlacement, addOns);
      loc_hash.AddDeepHash(Database, Representation, addOns);
      loc_hash.AddDeepHash(Database, Tag, addOns);
      loc_hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        loc_hash.Add((byte)PredefinedType.Value);
      // Finds this entity's add-on list by its own id; it is null when the dictionary is null or
      // has no entry for it.
      var hasAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var o_addOns)) ? o_addOns : null;
      loc_hash.Add(Database.DeepHashExpressSet(hasAddOns, addOns, true));
      return loc_hash.Inverse;
    }

    /// <summary>
    /// Checks the attributes in the same order as DeepHash and stops at the first mismatch. Each
    /// side then looks up its add-ons by its own id in its own dictionary before the add-on sets
    /// are compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcGeotechnicalStratum ent))
      {
        return false;
      }
      if (!Database.DeepEquals(Name, thisAddOns, ent.Database, ent.Name, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Description, thisAddOns, ent.Database, ent.Description, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(ObjectType, thisAddOns, ent.Database, ent.ObjectType, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, ent.Database, ent.ObjectPlacement, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Representation, thisAddOns, ent.Database, ent.Representation, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Tag, thisAddOns, ent.Database, ent.Tag, itemAddOns))
      {
        return false;
      }
      if (PredefinedType != ent.PredefinedType)
      {
        return false;
      }
      var hasThisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var o_thisAddOns)) ? o_thisAddOns : null;
      var hasItemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out var o_itemAddOns)) ? o_itemAddOns : null;
      return Database.DeepEqualsExpressSet(hasThisAddOns, thisAddOns, ent.Database, hasItemAddOns, itemAddOns, true);
    }
    #endregion DeepCompare
  }
}
