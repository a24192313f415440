/*
 * Represents a column entity in an IfcDatabase and carries it through import, export, copying and
 * comparison. A column is made in one of three ways: Spawn allocates the next free id,
 * TryColumnFromIfcString builds it from a record's parsed fields, and AddCopyTo builds one in
 * another database. Each of these goes through the public constructor, which hashes six attribute
 * entries and then registers the column. ToString writes the record back in IFCCOLUMN form.
 * SameData and SameContent compare stored ids within one database, while DeepHash and DeepEquals
 * follow references through the database, add-ons included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcColumn : IfcBuildingElement
  {
    public override IfcClassId ClassId() => IfcClassId.IfcColumn;

    /// <summary>
    /// Public constructor registers the column at once. The global id and owner history are left out
    /// of the content hash, so two columns that differ only in those still hash alike.
    /// </summary>
    public IfcColumn(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Only the public constructor calls this, passing the hash it has just computed. This
    /// constructor does not register the column, so AddToDatabase runs once, after the base has
    /// received every field.
    /// </summary>
    private IfcColumn(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    /// <summary>
    /// A column is never reused. Its global id must be unique in the database, and a duplicate throws
    /// instead of returning the existing column.
    /// </summary>
    public static IfcColumn Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      // The check runs before an id is allocated, so a duplicate guid throws with the database
      // left as it was.
      if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcColumn.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the largest in use: with a maximum of 41 the column gets id 42.
      // The public constructor registers it.
      return new IfcColumn(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// Field 0 is not read here because the global id arrives already parsed as globalId_1. Fields
    /// 1 to 7 map in order to owner history, name, description, object type, placement,
    /// representation and tag.
    /// </summary>
    public static (bool, IfcBase) TryColumnFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool noErrors = true;
      // A missing field defaults to "$", so a short list yields unset entries. Each field that
      // fails to parse is logged, replaced by a null entry, and clears the success flag, but the
      // column is still built and registered.
      var str_1 = data.Count > 1 ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(str_1, out Entry<IfcId> ownerHistory_2))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_1}");
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_2 = data.Count > 2 ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(str_2, out Entry<IfcId> name_3))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_2}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_3 = data.Count > 3 ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(str_3, out Entry<IfcId> description_4))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_3}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_4 = data.Count > 4 ? data[4] : "$";
      if(!ImportIO.TryFromIfcString(str_4, out Entry<IfcId> objectType_5))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_4}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_5 = data.Count > 5 ? data[5] : "$";
      if(!ImportIO.TryFromIfcString(str_5, out Entry<IfcId> objectPlacement_6))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_5}");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_6 = data.Count > 6 ? data[6] : "$";
      if(!ImportIO.TryFromIfcString(str_6, out Entry<IfcId> representation_7))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_6}");
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_7 = data.Count > 7 ? data[7] : "$";
      if(!ImportIO.TryFromIfcString(str_7, out Entry<IfcId> tag_8))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcColumn {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_7}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The flag tells the caller whether every field parsed. The column in the tuple is already
      // registered either way.
      return (noErrors, new IfcColumn(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }

    /// <summary>
    /// Attributes are written in the order the parser reads them, starting with the global id.
    /// Name, description, object type and tag are given the database to render their entries, while
    /// owner history, placement and representation are written from the entry alone.
    /// </summary>
    public override string ToString() =>
        $@"{IfcId.ToIfcString()}= IFCCOLUMN({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)});"
      ;

    /// <summary>
    /// The column adds no references of its own, so the base class list is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Every id this column holds, its own included, is translated through map before the copy is
    /// built in other. The global id is kept unchanged. The copy's content hash is recomputed from
    /// the translated ids, so it can differ from this column's hash.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var IfcId_0 = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      new IfcColumn(other, IfcId_0, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// This is stricter than SameContent because it also requires the same global id and owner
    /// history, so SameData implies SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(item == null) return false;
      if(!(item is IfcColumn worthy)) return false;
      if(GlobalId != worthy.GlobalId) return false;
      if(OwnerHistory != worthy.OwnerHistory) return false;
      return SameContent(worthy);
    }

    /// <summary>
    /// Compares only the six fields that make up the content hash. Columns that are equal here hash
    /// alike even when their global ids differ.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(item == null) return false;
      if(!(item is IfcColumn worthy)) return false;
      if(Name != worthy.Name) return false;
      if(Description != worthy.Description) return false;
      if(ObjectType != worthy.ObjectType) return false;
      if(ObjectPlacement != worthy.ObjectPlacement) return false;
      if(Representation != worthy.Representation) return false;
      if(Tag != worthy.Tag) return false;
      return true;
    }

    /// <summary>
    /// Hashes exactly the six fields SameContent compares, so equal content gives equal hashes;
    /// adding a field to one needs the same change in the other. The adds run in a fixed order, and
    /// reordering them changes the resulting hash values.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      return crc.Inverse;
    }

    /// <summary>
    /// Returns an empty sequence. The column's own add-ons are instead found under its id in the
    /// addOns map used by DeepHash and DeepEquals.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Follows references into the database instead of comparing ids. Structurally identical columns
    /// in different databases, or with different ids, therefore get the same deep hash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();

      // Global id and owner history are not hashed, which matches the content hash and DeepEquals.
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, Tag, addOns);

      // Add-ons are looked up under this column's own id. When there is no map, or no entry for
      // the id, null is passed on, and the returned hash is still mixed in.
      var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
      crc.Add(Database.DeepHashExpressSet(addOnIds, addOns, true));

      return crc.Inverse;
    }

    /// <summary>
    /// Fields are compared in the same order DeepHash adds them, and the first mismatch returns
    /// false. Each side resolves its references in its own database, so the two columns may live in
    /// different databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null) return false;
      if(!(item is IfcColumn worthyItem)) return false;

      if(!Database.DeepEquals(Name, thisAddOns, worthyItem.Database, worthyItem.Name, itemAddOns)) return false;
      if(!Database.DeepEquals(Description, thisAddOns, worthyItem.Database, worthyItem.Description, itemAddOns)) return false;
      if(!Database.DeepEquals(ObjectType, thisAddOns, worthyItem.Database, worthyItem.ObjectType, itemAddOns)) return false;
      if(!Database.DeepEquals(ObjectPlacement, thisAddOns, worthyItem.Database, worthyItem.ObjectPlacement, itemAddOns)) return false;
      if(!Database.DeepEquals(Representation, thisAddOns, worthyItem.Database, worthyItem.Representation, itemAddOns)) return false;
      if(!Database.DeepEquals(Tag, thisAddOns, worthyItem.Database, worthyItem.Tag, itemAddOns)) return false;

      // Each side's add-ons are looked up under that side's own id, because the two ids may differ
      // across databases.
      var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIds) ? thisIds : null;
      var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(worthyItem.IfcId, out var itemIds) ? itemIds : null;

      return Database.DeepEqualsExpressSet(thisAddOnIds, thisAddOns, worthyItem.Database, itemAddOnIds, itemAddOns, true);
    }
  }
}
