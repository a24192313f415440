/*
 * Stores a relationship from one relating id to a collection of related ids, kept inside an
 * IfcDatabase. Objects come from Spawn with a new id, from parsed text fields, from a copy into
 * another database, or as a replacement built by RespawnRelationship. All of these go through the
 * public constructor, which computes a content hash and registers the object. SameData,
 * SameContent with the content hash, and DeepHash/DeepEquals compare at increasing depth.
 * RespawnRelationship deletes the object when the relating id or every related id is deprecated,
 * and otherwise rebuilds it without the deprecated related ids.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelCoversBldgElements : IfcRelConnects
	{
		/// <summary>
		/// Single relating id. GetRelatingObjectId returns its Value without checking Data, while
		/// ReferencedIfcIds and RespawnRelationship require Data to be DataEntry.Value and the id
		/// to be non-Null.
		/// </summary>
		public readonly Entry<IfcId> RelatingBuildingElement;
		/// <summary>
		/// Related ids are used only when Data is DataEntry.Value and the collection is non-null.
		/// Null ids inside are skipped by the enumerators.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedCoverings;

		public override IfcClassId ClassId() => IfcClassId.IfcRelCoversBldgElements;

		/// <summary>
		/// Hashes Name, Description and both relationship attributes, then adds the object to the
		/// database, so constructing one registers it. GlobalId and OwnerHistory stay out of the
		/// hash, as they do in SameContent.
		/// </summary>
		public IfcRelCoversBldgElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedCoverings_6)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6, ComputeContentHash(name_3, description_4, relatingBuildingElement_5, relatedCoverings_6)) { AddToDatabase(); }

		/// <summary>
		/// Reached only from the public constructor with a ready hash. This constructor does not
		/// add the object to the database.
		/// </summary>
		private IfcRelCoversBldgElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedCoverings_6, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingBuildingElement = relatingBuildingElement_5;
			RelatedCoverings = relatedCoverings_6;
		}

		/// <summary>
		/// Rejects a GlobalId the database already maps by throwing. Otherwise it takes MaxIfcId()
		/// + 1 as the new number, for example 13 when the highest id is 12.
		/// </summary>
		public static IfcRelCoversBldgElements Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedCoverings_6)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception($"{nameof(IfcRelCoversBldgElements)}.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelCoversBldgElements(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6);
		}

		/// <summary>
		/// Parses positions 1 to 5 of data; the GlobalId is passed in already parsed and position 0
		/// is not read. A short list makes the missing positions "$". Each failed field logs an
		/// error, falls back to a Null entry and sets the flag to false. The object is built and
		/// registered regardless of the flag.
		/// </summary>
		public static (bool, IfcBase) TryRelCoversBldgElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool isValid = true;
			string a;
			a = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> ownerHistory_2))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelCoversBldgElements)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> name_3))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelCoversBldgElements)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> description_4))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelCoversBldgElements)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<IfcId> relatingBuildingElement_5))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelCoversBldgElements)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {a}");
				relatingBuildingElement_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			a = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(a, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedCoverings_6))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelCoversBldgElements)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {a}");
				// The fallback carries an empty, non-null collection for the related ids, while
				// the scalar fallbacks carry IfcId.Null.
				relatedCoverings_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (isValid, new IfcRelCoversBldgElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6));
		}

		/// <summary>
		/// Produces one text record whose field order matches the parser. Name and Description are
		/// rendered through SelectToIfcString with the database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRELCOVERSBLDGELEMENTS(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatingBuildingElement) + "," +
				ImportIO.ToIfcString(RelatedCoverings) + ");";
		}

		public override IfcId GetRelatingObjectId() => RelatingBuildingElement.Value;

		/// <summary>
		/// Empty when the collection has no value or is null. Null ids are dropped, so (#3, a Null
		/// id) yields only #3.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedCoverings.Data != DataEntry.Value || RelatedCoverings.Value == null)
				yield break;
			foreach (IfcId id in RelatedCoverings.Value.Where(id => !id.IsNull))
				yield return id;
		}

		/// <summary>
		/// Base references come first, then the relating id, then the related ids, each only when
		/// it has a value and is not Null. Repeated ids in the collection are repeated in the
		/// output.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
				yield return id;
			if (RelatingBuildingElement.Data == DataEntry.Value && !RelatingBuildingElement.Value.IsNull)
				yield return RelatingBuildingElement.Value;
			if (RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
			{
				foreach (IfcId id in RelatedCoverings.Value.Where(id => !id.IsNull)) yield return id;
			}
		}

		/// <summary>
		/// Translates every id through map and constructs the copy in the other database with the
		/// same GlobalId. The public constructor computes the copy's hash and registers it there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> relatingBuildingElement_5 = RelatingBuildingElement.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedCoverings_6 = RelatedCoverings.IfcIdCopy(map);
			new IfcRelCoversBldgElements(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6);
		}

		/// <summary>
		/// Returns null if unchanged, IfcId.Null after deletion, or the replacement's id. Unlike
		/// the containment relationship, the relating id is checked first. Example: relating #4,
		/// covers (#8, #9), deprecations {#9}. #4 survives, the covers become (#8), and a
		/// replacement is built. With deprecations {#8, #9}, the object is deleted.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool recreate = false;
			// References to deprecated are removed. If all references were removed, then this item is removed.
			if (RelatingBuildingElement.Data != DataEntry.Value || RelatingBuildingElement.Value.IsNull || deprecations.Contains(RelatingBuildingElement.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			if (RelatedCoverings.Data != DataEntry.Value || RelatedCoverings.Value == null || RelatedCoverings.Value.Count == 0 || RelatedCoverings.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var relatedChecked = RelatedCoverings;
			if (RelatedCoverings.Value.Any(id => deprecations.Contains(id)))
			{
				relatedChecked = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedCoverings.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				recreate = true;
			}
			if (!recreate)
				return null;
			// Removes the original first, then builds the replacement with the same GlobalId,
			// OwnerHistory, Name, Description and relating id. The replacement is numbered from
			// MaxIfcId() + 1 taken after the removal.
			Database.RemoveObject(IfcId);
			return new IfcRelCoversBldgElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingBuildingElement, relatedChecked).IfcId;
		}

		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcRelCoversBldgElements other))
				return false;
			// Content match plus equal GlobalId and OwnerHistory.
			return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcRelCoversBldgElements other))
				return false;
			// Scalar entries use ==, while RelatedCoverings uses the set comparison.
			return Name == other.Name && Description == other.Description && RelatingBuildingElement == other.RelatingBuildingElement && RelatedCoverings.ContentEqualsExpressSet(other.RelatedCoverings);
		}


		/// <summary>
		/// Covers the same fields as SameContent, with RelatedCoverings hashed through
		/// AddExpressSet so it follows the set comparison. Returns the CRC's Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedCoverings_6)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(relatingBuildingElement_5);
			crc.AddExpressSet(relatedCoverings_6);
			return crc.Inverse;
		}


		/// <summary>
		/// Returning no ids means this object is not an add-on to any other.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Adds deep hashes of each attribute, resolved through the database and addOns. It then
		/// adds the set hash of the add-on list stored under this object's id, or of a null list
		/// when the map or entry is absent.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, RelatingBuildingElement, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedCoverings, addOns);
			var add = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			crc.Add(Database.DeepHashExpressSet(add, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false at the first attribute whose referenced content differs across the two
		/// databases. It then compares each side's add-on list, looked up by that side's own id and
		/// null when missing.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcRelCoversBldgElements other))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(RelatingBuildingElement, thisAddOns, other.Database, other.RelatingBuildingElement, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(RelatedCoverings, thisAddOns, other.Database, other.RelatedCoverings, itemAddOns))
				return false;
			var addThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			var addOther = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> r) ? r : null;
			return Database.DeepEqualsExpressSet(addThis, thisAddOns, other.Database, addOther, itemAddOns, true);
		}
	}
}
