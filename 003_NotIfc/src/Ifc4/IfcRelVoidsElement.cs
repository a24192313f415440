/*
 * Models a voiding relationship that ties one relating element to one related opening element
 * inside an IfcDatabase. Objects come from the parser, from Spawn (which refuses a duplicate
 * guid), or from the copy routines that remap ids through a source-to-target map. SpawnDeepCopyTo
 * reuses a deep-equal object already in the target, or else creates a new one and carries its
 * add-ons across. SpawnAddOnTo instead hangs a copy on a given hook id and records it in the
 * target add-on table. The content hash and SameContent cover Name, Description and both
 * references, and leave out GlobalId and OwnerHistory.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static ImportIO;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;
namespace NotIfc.Ifc4
{
	/// <summary>
	/// entity IfcRelVoidsElement
	/// </summary>
	public sealed class IfcRelVoidsElement : IfcRelDecomposes
	{
		/// <summary>
		/// The element this relation hangs off: GetRelatingObjectId and AddOnTo report it, and
		/// SpawnAddOnTo replaces it with the hook id.
		/// </summary>
		public readonly Entry<IfcId> RelatingBuildingElement;
		public readonly Entry<IfcId> RelatedOpeningElement;
		public override IfcClassId ClassId() => IfcClassId.IfcRelVoidsElement;
		/// <summary>
		/// The hash is computed before the chained constructor runs, and the object registers
		/// itself at once, so every object built through this constructor lands in its database.
		/// </summary>
		public IfcRelVoidsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6) : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatingBuildingElement_5,relatedOpeningElement_6,ComputeContentHash(name_3,description_4,relatingBuildingElement_5,relatedOpeningElement_6))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Does not register the object, so it can serve as a probe with a null database for
		/// ExistingIfcId, or be built first and added later with AddToDatabase.
		/// </summary>
		IfcRelVoidsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingBuildingElement = relatingBuildingElement_5;
			RelatedOpeningElement = relatedOpeningElement_6;
		}
		public static IfcRelVoidsElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6)
		{
			// The new id is one past the database maximum: if MaxIfcId is 41, the object gets 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelVoidsElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelVoidsElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6);
		}
		public static (bool, IfcBase) TryRelVoidsElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string ifc;
			bool success = true;
			// A missing trailing field is read as "$". A field that fails to parse is logged,
			// success becomes false and a null entry takes its place. The object is still built
			// and added, even when success is false. Index 0 is not read here, because the guid
			// arrives as a parameter.
			ifc = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifc); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifc = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifc); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifc = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifc); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifc = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> relatingBuildingElement_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifc); relatingBuildingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			ifc = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> relatedOpeningElement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifc); relatedOpeningElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (success, new IfcRelVoidsElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6));
		}
		/// <summary>
		/// Name and Description are written through the database with SelectToIfcString, while the
		/// two reference fields use plain ToIfcString.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCRELVOIDSELEMENT(" +
			GlobalId.ToIfcString() + "," +
			OwnerHistory.ToIfcString() + "," +
			Name.SelectToIfcString(Database) + "," +
			Description.SelectToIfcString(Database) + "," +
			RelatingBuildingElement.ToIfcString() + "," +
			RelatedOpeningElement.ToIfcString() + ");";
		public override IfcId GetRelatingObjectId() => RelatingBuildingElement.Value;
		/// <summary>
		/// Yields at most one id, and only when the opening entry holds a value that is not null.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedOpeningElement.Data == DataEntry.Value)
			{
				var  id  = RelatedOpeningElement.Value;
				if(!id.IsNull) yield return RelatedOpeningElement.Value;
			}
		}
		/// <summary>
		/// Yields the base ids first, then each of the two references that is set and not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds()) yield return item;
			IfcId id;
			if (RelatingBuildingElement.Data == DataEntry.Value) { id = RelatingBuildingElement.Value; if(!id.IsNull) yield return RelatingBuildingElement.Value; }
			if (RelatedOpeningElement.Data == DataEntry.Value) { id = RelatedOpeningElement.Value; if(!id.IsNull) yield return RelatedOpeningElement.Value; }
		}
		/// <summary>
		/// Remaps its own id and every reference through map, keeps GlobalId as it is, and the
		/// public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var relatingBuildingElement_5 = RelatingBuildingElement.IfcIdCopy(map);
			var relatedOpeningElement_6 = RelatedOpeningElement.IfcIdCopy(map);
			var o = new IfcRelVoidsElement(other, id,GlobalId,ownerHistory_2,name_3,description_4,relatingBuildingElement_5,relatedOpeningElement_6);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object already in map has been copied, so reaching it again through another path
			// does nothing.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned first so the hash and the probe below use target-side
				// ids.
				var ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var name_3 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var description_4 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var relatingBuildingElement_5 = this.RelatingBuildingElement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var relatedOpeningElement_6 = this.RelatedOpeningElement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				QGuid globalId_1;
				// When the guid is already taken in the target, a fresh one is drawn instead of
				// failing.
				if (target.GetIfcIdForGuid(this.GlobalId).HasValue) globalId_1 = target.SpawnGuid();
				else globalId_1 = this.GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6);
				// The probe has no database and exists only to look up candidates in the target.
				// They are tried in ascending id order, and the first deep-equal match is mapped
				// instead of creating a new object. On that path the add-ons are not copied.
				var existing = target.ExistingIfcId(new IfcRelVoidsElement(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6, contentHash));
				if (existing != null)
				{
					foreach (var id in existing.OrderBy(x => x.Id))
					{
						var candidate = (IfcRelVoidsElement)target.GetObject(id);
						if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false)) { map.Add(IfcId, id); return; }
					}
				}
				// The private constructor does not register, so AddToDatabase must follow before
				// the id goes into map.
				var result = new IfcRelVoidsElement(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6, contentHash);
				result.AddToDatabase();
				map.Add(IfcId, result.IfcId);
				// Add-ons attached to this source object are spawned with the new result as their
				// hook.
				if (thisAddOns.TryGetValue(IfcId, out var movers))
				{
					if (movers != null)
					{
						foreach (var addOn in movers.Select(id => this.Database.GetObject(id)).Where(x => x != null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
					}
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// The relating element is always replaced by hookId and the guid is always fresh.
			// Spawn throws if that guid already exists. The new id is appended to the hook's list
			// in targetAddOns, and the list is created on first use.
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var name_3 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var description_4 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var relatingBuildingElement_5 = new Entry<IfcId>(DataEntry.Value, hookId);
				var relatedOpeningElement_6 = this.RelatedOpeningElement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var globalId_1 = target.SpawnGuid();
				var o = IfcRelVoidsElement.Spawn(target, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6);
				map.Add(IfcId, o.IfcId);
				if (targetAddOns.TryGetValue(hookId, out var addOns)) addOns.Add(o.IfcId);
				else targetAddOns.Add(hookId, new List<IfcId>() { o.IfcId });
			}
		}
		/// <summary>
		/// Fails when either reference is unset, null or listed in deprecations. On failure the
		/// object removes itself and returns IfcId.Null, otherwise it returns null. Example: a
		/// relating id found in deprecations removes the relation.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool fail = false;
			IfcId id;
			if (RelatingBuildingElement.Data == DataEntry.Value) { id = RelatingBuildingElement.Value; if(id.IsNull || deprecations.Contains(RelatingBuildingElement.Value)) fail = true; }
			else fail = true;
			if (RelatedOpeningElement.Data == DataEntry.Value) { id = RelatedOpeningElement.Value; if(id.IsNull || deprecations.Contains(RelatedOpeningElement.Value)) fail = true; }
			else fail = true;
			if (fail)
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			return null;
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content check, so two copies with different guids
		/// can share content but not data.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var o = item as IfcRelVoidsElement;
			if (o == null || GlobalId != o.GlobalId) return false;
			if (OwnerHistory != o.OwnerHistory) return false;
			return SameContent(o);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var o = item as IfcRelVoidsElement;
			if (o == null) return false;
			if (Name != o.Name) return false;
			if (Description != o.Description) return false;
			if (RelatingBuildingElement != o.RelatingBuildingElement) return false;
			if (RelatedOpeningElement != o.RelatedOpeningElement) return false;
			return true;
		}
		#region Secondary Functions

		/// <summary>
		/// Hashes the same four fields, in the same order, that SameContent compares. Objects that
		/// compare equal there therefore also share a content hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(relatingBuildingElement_5);
			crc.Add(relatedOpeningElement_6);
			return crc.Inverse;
		}
		/// <summary>
		/// Names the relating element as the owner when it is set and not null, and otherwise names
		/// none.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatingBuildingElement.Data == DataEntry.Value)
			{
				var id = RelatingBuildingElement.Value;
				if(!id.IsNull) return new[] { RelatingBuildingElement.Value };
			}
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Called as an add-on, the relating element is skipped, so the hash does not depend on
		/// which hook the relation sits on. The add-ons attached to this object are hashed as a
		/// set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			if (!callAsAddOn) ImportDeepComparison.AddDeepHash(crc, Database, RelatingBuildingElement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatedOpeningElement, addOns);
			var moves = addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			crc.Add(Database.DeepHashExpressSet(moves, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash: the same fields are compared, the relating element is skipped when
		/// called as an add-on, and the add-on lists of both sides are compared as sets at the end.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcRelVoidsElement o)) return false;
			if (!this.Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!this.Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
			if (!callAsAddOn && !this.Database.DeepEquals(RelatingBuildingElement, thisAddOns, o.Database, o.RelatingBuildingElement, itemAddOns)) return false;
			if (!this.Database.DeepEquals(RelatedOpeningElement, thisAddOns, o.Database, o.RelatedOpeningElement, itemAddOns)) return false;
			var moves = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			var compares = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherAddOn) ? otherAddOn : null;
			return this.Database.DeepEqualsExpressSet(moves, thisAddOns, o.Database, compares, itemAddOns, true);
		}
		#endregion
	}
}
