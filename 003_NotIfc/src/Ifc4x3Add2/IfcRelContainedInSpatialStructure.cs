/*
 * Holds one relating id and a collection of related ids, and keeps that relationship consistent
 * inside an IfcDatabase. Objects enter a database through Spawn with a fresh id, through parsing
 * text fields, through copying into another database, or as a replacement built by
 * RespawnRelationship. Each of these paths goes through the public constructor, which hashes the
 * content and registers the object. Comparison works at three depths: SameData checks identity
 * plus content, SameContent and the content hash check attributes only, and DeepHash/DeepEquals
 * follow references and add-on lists. RespawnRelationship prunes deprecated related ids, then
 * keeps, replaces or deletes the object.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelContainedInSpatialStructure : IfcRelConnects
	{
		/// <summary>
		/// Related ids are read only when Data is DataEntry.Value and the collection is non-null.
		/// Null ids inside the collection are skipped by the enumerators.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedElements;
		/// <summary>
		/// GetRelatingObjectId returns this Value without checking Data. ReferencedIfcIds and
		/// RespawnRelationship require Data to be DataEntry.Value and the id to be non-Null.
		/// </summary>
		public readonly Entry<IfcId> RelatingStructure;

		public override IfcClassId ClassId() => IfcClassId.IfcRelContainedInSpatialStructure;

		/// <summary>
		/// Derives the content hash from Name, Description and both relationship attributes, then
		/// adds the finished object to the database, so construction has that side effect. GlobalId
		/// and OwnerHistory are left out of the hash, matching SameContent.
		/// </summary>
		public IfcRelContainedInSpatialStructure(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6, ComputeContentHash(name_3, description_4, relatedElements_5, relatingStructure_6)) { AddToDatabase(); }

		/// <summary>
		/// Only the public constructor chains here, handing the precomputed hash to the base. This
		/// constructor does not register the object.
		/// </summary>
		private IfcRelContainedInSpatialStructure(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatedElements = relatedElements_5;
			RelatingStructure = relatingStructure_6;
		}

		/// <summary>
		/// Throws if the GlobalId is already mapped in the database. Otherwise it numbers the
		/// object MaxIfcId() + 1, so a database whose highest id is 40 gives 41.
		/// </summary>
		public static IfcRelContainedInSpatialStructure Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception($"{nameof(IfcRelContainedInSpatialStructure)}.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelContainedInSpatialStructure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
		}

		/// <summary>
		/// Reads the fields from data positions 1 to 5. Position 0 is not read here; the GlobalId
		/// arrives already parsed. A missing position is read as "$". A field that fails to parse
		/// is logged as an error, replaced by a Null entry and clears the validity flag. The object
		/// is still constructed, and so added to the database, even when the flag is false.
		/// </summary>
		public static (bool, IfcBase) TryRelContainedInSpatialStructureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool isValid = true;
			string a;
			a = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> ownerHistory_2))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelContainedInSpatialStructure)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> name_3))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelContainedInSpatialStructure)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> description_4))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelContainedInSpatialStructure)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelContainedInSpatialStructure)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {a}");
				// The fallback carries a non-null empty collection rather than a null one, unlike
				// the scalar fallbacks, which carry IfcId.Null.
				relatedElements_5 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			a = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> relatingStructure_6))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelContainedInSpatialStructure)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				relatingStructure_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (isValid, new IfcRelContainedInSpatialStructure(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6));
		}

		/// <summary>
		/// Writes one text record with the fields in the same order the parser reads them. Name and
		/// Description go through SelectToIfcString with the database; the other fields go through
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRELCONTAINEDINSPATIALSTRUCTURE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatedElements) + "," +
				ImportIO.ToIfcString(RelatingStructure) + ");";
		}

		public override IfcId GetRelatingObjectId() => RelatingStructure.Value;

		/// <summary>
		/// Yields nothing unless the collection holds a value, and drops Null ids. For example,
		/// (#7, a Null id, #9) yields #7 then #9.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null)
				yield break;
			foreach (IfcId id in RelatedElements.Value.Where(id => !id.IsNull))
				yield return id;
		}

		/// <summary>
		/// Yields base references first, then the related ids, then the relating id, each only when
		/// it carries a value and is not Null. A duplicate inside the collection is yielded as
		/// often as it appears.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
				yield return id;
			if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
			{
				foreach (IfcId id in RelatedElements.Value.Where(id => !id.IsNull)) yield return id;
			}
			if (RelatingStructure.Data == DataEntry.Value && !RelatingStructure.Value.IsNull)
				yield return RelatingStructure.Value;
		}

		/// <summary>
		/// Rebuilds the object in another database with every id translated through map and the
		/// same GlobalId. The public constructor recomputes the hash and registers the copy there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5 = RelatedElements.IfcIdCopy(map);
			Entry<IfcId> relatingStructure_6 = RelatingStructure.IfcIdCopy(map);
			new IfcRelContainedInSpatialStructure(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
		}

		/// <summary>
		/// Returns null when nothing changed, IfcId.Null after deleting the object, or the id of a
		/// replacement. The related set is checked before the relating id. Example: related (#5,
		/// #6), deprecations {#6}, relating #2. The set becomes (#5) and a replacement is created.
		/// If #2 were also deprecated, the object would be deleted even though the set was already
		/// pruned.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool recreate = false;
			// References to deprecated are removed. If all references were removed, then this item is removed.
			if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null || RelatedElements.Value.Count == 0 || RelatedElements.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var relatedChecked = RelatedElements;
			if (RelatedElements.Value.Any(id => deprecations.Contains(id)))
			{
				relatedChecked = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				recreate = true;
			}
			if (RelatingStructure.Data != DataEntry.Value || RelatingStructure.Value.IsNull || deprecations.Contains(RelatingStructure.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			if (!recreate)
				return null;
			// The original is removed before the replacement is built. The replacement reuses
			// GlobalId, OwnerHistory, Name and Description and is numbered from MaxIfcId() + 1
			// read after the removal.
			Database.RemoveObject(IfcId);
			return new IfcRelContainedInSpatialStructure(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedChecked, RelatingStructure).IfcId;
		}

		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcRelContainedInSpatialStructure other))
				return false;
			// Identity-level match: equal GlobalId and OwnerHistory in addition to the content
			// match.
			return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcRelContainedInSpatialStructure other))
				return false;
			// RelatedElements goes through the set comparison, while the scalar entries use ==.
			return Name == other.Name && Description == other.Description && RelatedElements.ContentEqualsExpressSet(other.RelatedElements) && RelatingStructure == other.RelatingStructure;
		}


		/// <summary>
		/// Hashes the same fields SameContent compares. The related ids are fed through
		/// AddExpressSet so the hash follows the set comparison. The CRC's Inverse is returned.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedElements_5);
			crc.Add(relatingStructure_6);
			return crc.Inverse;
		}


		/// <summary>
		/// The empty sequence means this object is never attached to others as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Folds in deep hashes of each attribute, resolved through the database and addOns. It
		/// then adds the set hash of any add-on ids listed for this object's own id. A missing map
		/// or entry passes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedElements, addOns);
			crc.AddDeepHash(Database, RelatingStructure, addOns);
			var add = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			crc.Add(Database.DeepHashExpressSet(add, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Stops at the first attribute that differs, comparing referenced objects across the two
		/// databases. It then compares the add-on lists registered under each side's own id; either
		/// list is null when its map or entry is missing.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcRelContainedInSpatialStructure other))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(RelatedElements, thisAddOns, other.Database, other.RelatedElements, itemAddOns))
				return false;
			if (!Database.DeepEquals(RelatingStructure, thisAddOns, other.Database, other.RelatingStructure, itemAddOns))
				return false;
			var addThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			var addOther = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> r) ? r : null;
			return Database.DeepEqualsExpressSet(addThis, thisAddOns, other.Database, addOther, itemAddOns, true);
		}
	}
}
