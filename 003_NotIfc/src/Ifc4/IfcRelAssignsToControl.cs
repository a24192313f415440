/*
 * Represents an IFC4 relationship that assigns a set of related objects to one controlling object,
 * held inside an IfcDatabase. Instances come from parsed STEP attribute strings, from Spawn, from
 * copies out of another database, or from rebuilding after some referenced objects are deprecated.
 * A content hash covers every attribute except GlobalId and OwnerHistory. It is paired with
 * SameContent, DeepHash and DeepEquals so the deep copy can find an existing equivalent object in
 * the target before creating a new one. The copy paths share a map from source ids to target ids,
 * which callers pass between entities.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
	[
		ExpressType("IFCRELASSIGNSTOCONTROL", IfcVersion.IFC4),
		ExpressHierarchy("IfcRelAssignsToControl", "IfcRoot IfcRelationship IfcRelAssigns")
	]
	public sealed class IfcRelAssignsToControl : IfcRelAssigns
	{
		/// <summary>
		/// Id of the controlling object; the entry's Data tells whether a value is actually
		/// present, so Value alone is not enough to know it is set.
		/// </summary>
		public readonly Entry<IfcId> RelatingControl;

		public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToControl;

		/// <summary>
		/// Computes the content hash from the five content attributes and then registers the new
		/// object with the given database, so constructing through this overload always adds the
		/// object.
		/// </summary>
		public IfcRelAssignsToControl(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7
		)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register, which lets SpawnDeepCopyTo build a probe
		/// object with a null database for duplicate lookup and add a real one only when no match
		/// is found.
		/// </summary>
		private IfcRelAssignsToControl(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7,
			uint contentHash
		)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
		{
			RelatingControl = relatingControl_7;
		}

		/// <summary>
		/// Fails if the guid is already used; otherwise the new id is one above the current
		/// maximum, e.g. a maximum of 41 gives id 42.
		/// </summary>
		public static IfcRelAssignsToControl Spawn(
			IfcDatabase db,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7
		) =>
			db.GetIfcIdForGuid(globalId_1) is IfcId ? throw new Exception("IfcRelAssignsToControl.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcRelAssignsToControl(
				db, new IfcId(db.MaxIfcId() + 1),
				globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7
			)
		;

		/// <summary>
		/// Reads attributes from data indexes 1 to 6, since the guid arrives already parsed. Each
		/// attribute that fails to parse is logged and replaced by a Null entry, which sets success
		/// to false. The object is still built and registered, so callers must check the flag
		/// rather than rely on a missing result.
		/// </summary>
		public static (bool, IfcBase) TryRelAssignsToControlFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// A list too short for an index is read as "$"; e.g. with four items, indexes 4, 5 and
			// 6 all become "$".
			var ifcString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifcString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifcString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifcString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
				// The fallback is an empty collection rather than null, so later code that
				// enumerates the value does not meet null.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			ifcString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + ifcString);
				relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
			}
			ifcString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> relatingControl_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
				relatingControl_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Uses the registering constructor, so even a partly failed parse lands in the
			// database.
			return (success, new IfcRelAssignsToControl(
				database, id,
				globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7
			));
		}

		/// <summary>
		/// Builds the STEP line with attributes in schema order; Name and Description are resolved
		/// through the database by SelectToIfcString.
		/// </summary>
		public override string ToString() =>
			IfcId.ToIfcString() + "= IFCRELASSIGNSTOCONTROL("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ RelatedObjects.ToIfcString() + ","
				+ RelatedObjectsType.ToIfcString() + ","
				+ RelatingControl.ToIfcString() + ");"
		;

		/// <summary>
		/// Returns Value without checking Data, so an absent entry yields whatever id that entry
		/// carries.
		/// </summary>
		public override IfcId GetRelatingObjectId() => RelatingControl.Value;

		/// <summary>
		/// Yields nothing unless the collection is present and non-null, and skips null ids inside
		/// it.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedObjects.Data == DataEntry.Value && !(RelatedObjects.Value is null))
			{
				foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
				{
					yield return id;
				}
			}
		}

		/// <summary>
		/// Adds RelatingControl to the base class references only when it is present and non-null.
		/// </summary>
		override public IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			if (RelatingControl.Data == DataEntry.Value)
			{
				var id = RelatingControl.Value;
				if (!id.IsNull)
				{
					yield return RelatingControl.Value;
				}
			}
		}

		/// <summary>
		/// Translates every id attribute through the map, while GlobalId and the enum are carried
		/// over unchanged. The registering constructor does the work of adding the object to the
		/// other database, so the result is discarded.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory = OwnerHistory.IfcIdCopy(map);
			var name = Name.IfcIdCopy(map);
			var description = Description.IfcIdCopy(map);
			var relatedObjects = RelatedObjects.IfcIdCopy(map);
			var relatingControl = RelatingControl.IfcIdCopy(map);
			_ = new IfcRelAssignsToControl(
				other, id,
				GlobalId, ownerHistory, name, description, relatedObjects, RelatedObjectsType, relatingControl
			);
		}

		/// <summary>
		/// Does nothing for an object already mapped. Referenced entities are spawned first so
		/// their target ids are known. A guid already taken in the target is replaced with a fresh
		/// one.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var relatedObjects = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var relatingControl = RelatingControl.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var globalId = target.GetIfcIdForGuid(GlobalId) is IfcId ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name, description, relatedObjects, RelatedObjectsType, relatingControl);
				// The probe has no database and a null id; it is used only for the target's
				// content lookup.
				var duplicates = target.ExistingIfcId(new IfcRelAssignsToControl(null, IfcId.Null, globalId, ownerHistory, name, description, relatedObjects, RelatedObjectsType, relatingControl, contentHash));
				if (!(duplicates is null))
				{
					// Ascending id order makes the choice among several equal candidates
					// deterministic, and the first deep-equal one is reused instead of creating a
					// copy.
					foreach (var id in duplicates.OrderBy(x => x.Id))
					{
						var item = (IfcRelAssignsToControl)target.GetObject(id);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				}
				var @object = new IfcRelAssignsToControl(
					target, new IfcId(target.MaxIfcId() + 1),
					globalId, ownerHistory, name, description, relatedObjects, RelatedObjectsType, relatingControl,
					contentHash
				);
				@object.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so they can resolve this
				// object's new id through the map.
				map.Add(IfcId, @object.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && !(addOns is null))
				{
					foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => !(x is null)))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, @object.IfcId);
					}
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Returns null when nothing changed, IfcId.Null when the object was removed, or the id of
		/// a rebuilt replacement. Example: related {5,6,7} with deprecations {6} gives a new
		/// relation holding {5,7}, while deprecating all three removes it.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var changed = false;
			if (
				RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value is null || RelatedObjects.Value.Count == 0 ||
				RelatedObjects.Value.All(id => deprecations.Contains(id))
			)
			{
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			var relatedObjects = RelatedObjects;
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(
					DataEntry.Value,
					new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray())
				);
				changed = true;
			}
			// Removes the relation when the control is absent, null or itself deprecated.
			if (
				RelatingControl.Data != DataEntry.Value ||
				(!(!RelatingControl.Value.IsNull && !deprecations.Contains(RelatingControl.Value)))
			)
			{
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			if (!changed)
			{
				return default;
			}
			// The old object goes before the replacement, which reuses the same GlobalId, is
			// added, so the two never coexist in the database.
			Database.RemoveObject(this.IfcId);
			return new IfcRelAssignsToControl(
				Database, new IfcId(Database.MaxIfcId() + 1),
				GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatedObjectsType, RelatingControl
			).IfcId;
		}

		/// <summary>
		/// SameData also compares GlobalId and OwnerHistory, while SameContent covers exactly the
		/// attributes that go into the content hash.
		/// </summary>
		public override bool SameData(IIfcBase item) =>
			item is IfcRelAssignsToControl _other &&
				GlobalId == _other.GlobalId &&
				OwnerHistory == _other.OwnerHistory &&
				SameContent(_other)
		;

		public override bool SameContent(IIfcBase item) =>
			item is IfcRelAssignsToControl _other &&
				Name == _other.Name &&
				Description == _other.Description &&
				(RelatedObjects).ContentEqualsExpressSet(_other.RelatedObjects) &&
				RelatedObjectsType == _other.RelatedObjectsType &&
				RelatingControl == _other.RelatingControl
		;

		/// <summary>
		/// The enum first contributes its Data flag and then its value byte only when present, so
		/// an absent value and a present one hash differently. Name, Description and
		/// RelatingControl are hashed as raw ids.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
		{
			var h = new Crc32();
			h.Add(name_3);
			h.Add(description_4);
			h.AddExpressSet(relatedObjects_5);
			h.Add((byte)relatedObjectsType_6.Data);
			if (relatedObjectsType_6.Data == DataEntry.Value)
			{
				h.Add((byte)relatedObjectsType_6.Value);
			}
			h.Add(relatingControl_7);
			return h.Inverse;
		}

		override public IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike the content hash, referenced entities are hashed through the database by their
		/// deep hash. Equal structures in different databases therefore hash alike. The hash of the
		/// add-ons attached to this object is then folded in.
		/// </summary>
		override public uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			h.AddDeepHash(Database, Name, addOns);
			h.AddDeepHash(Database, Description, addOns);
			h.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			h.Add((byte)RelatedObjectsType.Data);
			if (RelatedObjectsType.Data == DataEntry.Value)
			{
				h.Add((byte)RelatedObjectsType.Value);
			}
			h.AddDeepHash(Database, RelatingControl, addOns);
			var otherAddOns = addOns is object && addOns.TryGetValue(IfcId, out var value) ? value : null;
			h.Add(Database.DeepHashExpressSet(otherAddOns, addOns, true));
			return h.Inverse;
		}

		/// <summary>
		/// Checks the same attributes as DeepHash, comparing the enum directly because it refers to
		/// no entity. Only if every attribute matches are the two add-on sets compared.
		/// </summary>
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn
		)
		{
			if (
				!(item is IfcRelAssignsToControl _item) ||
				!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns) ||
				!Database.DeepEquals(Description, thisAddOns, _item.Database, _item.Description, itemAddOns) ||
				!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, _item.Database, _item.RelatedObjects, itemAddOns) ||
				RelatedObjectsType != _item.RelatedObjectsType ||
				!Database.DeepEquals(RelatingControl, thisAddOns, _item.Database, _item.RelatingControl, itemAddOns)
			)
			{
				return false;
			}
			var otherThisAddOns = thisAddOns is object && thisAddOns.TryGetValue(IfcId, out var valueA) ? valueA : null;
			var otherItemAddOns = itemAddOns is object && itemAddOns.TryGetValue(_item.IfcId, out var valueB) ? valueB : null;
			return Database.DeepEqualsExpressSet(otherThisAddOns, thisAddOns, _item.Database, otherItemAddOns, itemAddOns, true);
		}
	}
}
