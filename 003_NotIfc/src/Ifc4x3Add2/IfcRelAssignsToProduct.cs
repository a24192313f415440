/*
 * Models a relationship that assigns a set of objects to one product specification or product
 * type, and stores it in an IfcDatabase. Creation always goes through the public constructor,
 * which registers the object; Spawn and the string parser both use it. Stored instances serialize
 * back to an IFC entity line, copy into another database via an id map, and get rebuilt or removed
 * when referenced ids are deprecated. Two equality and hashing levels exist: a shallow one over
 * field values and a deep one that follows references through the database and includes add-ons
 * keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The IfcRelAssignsToProduct is used to associate objects to a product specification, or a product type which defines a generic list of objects for a particular project.<hr><dl><dt>HISTORY</dt> <dd>IfcRelAssignsToProduct has been introduced in IFC release 4.</dd></dl>
	/// </summary>
	public sealed class IfcRelAssignsToProduct : IfcRelAssigns
	{
		/// <summary>
		/// Reference to the product specification or product type to which the assignment is made. Assigned objects are referenced through the objectified relationship IfcRelAssigns.
		/// </summary>
		public readonly Entry<IfcId> RelatingProduct;
		public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToProduct; }



		/// <summary>
		/// Hashes every field except GlobalId and OwnerHistory before the private constructor runs,
		/// so the registered object carries its content hash.
		/// </summary>
		public IfcRelAssignsToProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProduct_7)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7))
		{
			// Registration happens only after the chained constructor has assigned
			// RelatingProduct.
			AddToDatabase();
		}
		
		/// <summary>
		/// Separate from the public constructor so the hash can go to the base while the readonly
		/// field is set here.
		/// </summary>
		private IfcRelAssignsToProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProduct_7, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
		{
			RelatingProduct = relatingProduct_7;
		}
		
		/// <summary>IfcRelAssignsToProduct constructor helper. Makes a unique identifier and assigns sequential values starting at 1.</summary>
		/// <exception cref="Exception">Guid already exist.</exception>
		public static IfcRelAssignsToProduct Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProduct_7)
		{
			// A guid already known to the database throws before an id is chosen.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception($"{nameof(IfcRelAssignsToProduct)}.Spawn : database already contains guid {globalId_1.IfcGuid}");
			
			// Uses the next id above the current maximum, for example 43 when the highest id is
			// 42.
			return new IfcRelAssignsToProduct(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7);
		}
		
		/// <summary>
		/// Field parts begin at index 1, and absent parts are read as "$". An unparsable part sets
		/// success to false, logs a warning and substitutes a null entry, with an empty collection
		/// for related objects.
		/// </summary>
		public static (bool success, IfcBase value) TryRelAssignsToProductFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true; string part;
			part = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProduct)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProduct)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProduct)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProduct)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part); relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			part = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<bool> relatedObjectsType_6)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProduct)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from " + part); relatedObjectsType_6 = new Entry<bool>(DataEntry.Null, false); }
			// RelatingProduct uses the select parser with the database, unlike the other fields.
			part = data.Count > 6 ? data[6] : "$"; if (!ImportIO.TrySelectFromIfcString(part, database, out Entry<IfcId> relatingProduct_7)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProduct)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from " + part); relatingProduct_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			// The object is constructed and registered regardless of parse failures.
			return (success, new IfcRelAssignsToProduct(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7));
		}
		
		public override string ToString()
		{
			// Field order matches the parser indexes. Name, Description and RelatingProduct are
			// written through the select writer.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOPRODUCT(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatedObjects) + "," +
				ImportIO.ToIfcString(RelatedObjectsType) + "," +
				ImportIO.SelectToIfcString(RelatingProduct, Database) + ");";
		}


		/// <summary>
		/// Returns the stored id even when the entry is not marked as set.
		/// </summary>
		public override IfcId GetRelatingObjectId() { return RelatingProduct.Value; }
		
		/// <summary>
		/// Empty when the related set is unset, and null members are skipped.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds() { if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) yield return id; }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			// The relating product is added after the base references only when set and not null.
			if (RelatingProduct.Data == DataEntry.Value) { var id = RelatingProduct.Value; if (!id.IsNull) yield return RelatingProduct.Value; }
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// All id references are remapped through map, while GlobalId and RelatedObjectsType
			// are reused as they are. Constructing the copy adds it to other.
			var idCopy = this.IfcId.IfcIdCopy(map);
			var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
			var nameCopy = Name.IfcIdCopy(map);
			var descriptionCopy = Description.IfcIdCopy(map);
			var relatedObjectsCopy = RelatedObjects.IfcIdCopy(map);
			var relatingProductCopy = RelatingProduct.IfcIdCopy(map);
			new IfcRelAssignsToProduct(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, RelatedObjectsType, relatingProductCopy);
		}
		
		/// <summary>
		/// IfcId.Null means the relationship was removed, null means nothing changed, and any other
		/// id names the rebuilt replacement.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool changed = false;
			// Nothing left to assign means the relationship is removed: the set is unset, empty or
			// entirely deprecated.
			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			var relatedObjectsUpdate = RelatedObjects;
			// Surviving ids are kept in a new set; for example {#7, #8, #9} with #8 deprecated
			// becomes {#7, #9}.
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				relatedObjectsUpdate = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				changed = true;
			}
			
			// A missing, null or deprecated relating product removes the relationship, since it
			// has no target.
			if (RelatingProduct.Data != DataEntry.Value || RelatingProduct.Value.IsNull || deprecations.Contains(RelatingProduct.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			
			// No deprecated related ids means the object is left in place.
			if (!changed) return default;
			// Removes the old object first, then builds a replacement with the same GlobalId and
			// the next free id.
			Database.RemoveObject(IfcId);
			return new IfcRelAssignsToProduct(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjectsUpdate, RelatedObjectsType, RelatingProduct).IfcId;
		}

		/// <summary>
		/// Extends the content check with GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item) => item is IfcRelAssignsToProduct other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);

		/// <summary>
		/// Covers exactly the fields the content hash uses, comparing RelatedObjects with the set
		/// helper.
		/// </summary>
		public override bool SameContent(IIfcBase item) => item is IfcRelAssignsToProduct other &&
			Name == other.Name &&
			Description == other.Description &&
			RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) &&
			RelatedObjectsType == other.RelatedObjectsType &&
			RelatingProduct == other.RelatingProduct;
		
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProduct_7)
		{
#pragma warning disable CA1307 // Specify StringComparison for clarity
			// Fixed field order, with related objects fed through the set routine to match the set
			// comparison.
			var crc = new Crc32(); crc.Add(name_3); crc.Add(description_4); crc.AddExpressSet(relatedObjects_5); crc.Add(relatedObjectsType_6); crc.Add(relatingProduct_7); return crc.Inverse;
#pragma warning restore CA1307 // Specify StringComparison for clarity
		}
		
		/// <summary>
		/// Always empty: this relationship is not an add-on of any object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
		/// <summary>
		/// References are hashed through the database, and the RelatedObjectsType flag is hashed
		/// directly.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			crc.Add(RelatedObjectsType);
			crc.AddDeepHash(Database, RelatingProduct, addOns);
			
			// For Addons, RelatedObjects is restricted to a single element.
			var addOnFilter = addOns?.TryGetValue(IfcId, out var addOnObjects) == true ? addOnObjects : null;
			// Appends a set hash of the add-ons listed under this id, or a null filter when there
			// are none.
			crc.Add(Database.DeepHashExpressSet(addOnFilter, addOns, true));
			
			return crc.Inverse;
		}
		
		/// <summary>
		/// Mirrors DeepHash field by field, stopping at the first difference, then compares the
		/// add-on lists found under each object's own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcRelAssignsToProduct other) return false;
			
			// Compare Name
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			
			// Compare Description
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			
			// Compare RelatedObjects
			if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) return false;
			
			// Compare RelatedObjectsType
			if (RelatedObjectsType != other.RelatedObjectsType) return false;
			
			// Compare RelatingProduct
			if (!Database.DeepEquals(RelatingProduct, thisAddOns, other.Database, other.RelatingProduct, itemAddOns)) return false;
			
			// For Addons, RelatedObjects is restricted to a single element.
			var thisAddOnFilter = thisAddOns?.TryGetValue(IfcId, out var thisAddOnObjects) == true ? thisAddOnObjects : null;
			var otherAddOnFilter = itemAddOns?.TryGetValue(other.IfcId, out var otherAddOnObjects) == true ? otherAddOnObjects : null;
			return Database.DeepEqualsExpressSet(thisAddOnFilter, thisAddOns, other.Database, otherAddOnFilter, itemAddOns, true);
		}
	}
}
