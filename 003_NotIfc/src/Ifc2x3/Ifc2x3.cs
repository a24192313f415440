/*
 * Defines three database records for classification data: a classification, its items, and
 * relationships that link one relating item to a collection of related items. Each field is an
 * Entry that wraps an IfcId reference to another record. At construction each record computes a
 * CRC32 content hash over its fields. The public constructor registers the record with
 * AddToDatabase, while Spawn first asks the database for an existing record with equal content and
 * only creates a new one when none is found. The parse functions build records from positional
 * string fields, and the deep hash and deep equality methods follow references and add-on lists
 * across databases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
public sealed class IfcClassification : IfcBase, IClassification
{
/// <summary>
/// Each of these four fields holds an IfcId; the getters below resolve it to text through
/// Database.GetString, so the text itself is stored in other records.
/// </summary>
public readonly Entry<IfcId> Source;
public readonly Entry<IfcId> Edition;
public readonly Entry<IfcId> EditionDate;
public readonly Entry<IfcId> Name;
public override IfcClassId ClassId() => IfcClassId.IfcClassification;
/// <summary>
/// Returns null when the entry's Data is anything other than DataEntry.Value, so a null result does
/// not tell which non-value state the entry was in.
/// </summary>
public string GetSource => Source.Data != DataEntry.Value ? null : Database.GetString(Source.Value);
public string GetEdition => Edition.Data != DataEntry.Value ? null : Database.GetString(Edition.Value);
public string GetEditionDate => EditionDate.Data != DataEntry.Value ? null : Database.GetString(EditionDate.Value);
public string GetName => Name.Data != DataEntry.Value ? null : Database.GetString(Name.Value);
/// <summary>
/// No field backs these two members, so they return null for every instance.
/// </summary>
public string GetDescription => null;
public string GetSpecification => null;
/// <summary>
/// Registers the new record in the database as soon as it is built, so parse and copy paths that
/// use this constructor need no separate add step.
/// </summary>
public IfcClassification(
   IfcDatabase database,
   IfcId id,
   Entry<IfcId> source_1,
   Entry<IfcId> edition_2,
   Entry<IfcId> editionDate_3,
   Entry<IfcId> name_4) : this(database, id, source_1, edition_2, editionDate_3, name_4, ComputeContentHash(source_1, edition_2, editionDate_3, name_4))
{
   AddToDatabase();
}
/// <summary>
/// Stores fields and the precomputed hash without registering, which lets Spawn build a probe
/// instance, or build once and add explicitly, without the hash being computed twice.
/// </summary>
IfcClassification(
   IfcDatabase database,
   IfcId id,
   Entry<IfcId> source_1,
   Entry<IfcId> edition_2,
   Entry<IfcId> editionDate_3,
   Entry<IfcId> name_4,
   uint contentHash) : base (database, id, contentHash)
{
   Source = source_1;
   Edition = edition_2;
   EditionDate = editionDate_3;
   Name = name_4;
}
/// <summary>
/// Acts as a find-or-create: callers that Spawn the same four entries twice get the same record
/// back instead of a duplicate.
/// </summary>
public static IfcClassification Spawn(
   IfcDatabase db,
   Entry<IfcId> source_1,
   Entry<IfcId> edition_2,
   Entry<IfcId> editionDate_3,
   Entry<IfcId> name_4)
{
   uint contentHash = ComputeContentHash(source_1, edition_2, editionDate_3, name_4);
   // The probe has a null database and IfcId.Null and comes from the private constructor, so it is
   // never added to db; it only carries the fields and hash for the lookup.
   var existing = db.ExistingIfcId(new IfcClassification(null, IfcId.Null, source_1, edition_2, editionDate_3, name_4, contentHash));
   if (existing != null)
      return (IfcClassification)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
   else
   {
      // New ids follow the current maximum, so with MaxIfcId() at 41 the record gets id 42;
      // AddToDatabase then registers it.
      IfcClassification item = new IfcClassification(db, new IfcId(db.MaxIfcId() + 1), source_1, edition_2, editionDate_3, name_4, contentHash);
      item.AddToDatabase();
      return item;
   }
}
/// <summary>
/// The c argument is not read here; only data and id shape the result.
/// </summary>
public static (bool parsed, IfcBase result) TryClassificationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
{
   string s; var parsed = true;
   // A field past the end of data is parsed from the "$" placeholder, so a two-element list still
   // yields four entries, with Edition-date and Name taken from "$".
   s = (0 < data.Count) ? data[0] : "$";
   Entry<IfcId> source_1;
   if (!ImportIO.TryFromIfcString(s, out source_1))
   {
      // A failed field clears parsed but does not stop the method; it logs the error and
      // substitutes a Null entry so the record can still be built.
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassification {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      source_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   s = (1 < data.Count) ? data[1] : "$";
   Entry<IfcId> edition_2;
   if (!ImportIO.TryFromIfcString(s, out edition_2))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassification {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      edition_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   s = (2 < data.Count) ? data[2] : "$";
   Entry<IfcId> editionDate_3;
   if (!ImportIO.TryFromIfcString(s, out editionDate_3))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassification {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      editionDate_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   s = (3 < data.Count) ? data[3] : "$";
   Entry<IfcId> name_4;
   if (!ImportIO.TryFromIfcString(s, out name_4))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassification {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   // The record is constructed and registered even when parsed is false, so the caller receives a
   // partly filled record together with the failure flag.
   return (parsed, new IfcClassification(database, id, source_1, edition_2, editionDate_3, name_4));
}
public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCCLASSIFICATION({ImportIO.SelectToIfcString(Source, Database)},{ImportIO.SelectToIfcString(Edition, Database)},{ImportIO.ToIfcString(EditionDate)},{ImportIO.SelectToIfcString(Name, Database)});";
/// <summary>
/// Yields ids in field order, skipping entries that are not DataEntry.Value and ids that are
/// IfcId.Null; a record with only Name set yields one id.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
   if (Source.Data == DataEntry.Value)
   {
      var item = Source.Value;
      if (!item.IsNull)
         yield return Source.Value;
   }
   if (Edition.Data == DataEntry.Value)
   {
      var item = Edition.Value;
      if (!item.IsNull)
         yield return Edition.Value;
   }
   if (EditionDate.Data == DataEntry.Value)
   {
      var item = EditionDate.Value;
      if (!item.IsNull)
         yield return EditionDate.Value;
   }
   if (Name.Data == DataEntry.Value)
   {
      var item = Name.Value;
      if (!item.IsNull)
         yield return Name.Value;
   }
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
   // Every id, the record's own and each referenced one, goes through map, so map must already
   // cover the referenced records for the copy to point into other.
   var id = IfcId.IfcIdCopy(map); var source_1 = ImportExtensions.IfcIdCopy(Source, map); var edition_2 = ImportExtensions.IfcIdCopy(Edition, map); var editionDate_3 = ImportExtensions.IfcIdCopy(EditionDate, map); var name_4 = ImportExtensions.IfcIdCopy(Name, map);
   // The public constructor adds the copy to other; the new object is not kept here.
   new IfcClassification(other, id, source_1, edition_2, editionDate_3, name_4);
}
public override bool SameData(IIfcBase item) => SameContent(item);
/// <summary>
/// Compares the four entries with ==, so two records whose fields point at different ids holding
/// equal text are not considered the same here; DeepEquals follows the references instead.
/// </summary>
public override bool SameContent(IIfcBase item) =>
   item is IfcClassification other &&
   Source == other.Source &&
   Edition == other.Edition &&
   EditionDate == other.EditionDate &&
   Name == other.Name;
/// <summary>
/// Fields are fed into the CRC in declaration order, so swapping two entries gives a different hash
/// even when they hold the same ids.
/// </summary>
static uint ComputeContentHash(
   Entry<IfcId> source_1,
   Entry<IfcId> edition_2,
   Entry<IfcId> editionDate_3,
   Entry<IfcId> name_4)
{
   var c = new Crc32();
   ImportIO.Add(c, source_1);
   ImportIO.Add(c, edition_2);
   ImportIO.Add(c, editionDate_3);
   ImportIO.Add(c, name_4);
   return c.Inverse;
}
/// <summary>
/// A classification attaches to no other record, so it never appears in another record's add-on
/// list through this method.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
public override uint DeepHash(
   Dictionary<IfcId, List<IfcId>> addOns,
   bool callAsAddOn)
{
   // Hashes what each field references rather than the raw ids, so equal structures in databases
   // with different numbering can hash alike.
   var c = new Crc32();
   ImportDeepComparison.AddDeepHash(c, Database, Source, addOns);
   ImportDeepComparison.AddDeepHash(c, Database, Edition, addOns);
   ImportDeepComparison.AddDeepHash(c, Database, EditionDate, addOns);
   ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
   // A null addOns map or a missing key gives a null list, which is then passed on to
   // DeepHashExpressSet for the add-on part.
   List<IfcId> thisAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
   c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
   return c.Inverse;
}
public override bool DeepEquals(
   Dictionary<IfcId, List<IfcId>> thisAddOns,
   IIfcBase item,
   Dictionary<IfcId, List<IfcId>> itemAddOns,
   bool callAsAddOn)
{
   // Checks run cheapest first and return at the first mismatch: type, then each field in order,
   // then the add-on lists looked up by each record's own id.
   if (item == null) return false;
   if (!(item is IfcClassification other)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, Source, thisAddOns, other.Database, other.Source, itemAddOns)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, Edition, thisAddOns, other.Database, other.Edition, itemAddOns)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, EditionDate, thisAddOns, other.Database, other.EditionDate, itemAddOns)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
   List<IfcId> thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l)) ? l : null;
   List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l2)) ? l2 : null;
   return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
}
/// <summary>
/// Scans every classification item in the database on each enumeration and keeps those whose ItemOf
/// holds this record's id, so the cost grows with the item count.
/// </summary>
public IEnumerable<IfcClassificationItem> Contains => Database.GetAllEntitiesOfType(IfcClassId.IfcClassificationItem).Select(x => (IfcClassificationItem)x).Where(x => x.ItemOf.Data == DataEntry.Value && x.ItemOf.Value == IfcId);
}
public sealed class IfcClassificationItem : IfcBase
{
/// <summary>
/// Notation, ItemOf and Title are IfcId references; ItemOf is the field that Contains on the
/// classification matches against.
/// </summary>
public readonly Entry<IfcId> Notation;
public readonly Entry<IfcId> ItemOf;
public readonly Entry<IfcId> Title;
public override IfcClassId ClassId() => IfcClassId.IfcClassificationItem;
/// <summary>
/// Same construction pattern as the classification: the public constructor computes the hash and
/// registers, and the private one only assigns fields.
/// </summary>
public IfcClassificationItem(
   IfcDatabase database,
   IfcId id,
   Entry<IfcId> notation_1,
   Entry<IfcId> itemOf_2,
   Entry<IfcId> title_3) : this(database, id, notation_1, itemOf_2, title_3, ComputeContentHash(notation_1, itemOf_2, title_3))
{
   AddToDatabase();
}
IfcClassificationItem(
   IfcDatabase database,
   IfcId id,
   Entry<IfcId> notation_1,
   Entry<IfcId> itemOf_2,
   Entry<IfcId> title_3,
   uint contentHash) : base (database, id, contentHash)
{
   Notation = notation_1;
   ItemOf = itemOf_2;
   Title = title_3;
}
public static IfcClassificationItem Spawn(
   IfcDatabase db,
   Entry<IfcId> notation_1,
   Entry<IfcId> itemOf_2,
   Entry<IfcId> title_3)
{
   uint contentHash = ComputeContentHash(notation_1, itemOf_2, title_3);
   // The probe is built through the private constructor with a null database, so the lookup does
   // not register it.
   var existing = db.ExistingIfcId(new IfcClassificationItem(null, IfcId.Null, notation_1, itemOf_2, title_3, contentHash));
   if (existing != null)
      return (IfcClassificationItem)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
   else
   {
      IfcClassificationItem item = new IfcClassificationItem(db, new IfcId(db.MaxIfcId() + 1), notation_1, itemOf_2, title_3, contentHash);
      item.AddToDatabase();
      return item;
   }
}
public static (bool parsed, IfcBase result) TryClassificationItemFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
{
   string s; var parsed = true;
   // Missing trailing fields fall back to "$"; a failed parse logs an error, clears parsed and
   // leaves a Null entry in that field.
   s = (0 < data.Count) ? data[0] : "$";
   Entry<IfcId> notation_1;
   if (!ImportIO.TryFromIfcString(s, out notation_1))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassificationItem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      notation_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   s = (1 < data.Count) ? data[1] : "$";
   Entry<IfcId> itemOf_2;
   if (!ImportIO.TryFromIfcString(s, out itemOf_2))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassificationItem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      itemOf_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   s = (2 < data.Count) ? data[2] : "$";
   Entry<IfcId> title_3;
   if (!ImportIO.TryFromIfcString(s, out title_3))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassificationItem {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      title_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   // Registers the record even when one or more fields failed to parse.
   return (parsed, new IfcClassificationItem(database, id, notation_1, itemOf_2, title_3));
}
public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCCLASSIFICATIONITEM({ImportIO.ToIfcString(Notation)},{ImportIO.ToIfcString(ItemOf)},{ImportIO.SelectToIfcString(Title, Database)});";
/// <summary>
/// Only entries in the Value state with a non-null id are yielded, in the order Notation, ItemOf,
/// Title.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
   if (Notation.Data == DataEntry.Value)
   {
      var item = Notation.Value;
      if (!item.IsNull)
         yield return Notation.Value;
   }
   if (ItemOf.Data == DataEntry.Value)
   {
      var item = ItemOf.Value;
      if (!item.IsNull)
         yield return ItemOf.Value;
   }
   if (Title.Data == DataEntry.Value)
   {
      var item = Title.Value;
      if (!item.IsNull)
         yield return Title.Value;
   }
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
   // Maps this id and each referenced id through map; the public constructor then registers the
   // copy in other.
   var id = IfcId.IfcIdCopy(map); var notation_1 = ImportExtensions.IfcIdCopy(Notation, map); var itemOf_2 = ImportExtensions.IfcIdCopy(ItemOf, map); var title_3 = ImportExtensions.IfcIdCopy(Title, map);
   new IfcClassificationItem(other, id, notation_1, itemOf_2, title_3);
}
public override bool SameData(IIfcBase item) => SameContent(item);
/// <summary>
/// Exact comparison of the three entries with ==, with no lookup of what they reference.
/// </summary>
public override bool SameContent(IIfcBase item) =>
   item is IfcClassificationItem other &&
   Notation == other.Notation &&
   ItemOf == other.ItemOf &&
   Title == other.Title;
/// <summary>
/// Hashes the three entries in field order; reordering these calls changes every stored hash.
/// </summary>
static uint ComputeContentHash(
   Entry<IfcId> notation_1,
   Entry<IfcId> itemOf_2,
   Entry<IfcId> title_3)
{
   var c = new Crc32();
   ImportIO.Add(c, notation_1);
   ImportIO.Add(c, itemOf_2);
   ImportIO.Add(c, title_3);
   return c.Inverse;
}
public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
/// <summary>
/// Folds in the deep hash of each referenced record, then the hash of any add-on list stored under
/// this record's id.
/// </summary>
public override uint DeepHash(
   Dictionary<IfcId, List<IfcId>> addOns,
   bool callAsAddOn)
{
   var c = new Crc32();
   ImportDeepComparison.AddDeepHash(c, Database, Notation, addOns);
   ImportDeepComparison.AddDeepHash(c, Database, ItemOf, addOns);
   ImportDeepComparison.AddDeepHash(c, Database, Title, addOns);
   List<IfcId> thisAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
   c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
   return c.Inverse;
}
public override bool DeepEquals(
   Dictionary<IfcId, List<IfcId>> thisAddOns,
   IIfcBase item,
   Dictionary<IfcId, List<IfcId>> itemAddOns,
   bool callAsAddOn)
{
   // Returns false at the first field whose referenced record differs, before the add-on lists are
   // compared.
   if (item == null) return false;
   if (!(item is IfcClassificationItem other)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, Notation, thisAddOns, other.Database, other.Notation, itemAddOns)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, ItemOf, thisAddOns, other.Database, other.ItemOf, itemAddOns)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, Title, thisAddOns, other.Database, other.Title, itemAddOns)) return false;
   List<IfcId> thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l)) ? l : null;
   List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l2)) ? l2 : null;
   return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
}
/// <summary>
/// Matches relationships whose RelatedItems collection holds this id, skipping those with a
/// non-value or null collection; each call scans all relationships.
/// </summary>
public IEnumerable<IfcClassificationItemRelationship> IsClassifiedItemIn => Database.GetAllEntitiesOfType(IfcClassId.IfcClassificationItemRelationship).Select(x => (IfcClassificationItemRelationship)x).Where(x => x.RelatedItems.Data == DataEntry.Value && x.RelatedItems.Value != null && x.RelatedItems.Value.Contains(IfcId));
/// <summary>
/// Matches relationships whose single RelatingItem equals this id, so one item can appear on both
/// sides of different relationships.
/// </summary>
public IEnumerable<IfcClassificationItemRelationship> IsClassifyingItemIn => Database.GetAllEntitiesOfType(IfcClassId.IfcClassificationItemRelationship).Select(x => (IfcClassificationItemRelationship)x).Where(x => x.RelatingItem.Data == DataEntry.Value && x.RelatingItem.Value == IfcId);
}
public sealed class IfcClassificationItemRelationship : IfcBase
{
public readonly Entry<IfcId> RelatingItem;
/// <summary>
/// Holds a read-only collection of ids rather than a single reference; the collection is hashed and
/// compared with the ExpressSet helpers instead of ==.
/// </summary>
public readonly Entry<ReadOnlyCollection<IfcId>> RelatedItems;
public override IfcClassId ClassId() => IfcClassId.IfcClassificationItemRelationship;
public IfcClassificationItemRelationship(
   IfcDatabase database,
   IfcId id,
   Entry<IfcId> relatingItem_1,
   Entry<ReadOnlyCollection<IfcId>> relatedItems_2) : this(database, id, relatingItem_1, relatedItems_2, ComputeContentHash(relatingItem_1, relatedItems_2))
{
   AddToDatabase();
}
IfcClassificationItemRelationship(
   IfcDatabase database,
   IfcId id,
   Entry<IfcId> relatingItem_1,
   Entry<ReadOnlyCollection<IfcId>> relatedItems_2,
   uint contentHash) : base (database, id, contentHash)
{
   RelatingItem = relatingItem_1;
   RelatedItems = relatedItems_2;
}
public static IfcClassificationItemRelationship Spawn(
   IfcDatabase db,
   Entry<IfcId> relatingItem_1,
   Entry<ReadOnlyCollection<IfcId>> relatedItems_2)
{
   // The probe for the lookup carries the same hash that a new record would store.
   uint contentHash = ComputeContentHash(relatingItem_1, relatedItems_2);
   var existing = db.ExistingIfcId(new IfcClassificationItemRelationship(null, IfcId.Null, relatingItem_1, relatedItems_2, contentHash));
   // Returns the match with the lowest id when the database already holds an equal relationship.
   if (existing != null)
      return (IfcClassificationItemRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
   else
   {
      // The new id is one above the current maximum, and AddToDatabase registers it.
      IfcClassificationItemRelationship item = new IfcClassificationItemRelationship(db, new IfcId(db.MaxIfcId() + 1), relatingItem_1, relatedItems_2, contentHash);
      item.AddToDatabase();
      return item;
   }
}
public static (bool parsed, IfcBase result) TryClassificationItemRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
{
   string s; var parsed = true;
   s = (0 < data.Count) ? data[0] : "$";
   Entry<IfcId> relatingItem_1;
   if (!ImportIO.TryFromIfcString(s, out relatingItem_1))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassificationItemRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
      relatingItem_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   s = (1 < data.Count) ? data[1] : "$";
   Entry<ReadOnlyCollection<IfcId>> relatedItems_2;
   if (!ImportIO.TryFromIfcString(s, out relatedItems_2))
   {
      parsed = false;
      Messages.Handle(Messages.Type.Error, $"IfcClassificationItemRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
      // The fallback uses ImportIO.EmptyIfcIdCollection rather than null, so a failed parse still
      // leaves a non-null collection.
      relatedItems_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
   }
   return (parsed, new IfcClassificationItemRelationship(database, id, relatingItem_1, relatedItems_2));
}
public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCCLASSIFICATIONITEMRELATIONSHIP({ImportIO.ToIfcString(RelatingItem)},{ImportIO.ToIfcString(RelatedItems)});";
/// <summary>
/// Yields RelatingItem first, then each non-null id in RelatedItems in collection order; a null
/// collection yields nothing for that field.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
   if (RelatingItem.Data == DataEntry.Value)
   {
      var item = RelatingItem.Value;
      if (!item.IsNull)
         yield return RelatingItem.Value;
   }
   if (RelatedItems.Data == DataEntry.Value && RelatedItems.Value != null)
      foreach (var item in RelatedItems.Value.Where(id => !id.IsNull))
         yield return item;
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
   // Both the single reference and the collection go through map before the copy is built in
   // other.
   var id = IfcId.IfcIdCopy(map); var relatingItem_1 = ImportExtensions.IfcIdCopy(RelatingItem, map); var relatedItems_2 = ImportExtensions.IfcIdCopy(RelatedItems, map);
   new IfcClassificationItemRelationship(other, id, relatingItem_1, relatedItems_2);
}
public override bool SameData(IIfcBase item) => SameContent(item);
/// <summary>
/// RelatingItem is compared with ==, while the collection goes through ContentEqualsExpressSet.
/// </summary>
public override bool SameContent(IIfcBase item) =>
   item is IfcClassificationItemRelationship other &&
   RelatingItem == other.RelatingItem &&
   RelatedItems.ContentEqualsExpressSet(other.RelatedItems);
static uint ComputeContentHash(
   Entry<IfcId> relatingItem_1,
   Entry<ReadOnlyCollection<IfcId>> relatedItems_2)
{
   var c = new Crc32();
   ImportIO.Add(c, relatingItem_1);
   // The collection goes into the CRC through AddExpressSet rather than ImportIO.Add, matching the
   // set comparison used in SameContent.
   c.AddExpressSet(relatedItems_2);
   return c.Inverse;
}
/// <summary>
/// Reports each non-null related id as a record this relationship attaches to; a non-value or null
/// collection gives an empty sequence.
/// </summary>
public override IEnumerable<IfcId> AddOnTo()
{
   if (RelatedItems.Data == DataEntry.Value)
      if (RelatedItems.Value != null)
         return RelatedItems.Value.Where(id => !id.IsNull);
   return Enumerable.Empty<IfcId>();
}
public override uint DeepHash(
   Dictionary<IfcId, List<IfcId>> addOns,
   bool callAsAddOn)
{
   var c = new Crc32();
   ImportDeepComparison.AddDeepHash(c, Database, RelatingItem, addOns);
   // When callAsAddOn is true, RelatedItems is left out, so only RelatingItem and this record's
   // own add-on list contribute to the hash.
   if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(c, Database, RelatedItems, addOns);
   List<IfcId> thisAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
   c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
   return c.Inverse;
}
public override bool DeepEquals(
   Dictionary<IfcId, List<IfcId>> thisAddOns,
   IIfcBase item,
   Dictionary<IfcId, List<IfcId>> itemAddOns,
   bool callAsAddOn)
{
   if (item == null) return false;
   if (!(item is IfcClassificationItemRelationship other)) return false;
   if (!ImportDeepComparison.DeepEquals(Database, RelatingItem, thisAddOns, other.Database, other.RelatingItem, itemAddOns)) return false;
   // The related-items check follows the same rule as DeepHash and is skipped when callAsAddOn is
   // true, so only RelatingItem and the add-on lists decide equality in that case.
   if (!callAsAddOn) if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedItems, thisAddOns, other.Database, other.RelatedItems, itemAddOns)) return false;
   List<IfcId> thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l)) ? l : null;
   List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l2)) ? l2 : null;
   return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
}
}
}
