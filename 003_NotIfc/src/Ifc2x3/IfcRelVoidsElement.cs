/*
 * Holds one voids relationship record in an IfcDatabase, linking a building element to an opening
 * element. Every record is registered by the public constructor after its content hash is
 * computed; Spawn reaches that constructor with a fresh id and the string parser with the id it is
 * given. The record is written out by ToString and copied into another database by AddCopyTo. It
 * is compared shallowly through SameData and SameContent, or deeply across databases through
 * DeepHash and DeepEquals. AddOnTo attaches the record to its building element, and the deep
 * comparison leaves that element out when called as an add-on. RespawnRelationship deletes the
 * record when either link is missing or deprecated.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Ifc2x3 entity IfcRelVoidsElement.
	/// </summary>
	public sealed class IfcRelVoidsElement : IfcRelConnects
	{
		/// <summary>
		/// RespawnRelationship requires both links. An unset entry, a null id or a deprecated id in
		/// either one deletes the record.
		/// </summary>
		public readonly Entry<IfcId> RelatingBuildingElement;
		public readonly Entry<IfcId> RelatedOpeningElement;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelVoidsElement;
		}
		/// <summary>
		/// Constructs a new instance of the IfcRelVoidsElement.
		/// </summary>
		public IfcRelVoidsElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6, ComputeContentHash(name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6))
		{
			// Registration runs after the private constructor has set both links and the base has
			// received the content hash. AddCopyTo builds its copy through this constructor and
			// relies on this call to place it in the target database.
			AddToDatabase();
		}
		/// <summary>
		/// Constructs a new instance of the IfcRelVoidsElement.
		/// </summary>
		private IfcRelVoidsElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingBuildingElement = relatingBuildingElement_5;
			RelatedOpeningElement = relatedOpeningElement_6;
		}
		/// <summary>
		/// The new id is one above the current maximum, e.g. 8 when MaxIfcId() returns 7. A guid
		/// already in db throws before anything is created.
		/// </summary>
		public static IfcRelVoidsElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcRelVoidsElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelVoidsElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6);
		}
		/// <summary>
		/// Constructs an instance of the IfcRelVoidsElement class from a list of strings, which is the typical IFC format.
		/// </summary>
		public static (bool Success, IfcBase Item) TryRelVoidsElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// Reads fields 1 to 5 of data; index 0 is not read here, and the guid comes in as
			// globalId_1. A field that fails to parse logs an error, clears success and becomes an
			// unset entry, and the record is still created and registered under id.
			bool success = true;
			string str;
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> relatingBuildingElement_5;
			if (!ImportIO.TryFromIfcString(str, out relatingBuildingElement_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				relatingBuildingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// An index past the end is read as "$"; with only 5 strings in data, the opening
			// element is read that way.
			str = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> relatedOpeningElement_6;
			if (!ImportIO.TryFromIfcString(str, out relatedOpeningElement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				relatedOpeningElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcRelVoidsElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6));
		}
		public override string ToString()
		{
			// Writes one STEP-style line in field order; name and description go through
			// SelectToIfcString with the database.
			return this.IfcId.ToIfcString() + "= IFCRELVOIDSELEMENT("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ RelatingBuildingElement.ToIfcString() + ","
				+ RelatedOpeningElement.ToIfcString()
				+ ");";
		}
		public override IfcId GetRelatingObjectId()
		{
			// Returns the stored value without looking at the entry's Data state.
			return RelatingBuildingElement.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields at most one id: the opening element, and only when it is set and not null.
			if (RelatedOpeningElement.Data == DataEntry.Value)
			{
				var id = RelatedOpeningElement.Value;
				if (!id.IsNull)
				yield return RelatedOpeningElement.Value;
			}
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first, then building element and opening element, each skipped
			// when unset or null.
			foreach (var id in base.ReferencedIfcIds())
			yield return id;
			if (RelatingBuildingElement.Data == DataEntry.Value)
			{
				var id = RelatingBuildingElement.Value;
				if (!id.IsNull)
				yield return RelatingBuildingElement.Value;
			}
			if (RelatedOpeningElement.Data == DataEntry.Value)
			{
				var id = RelatedOpeningElement.Value;
				if (!id.IsNull)
				yield return RelatedOpeningElement.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every field holding an id is translated through map, while the guid is kept, so the
			// copy in other has the same GlobalId.
			var idCopy = this.IfcId.IfcIdCopy(map);
			var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
			var nameCopy = Name.IfcIdCopy(map);
			var descriptionCopy = Description.IfcIdCopy(map);
			var relatingBuildingElementCopy = RelatingBuildingElement.IfcIdCopy(map);
			var relatedOpeningElementCopy = RelatedOpeningElement.IfcIdCopy(map);
			new IfcRelVoidsElement(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatingBuildingElementCopy, relatedOpeningElementCopy);
		}
		/// <summary>
		/// Returns IfcId.Null after removing the record when either link fails its check, and null
		/// when both pass.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool TypeNameChange = false;
			// The building element is checked first. An unset entry, a null id or an id listed in
			// deprecations each remove this record.
			if (RelatingBuildingElement.Data != DataEntry.Value || RelatingBuildingElement.Value.IsNull || deprecations.Contains(RelatingBuildingElement.Value))
			{
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			// The opening element must pass the same three checks as the building element.
			if (RelatedOpeningElement.Data != DataEntry.Value || RelatedOpeningElement.Value.IsNull || deprecations.Contains(RelatedOpeningElement.Value))
			{
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			if (!TypeNameChange) return null;
			Database.RemoveObject(this.IfcId);
			return new IfcRelVoidsElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingBuildingElement, RelatedOpeningElement).IfcId;
		}
		public override bool SameData(IIfcBase item)
		{
			// Adds guid and owner history to the fields that SameContent compares.
			if (item is IfcRelVoidsElement other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
			return SameContent(other);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// Compares the four fields that ComputeContentHash uses, leaving guid and owner
			// history to SameData.
			if (item is IfcRelVoidsElement other && Name == other.Name && Description == other.Description && RelatingBuildingElement == other.RelatingBuildingElement && RelatedOpeningElement == other.RelatedOpeningElement)
			return true;
			return false;
		}
		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6)
		{
			// Folds name, description and both links into a CRC32 and returns its Inverse; guid
			// and owner history stay out of the hash.
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(relatingBuildingElement_5);
			crc32.Add(relatedOpeningElement_6);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Names the building element as the record this relationship attaches to. It returns
			// nothing when that link is unset or null.
			if (RelatingBuildingElement.Data == DataEntry.Value)
			{
				var id = RelatingBuildingElement.Value;
				if (!id.IsNull)
				return new IfcId[] { RelatingBuildingElement.Value };
			}
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			// When hashed as an add-on, the building element that AddOnTo names is skipped, so it
			// is not folded into a hash taken on its behalf.
			if (!callAsAddOn)
			crc32.AddDeepHash(Database, RelatingBuildingElement, addOns);
			crc32.AddDeepHash(Database, RelatedOpeningElement, addOns);
			// The add-on set stored under this record's id is folded in last; it is null when
			// addOns is null or lacks the id.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> incoming) ? incoming : null), addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			return false;
			if (!(item is IfcRelVoidsElement other))
			return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
			return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
			return false;
			// Matches DeepHash: when callAsAddOn is set, the building elements are not compared,
			// so voids on different elements can still be equal here.
			if (!callAsAddOn && !Database.DeepEquals(RelatingBuildingElement, thisAddOns, other.Database, other.RelatingBuildingElement, itemAddOns))
			return false;
			if (!Database.DeepEquals(RelatedOpeningElement, thisAddOns, other.Database, other.RelatedOpeningElement, itemAddOns))
			return false;
			// Compares the add-on sets stored under each record's own id; each side is null when
			// its map is null or lacks that id.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thatRelatedObjects) ? thatRelatedObjects : null), thisAddOns, other.Database, (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherRelatedObjects) ? otherRelatedObjects : null), itemAddOns, true))
			return false;
			return true;
		}
	}
}
