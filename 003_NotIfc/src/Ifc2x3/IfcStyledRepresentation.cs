/*
 * Models a styled representation: a context reference, an identifier, a type and a set of item
 * ids, all held by the inherited representation base and read here through its properties. It adds
 * no attributes of its own, so construction, Spawn, file parsing, output, copying, content hashing
 * and comparison all work on those four attributes. The public constructor registers the object in
 * its database, while Spawn first probes for an equal object and reuses the one with the smallest
 * id. It is never an add-on, and its sealed DeepHash and DeepEquals include all four attributes
 * whatever callAsAddOn says.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  // EXPRESS Specification:
  /*
  ENTITY IfcStyledRepresentation
    SUBTYPE OF (IfcStyleModel);
  END_ENTITY; 
  */

  public sealed class IfcStyledRepresentation : IfcStyleModel
  {
    public override IfcClassId ClassId() => IfcClassId.IfcStyledRepresentation;
    #region Construction
    /// <summary>
    /// Create an IfcStyledRepresentation and add it to database db.
    /// </summary>
    public IfcStyledRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4) : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4))
    {
      // Only this constructor registers the object. The private one leaves registration out, so
      // Spawn can build an unregistered probe and register a new object itself.
      AddToDatabase();
    }

    /// <summary>
    /// Passes everything, including the precomputed hash, straight to the base; this class stores
    /// nothing itself.
    /// </summary>
    private IfcStyledRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash)
    {
    }

    /// <summary>
    /// Create an IfcStyledRepresentation and add it to database db. Check if any existing IfcStyledRepresentation is equal and use that one instead.
    /// </summary>
    public static new IfcStyledRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
    {
      var nContentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);

      // The probe has a null database and IfcId.Null and is not registered. A null result means
      // there is no equal object.
      var matches = db.ExistingIfcId(new IfcStyledRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, nContentHash));
      // Among several matches the smallest id wins, e.g. ids 15 and 9 return object 9, so equal
      // attributes keep resolving to one object.
      if(matches != null) return (IfcStyledRepresentation)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));

      // The new id is one past the current maximum, e.g. 101 when the largest is 100.
      // AddToDatabase is then called explicitly because the private constructor does not call it.
      var decl = new IfcStyledRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, nContentHash);
      decl.AddToDatabase();
      return decl;
    }

    /// <summary>
    /// Reads the four attributes by position, using "$" for any position the data does not supply.
    /// Each parse failure logs an error naming the object id and the raw text, substitutes a Null
    /// entry (an empty collection for Items) and marks the result as failed. The object is still
    /// built through the public constructor, so it is registered either way.
    /// </summary>
    public static (bool tryConversion, IfcBase result) TryStyledRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var bSucceeded = true;
      string str;

      // attrib 1 : ContextOfItems
      str = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> aContextOfItems_1))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledRepresentation " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<IfcId> from " + str);
        aContextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // attrib 2 : RepresentationIdentifier
      str = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> aRepresentationIdentifier_2))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledRepresentation " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<IfcId> from " + str);
        aRepresentationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // attrib 3 : RepresentationType
      str = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> aRepresentationType_3))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledRepresentation " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<IfcId> from " + str);
        aRepresentationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // attrib 4 : Items
      str = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> aItems_4))
      {
        bSucceeded = false;
        Messages.Handle(Messages.Type.Error, @"IfcStyledRepresentation " + ImportIO.ToIfcString(id) + @" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        aItems_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      var obj = new IfcStyledRepresentation(database, id, aContextOfItems_1, aRepresentationIdentifier_2, aRepresentationType_3, aItems_4);
      return (bSucceeded, obj);
    }
    #endregion

    #region Output
    /// <summary>
    /// Output follows the attribute order. RepresentationIdentifier and RepresentationType go
    /// through SelectToIfcString with the database, while ContextOfItems and Items use the plain
    /// writer.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + @"= IFCSTYLEDREPRESENTATION("
        + ImportIO.ToIfcString(ContextOfItems) + ","
        + ImportIO.SelectToIfcString(RepresentationIdentifier, Database) + ","
        + ImportIO.SelectToIfcString(RepresentationType, Database) + ","
        + ImportIO.ToIfcString(Items) + ");";
    #endregion

    #region Copying
    /// <summary>
    /// There are no attributes of its own, so the referenced ids are exactly those the base
    /// reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The own id and all four references are translated through map before the copy is built.
      // The public constructor then registers the copy in other.
      IfcId copyId = SharedExtensions.IfcIdCopy(IfcId, map);

      Entry<IfcId> copyContextOfItems = ImportExtensions.IfcIdCopy(ContextOfItems, map);
      Entry<IfcId> copyRepresentationIdentifier = ImportExtensions.IfcIdCopy(RepresentationIdentifier, map);
      Entry<IfcId> copyRepresentationType = ImportExtensions.IfcIdCopy(RepresentationType, map);
      Entry<ReadOnlyCollection<IfcId>> copyItems = ImportExtensions.IfcIdCopy(Items, map);

      var copy = new IfcStyledRepresentation(other, copyId, copyContextOfItems, copyRepresentationIdentifier, copyRepresentationType, copyItems);
    }
    #endregion

    #region Comparison
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// No ClassId check follows the type test because the class is sealed, so a match is always
    /// exactly this type.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(null == item)
          return false;
      if(!(item is IfcStyledRepresentation typedItem))
        return false;
      if(ContextOfItems != typedItem.ContextOfItems)
        return false;
      if(RepresentationIdentifier != typedItem.RepresentationIdentifier)
        return false;
      if(RepresentationType != typedItem.RepresentationType)
        return false;
      // Items is compared with the set helper. The three single references use the Entry !=
      // operator.
      if(!Items.ContentEqualsExpressSet(typedItem.Items))
        return false;
      return true;
    }

    /// <summary>
    /// The four attributes go into the CRC in declaration order, with Items through the set helper.
    /// Spawn and the public constructor both call this method, so equal attributes yield equal
    /// hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, contextOfItems_1);
      ImportIO.Add(crc, representationIdentifier_2);
      ImportIO.Add(crc, representationType_3);
      ImportExtensions.AddExpressSet(crc, items_4);
      return crc.Inverse;
    }

    /// <summary>
    /// Return the IfcIds that will need to be added with this IfcBase instance.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // A styled representation is never attached to another object, so it reports no add-on
      // targets.
      return Enumerable.Empty<IfcId>();
    }

    public sealed override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      // callAsAddOn is not consulted here. Every attribute is hashed in the same order the content
      // hash uses: ContextOfItems, RepresentationIdentifier, RepresentationType, then Items as a
      // set.
      ImportDeepComparison.AddDeepHash(crc, Database, ContextOfItems, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationType, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Items, addOns);
      // Add-ons registered under this object's id, if any, are hashed as a set and folded in. A
      // missing dictionary or a missing entry gives null.
      List<IfcId> addOnsList = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> addOnsL)) ? addOnsL : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
      return crc.Inverse;
    }

    public sealed override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(null == item)
        return false;
      if(!(item is IfcStyledRepresentation typedItem))
        return false;
      // Checks the same attributes in the same order as DeepHash and stops at the first mismatch.
      // Keep the two methods in step.
      if(!ImportDeepComparison.DeepEquals(Database, ContextOfItems, thisAddOns, typedItem.Database, typedItem.ContextOfItems, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, RepresentationIdentifier, thisAddOns, typedItem.Database, typedItem.RepresentationIdentifier, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, RepresentationType, thisAddOns, typedItem.Database, typedItem.RepresentationType, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, typedItem.Database, typedItem.Items, itemAddOns))
        return false;
      // Each side's add-on list is looked up under its own id. Two objects with different ids can
      // therefore still compare equal when their add-ons match as sets.
      List<IfcId> thisAddOnsList = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsL)) ? thisAddOnsL : null;
      List<IfcId> itemAddOnsList = (null != itemAddOns && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemAddOnsL)) ? itemAddOnsL : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, typedItem.Database, itemAddOnsList, itemAddOns, true);
    }
    #endregion
  }
}
