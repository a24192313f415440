/*
 * Defines a relationship object whose attributes (related object ids, an object-type enum and one
 * controlling id) are held by its base class, and registers each instance with an IfcDatabase when
 * it is built. Objects enter through Spawn, through the parse routine that reads STEP attribute
 * strings at positions 1 to 6, or through AddCopyTo and RespawnRelationship. The content hash set
 * at construction covers exactly the five attributes SameContent compares, excluding GlobalId and
 * OwnerHistory. DeepHash and DeepEquals traverse those attributes in one shared order and end with
 * the add-on list stored under this object's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Declares no fields of its own, so every attribute read below lives in the base class.
	/// </summary>
	public sealed class IfcRelSchedulesCostItems : IfcRelAssignsToControl
	{
		//all  : GlobalId, OwnerHistory, Name, Description, RelatedObjects, RelatedObjectsType, RelatingControl

		public override IfcClassId ClassId() { return IfcClassId.IfcRelSchedulesCostItems; }
		/// <summary>
		/// Computes the content hash before chaining, then registers the object once the base
		/// constructor has stored all attributes.
		/// </summary>
		public IfcRelSchedulesCostItems(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Receives the precomputed hash and passes everything to the base constructor; it does not
		/// register the object itself.
		/// </summary>
		IfcRelSchedulesCostItems(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, contentHash)
		{
			//  TYPE ATTRIBUTES
		}
		public static IfcRelSchedulesCostItems Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
		{
			// Spawn refuses a GlobalId the database already maps to an id, throwing instead of
			// creating a duplicate.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRelSchedulesCostItems.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The id is the database maximum plus one; with a maximum of 99 the new object becomes
			// 100.
			return new IfcRelSchedulesCostItems(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7);
		}
		public static (bool, IfcBase) TryRelSchedulesCostItemsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var result = true;
			// Position 0 is skipped because the GlobalId comes in already parsed, and short data
			// lists read missing positions as the "$" unset marker.
			var text = 1 < data.Count ? data[1] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelSchedulesCostItems " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 2 < data.Count ? data[2] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelSchedulesCostItems " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 3 < data.Count ? data[3] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> description_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelSchedulesCostItems " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 4 < data.Count ? data[4] : "$";
			// A failed collection parse falls back to a Null entry holding the shared empty
			// collection rather than a null reference.
			if (!text.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelSchedulesCostItems " + id.ToIfcString() + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			text = 5 < data.Count ? data[5] : "$";
			// An unparsable enum becomes a Null entry with IfcObjectTypeEnum.NULL, and the error
			// text names the type with its namespace prefix.
			if (!text.TryFromIfcString(out Entry<IfcObjectTypeEnum> relatedObjectsType_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelSchedulesCostItems " + id.ToIfcString() + " : " + "Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + text); relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL); }
			text = 6 < data.Count ? data[6] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> relatingControl_7)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelSchedulesCostItems " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); relatingControl_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The entity is built and registered whatever result says; callers must check the flag
			// to know whether fallbacks were substituted.
			IfcBase entity = new IfcRelSchedulesCostItems(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7);
			return (result, entity);
		}
		public override string ToString()
		{
			// Attributes are written in parse order, so the output can be read back by the parse
			// routine; Name and Description go through the select formatter with the database.
			return IfcId.ToIfcString() + "= IFCRELSCHEDULESCOSTITEMS("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ RelatedObjects.ToIfcString() + ","
				+ RelatedObjectsType.ToIfcString() + ","
				+ RelatingControl.ToIfcString() + ");"; ;
		}
		public override IfcId GetRelatingObjectId()
		{
			// Returns the stored id regardless of the Data flag.
			return RelatingControl.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// An unset or null collection yields nothing, and null ids inside a set collection are
			// filtered out.
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
				foreach (var item in RelatedObjects.Value.Where(id => !id.IsNull))
					yield return item;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Adds nothing beyond the base class's enumeration.
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id attribute is remapped through map; RelatedObjectsType is not an id and is
			// passed to the copy unchanged.
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
			var relatingControl_7 = RelatingControl.IfcIdCopy(map);
			// The public constructor registers the copy in other, which is the method's whole
			// effect.
			var copy = new IfcRelSchedulesCostItems(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingControl_7);
		}
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var removedSomeAttributes = false;
			// An empty, unset or entirely deprecated object list drops the relationship and
			// returns IfcId.Null.
			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId); return IfcId.Null;
			}
			var relatedObjects_5 = RelatedObjects;
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				// Keeps the surviving ids in their original order, e.g. {3,4,8} with deprecations
				// {4,8} becomes {3}.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				removedSomeAttributes = true;
			}
			// A missing or deprecated controlling id removes the relationship even after the
			// object list was filtered.
			if (RelatingControl.Data != DataEntry.Value || RelatingControl.Value.IsNull || deprecations.Contains(RelatingControl.Value))
			{
				Database.RemoveObject(IfcId); return IfcId.Null;
			}
			// Returning null rather than IfcId.Null tells the caller nothing changed and the
			// original object stays in place.
			if (!removedSomeAttributes) { return null; }
			// Removes the old object first, then rebuilds it at a fresh id with the same GlobalId
			// and the filtered list.
			Database.RemoveObject(IfcId);
			var spawn = new IfcRelSchedulesCostItems(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatedObjectsType, RelatingControl);
			return spawn.IfcId;
		}
		public override bool SameData(IIfcBase item)
		{
			// GlobalId and OwnerHistory must match before the content comparison runs.
			if (item != null && item is IfcRelSchedulesCostItems o)
				if (GlobalId == o.GlobalId) if (OwnerHistory == o.OwnerHistory)
						return SameContent(o);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// RelatedObjects uses the set comparison helper, and the enum and controlling id use
			// ==.
			if (item != null && item is IfcRelSchedulesCostItems o)
				if (Name == o.Name) if (Description == o.Description) if (RelatedObjects.ContentEqualsExpressSet(o.RelatedObjects)) if (RelatedObjectsType == o.RelatedObjectsType)
								return RelatingControl == o.RelatingControl;
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportExtensions.AddExpressSet(crc, relatedObjects_5);
			// The enum contributes its Data flag byte and, only when set, its value byte, so an
			// unset entry hashes one byte and a set one hashes two.
			crc.Add((byte)relatedObjectsType_6.Data);
			if (relatedObjectsType_6.Data == DataEntry.Value) crc.Add((byte)relatedObjectsType_6.Value);
			ImportIO.Add(crc, relatingControl_7);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Never attaches itself as an add-on to any other object.
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedObjects, addOns);
			// Mirrors the enum hashing in ComputeContentHash so both hashes treat unset and set
			// enums the same way.
			crc.Add((byte)RelatedObjectsType.Data);
			if (RelatedObjectsType.Data == DataEntry.Value) crc.Add((byte)RelatedObjectsType.Value);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingControl, addOns);
			// A null addOns map or a missing entry gives a null list, which is still folded into
			// the hash.
			var list = addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> add) ? null : add;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var o = item as IfcRelSchedulesCostItems;
			if (o == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, o.Database, o.RelatedObjects, itemAddOns)) return false;
			// The enum holds no ids, so plain inequality replaces a deep comparison.
			if (RelatedObjectsType != o.RelatedObjectsType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingControl, thisAddOns, o.Database, o.RelatingControl, itemAddOns)) return false;
			// Each side looks up its own add-on list under its own id and map before the final set
			// comparison.
			var thisAddOn = thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAdd) ? null : thisAdd;
			var thatAddOn = itemAddOns == null || !itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemAdd) ? null : itemAdd;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, o.Database, thatAddOn, itemAddOns, true);
		}
	}
}
