/*
 * Represents a shape definition that holds a name, a description and a list of representation ids.
 * It has no guid, so Spawn reuses any existing record with equal content instead of adding a
 * duplicate, and SameData is the same test as SameContent. The public constructor computes the
 * content hash and registers the object, which parsing and copying rely on. The inverse properties
 * find products and shape aspects that point back at this record by scanning entities of their
 * types in Database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcProductDefinitionShape : IfcProductRepresentation
  {
    public override IfcClassId ClassId() { return IfcClassId.IfcProductDefinitionShape; }

    public IfcProductDefinitionShape(IfcDatabase database, IfcId id, Entry<IfcId>
      name_1, Entry<IfcId>
      description_2, Entry<ReadOnlyCollection<IfcId>>
      representations_3) : this(database, id, name_1, description_2, representations_3, ComputeContentHash(name_1, description_2, representations_3))
    {
      AddToDatabase();
    }

    private IfcProductDefinitionShape(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, uint contentHash) : base(database, id, name_1, description_2, representations_3, contentHash)
    {
    }

    /// <summary>
    /// Returns an existing equal record when one exists, otherwise registers a new one with the
    /// next free id.
    /// </summary>
    public static IfcProductDefinitionShape Spawn(IfcDatabase db, Entry<IfcId>
      name_1, Entry<IfcId>
      description_2, Entry<ReadOnlyCollection<IfcId>>
      representations_3)
    {
      var contentHash = ComputeContentHash(name_1, description_2, representations_3);
      // A probe object with no database and a null id is passed to ExistingIfcId, which matches
      // records against its content.
      var existingEntry = db.ExistingIfcId(new IfcProductDefinitionShape(null, IfcId.Null, name_1, description_2, representations_3, contentHash));
      if (existingEntry != null)
      {
        // When several records match, the lowest id wins, so matches with ids 12 and 7 return the
        // record with id 7.
        return (IfcProductDefinitionShape)db.GetObject(new IfcId(existingEntry.Min(x => x.Id)));
      }
      // With a highest id of 41 the new record gets id 42; the private constructor does not
      // register it, so the next line does.
      var newEntry = new IfcProductDefinitionShape(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, representations_3, contentHash);
      newEntry.AddToDatabase();
      return newEntry;
    }

    /// <summary>
    /// Reads from index 0 because this record has no guid field, and an index past the end of data
    /// is read as "$".
    /// </summary>
    public static (bool, IfcBase) TryProductDefinitionShapeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
      var successful = true;
      string s;
      s = 0 < data.Count ? data[0] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> name_1)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProductDefinitionShape " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      s = 1 < data.Count ? data[1] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> description_2)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProductDefinitionShape " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      // A list that fails to parse becomes a Null entry holding an empty collection rather than a
      // null one.
      s = 2 < data.Count ? data[2] : "$";	if (!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representations_3)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProductDefinitionShape " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);	representations_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);	}
      return (successful, new IfcProductDefinitionShape(database, id, name_1, description_2, representations_3));
    }

    public override string ToString()
    {
      return IfcId.ToIfcString() + "= IFCPRODUCTDEFINITIONSHAPE(" +
        Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + Representations.ToIfcString() + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var   newIfcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> newName = this.Name.IfcIdCopy(map);
      Entry<IfcId> newDescription = this.Description.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> newRepresentations = this.Representations.IfcIdCopy(map);
      new IfcProductDefinitionShape(  other, newIfcId, newName, newDescription, newRepresentations);
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    /// <summary>
    /// Representations are compared item by item through ContentEquals, while the other fields use
    /// ==.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      return item != null
        && item is IfcProductDefinitionShape other
        && this.Name == other.Name
        && this.Description == other.Description
        && this.Representations.ContentEquals(other.Representations);
    }

    /// <summary>
    /// Hashes the same three fields SameContent compares, which lets Spawn look for equal records
    /// by this hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_1);
      ImportIO.Add(crc, description_2);
      ImportExtensions.Add(crc, representations_3);
      return crc.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      // Each representation id is followed through Database, so the hash depends on the referenced
      // content and not on the raw ids.
      ImportDeepComparison.AddDeepHash(crc, Database, Representations, addOns);
      var mayBeAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOnsList)) ? addOnsList : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, mayBeAddOns, addOns, true));
      return crc.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var other = item as IfcProductDefinitionShape;
      if (other == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      // Representation lists are compared deeply, with each side's ids resolved in its own
      // database.
      if (!ImportDeepComparison.DeepEquals(Database, Representations, thisAddOns, other.Database, other.Representations, itemAddOns)) return false;
      var mayBeAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnsList)) ? addOnsList : null;
      var otherMayBeAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnsList)) ? otherAddOnsList : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, mayBeAddOns, thisAddOns, other.Database, otherMayBeAddOns, itemAddOns, true)) return false;
      return true;
    }

    /// <summary>
    /// Finds products whose Representation id equals this id by scanning every product entity on
    /// each read.
    /// </summary>
    public IEnumerable<IfcProduct> ShapeOfProduct => Database.GetAllEntitiesOfType(IfcClassId.IfcProduct).Select(x => (IfcProduct)x).Where(x => x.Representation.Data == DataEntry.Value && x.Representation.Value == this.IfcId); // eReverse IfcProduct.Representation
    public IEnumerable<IfcShapeAspect> HasShapeAspects => Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect)x).Where(x => x.PartOfProductDefinitionShape.Data == DataEntry.Value && x.PartOfProductDefinitionShape.Value == this.IfcId); // eReverse IfcShapeAspect.PartOfProductDefinitionShape
  }
}
