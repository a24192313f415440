/*
 * Models a styled item that links one representation item to a set of presentation styles and an
 * optional name, each held as an id reference in a database. Objects come from parsed file
 * attributes, from Spawn (which reuses an equal existing object), or as copies into another
 * database. Each of these paths goes through the public constructor, which registers the object,
 * or registers it explicitly. A CRC32 content hash over the three attributes is fixed at
 * construction, and SameContent compares the same attributes. DeepHash and DeepEquals follow
 * references and add-on lists, and leave out Item when the object is treated as an add-on of that
 * Item.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  // EXPRESS Specification:
  /*
  ENTITY IfcStyledItem
    SUBTYPE OF (IfcRepresentationItem);
      Item : OPTIONAL IfcRepresentationItem;
      Styles : SET OF IfcPresentationStyle;
      Name : OPTIONAL IfcLabel;
  END_ENTITY; 
  */

  public class IfcStyledItem : IfcRepresentationItem
  {
    /// <summary>
    /// Each attribute is an Entry pairing a DataEntry state with a value. Only entries whose Data
    /// is DataEntry.Value are treated as references by ReferencedIfcIds and AddOnTo.
    /// </summary>
    public readonly Entry<IfcId> Item;
    public readonly Entry<ReadOnlyCollection<IfcId>> Styles;
    public readonly Entry<IfcId> Name;
    public override IfcClassId ClassId() => IfcClassId.IfcStyledItem;
    #region Construction
    /// <summary>
    /// Create an IfcStyledItem and add it to database db.
    /// </summary>
    public IfcStyledItem(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3) : this(database, id, item_1, styles_2, name_3, ComputeContentHash(item_1, styles_2, name_3))
    {
      // Registration happens only in this public constructor. The hash-taking constructor below
      // leaves the object unregistered, so Spawn can build a throwaway probe.
      AddToDatabase();
    }

    protected IfcStyledItem(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, contentHash)
    {
      Item = item_1;
      Styles = styles_2;
      Name = name_3;
    }

    /// <summary>
    /// Create an IfcStyledItem and add it to database db. Check if any existing IfcStyledItem is equal and use that one instead.
    /// </summary>
    public static new IfcStyledItem Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
    {
      var nContentHash = ComputeContentHash(item_1, styles_2, name_3);

      // The probe uses the hash-taking constructor with a null database and IfcId.Null, so it is
      // never registered. A null result means no equal object was found.
      var matches = db.ExistingIfcId(new IfcStyledItem(null, IfcId.Null, item_1, styles_2, name_3, nContentHash));
      // With several matches the smallest id wins, e.g. ids 12 and 7 give object 7. Repeated Spawn
      // calls with the same attributes therefore keep returning the same object.
      if(matches != null) return (IfcStyledItem)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));

      // The new object takes the next id after the current maximum, e.g. 41 when the largest is
      // 40. It is registered explicitly because this constructor does not do it.
      var decl = new IfcStyledItem(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, nContentHash);
      decl.AddToDatabase();
      return decl;
    }

    /// <summary>
    /// Attributes are read by position, and a missing position is read as "$". A failed parse logs
    /// an error, falls back to a Null entry (an empty collection for Styles) and clears the success
    /// flag. The object is still created and registered, so the caller gets both the flag and an
    /// object.
    /// </summary>
    public static (bool tryConversion, IfcBase result) TryStyledItemFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var bSucceeded = true;
      string str;

      // attrib 1 : Item
      str = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> aItem_1))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledItem " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<IfcId> from " + str);
        aItem_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // attrib 2 : Styles
      str = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> aStyles_2))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledItem " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        aStyles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // attrib 3 : Name
      str = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> aName_3))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledItem " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<IfcId> from " + str);
        aName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var obj = new IfcStyledItem(database, id, aItem_1, aStyles_2, aName_3);
      return (bSucceeded, obj);
    }
    #endregion

    #region Output
    /// <summary>
    /// Writes the entity as one line of the form id= IFCSTYLEDITEM(item,styles,name);. Name goes
    /// through SelectToIfcString, which is given the database, while Item and Styles use the plain
    /// writer.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + @"= IFCSTYLEDITEM("
        + ImportIO.ToIfcString(Item) + ","
        + ImportIO.ToIfcString(Styles) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ");";
    #endregion

    #region Copying
    /// <summary>
    /// Yields ids only when they are present as values and non-null, in the order Item, Styles,
    /// Name. Non-value entries and null ids inside Styles are skipped.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if(DataEntry.Value == Item.Data)
      {
        IfcId refId = Item.Value;
        if(!refId.IsNull)
          yield return Item.Value;
      }
      if(DataEntry.Value == Styles.Data && null != Styles.Value)
        foreach(var id in Styles.Value.Where(id => !id.IsNull))
          yield return id;
      if(DataEntry.Value == Name.Data)
      {
        IfcId refId = Name.Value;
        if(!refId.IsNull)
          yield return Name.Value;
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The object's own id and every referenced id are translated through map. The public
      // constructor then registers the copy in other, so the result needs no further handling.
      IfcId copyId = SharedExtensions.IfcIdCopy(IfcId, map);

      Entry<IfcId> copyItem = ImportExtensions.IfcIdCopy(Item, map);
      Entry<ReadOnlyCollection<IfcId>> copyStyles = ImportExtensions.IfcIdCopy(Styles, map);
      Entry<IfcId> copyName = ImportExtensions.IfcIdCopy(Name, map);

      var copy = new IfcStyledItem(other, copyId, copyItem, copyStyles, copyName);
    }
    #endregion

    #region Comparison
    /// <summary>
    /// For this type, data equality and content equality are the same check.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if(null == item)
          return false;
      if(!(item is IfcStyledItem typedItem))
        return false;
      // The is test also accepts subclasses, so this ClassId check rejects a subclass instance
      // that reports a different class id.
      if(IfcClassId.IfcStyledItem != typedItem.ClassId())
        return false;
      if(Item != typedItem.Item)
        return false;
      // Styles is compared with the set helper rather than by entry equality. Item and Name use
      // the Entry != operator.
      if(!Styles.ContentEqualsExpressSet(typedItem.Styles))
        return false;
      if(Name != typedItem.Name)
        return false;
      return true;
    }

    /// <summary>
    /// Attributes are fed to the CRC in the order Item, Styles, Name, with Styles going through the
    /// set helper. Spawn and the public constructor both call this method, so equal attributes give
    /// equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, item_1);
      ImportExtensions.AddExpressSet(crc, styles_2);
      ImportIO.Add(crc, name_3);
      return crc.Inverse;
    }

    /// <summary>
    /// Return the IfcIds that will need to be added with this IfcBase instance.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // The styled item reports its Item as the object it is added on to, but only when Item is a
      // present, non-null value. Otherwise it reports nothing.
      if(DataEntry.Value == Item.Data)
      {

        IfcId id = Item.Value;
        if(!id.IsNull)
          return new IfcId[] { Item.Value };
      }
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      // Item is the id that AddOnTo reports. When this object is hashed as an add-on of that Item,
      // the Item itself is left out of the hash.
      if(!callAsAddOn)
        ImportDeepComparison.AddDeepHash(crc, Database, Item, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Styles, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      // The add-ons recorded under this object's own id are folded in as a set. With no addOns
      // dictionary, or no entry for this id, null is passed on.
      List<IfcId> addOnsList = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> addOnsL)) ? addOnsL : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(null == item)
        return false;
      if(!(item is IfcStyledItem typedItem))
        return false;
      if(IfcClassId.IfcStyledItem != typedItem.ClassId())
        return false;
      // Mirrors DeepHash: the same attributes in the same order and the same skip of Item for
      // add-on calls. The add-on lists of both objects are then compared as sets. Change the two
      // methods together.
      if(!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, Item, thisAddOns, typedItem.Database, typedItem.Item, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, typedItem.Database, typedItem.Styles, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
        return false;
      List<IfcId> thisAddOnsList = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsL)) ? thisAddOnsL : null;
      List<IfcId> itemAddOnsList = (null != itemAddOns && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemAddOnsL)) ? itemAddOnsL : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, typedItem.Database, itemAddOnsList, itemAddOns, true);
    }
    #endregion
  }
}
