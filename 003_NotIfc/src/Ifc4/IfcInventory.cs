/*
 * Models an inventory group entity inside an in-memory IFC model database, with six attributes of
 * its own on top of the group attributes kept by the base class. The public constructor computes a
 * content hash and registers the object in its database; Spawn, text import and AddCopyTo all
 * create entities through it. SpawnDeepCopyTo copies referenced entities into a target database
 * first, then reuses an equal existing entity or creates and registers a new one. SameData and
 * SameContent compare stored values directly, while DeepHash and DeepEquals follow references and
 * add-on lists, so entities in different databases can be compared.
 */
#pragma warning disable IDE1006 // Naming Styles, worries about underscore use, underscore hopefully unique
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4
{
using Ifc4;
	/// <summary>
	/// Each field is an immutable Entry whose Data state says whether Value is meaningful;
	/// ReferencedIfcIds and the hashes only read Value when Data is DataEntry.Value.
	/// </summary>
	public sealed class IfcInventory : IfcGroup

	{
		/// <summary>
		/// An enum, not a reference, so both copy paths pass it through unchanged and the hashes
		/// add it as a byte.
		/// </summary>
		public readonly Entry<IfcInventoryTypeEnum> PredefinedType;
		/// <summary>
		/// Parsed with the select parser and written with SelectToIfcString, unlike CurrentValue
		/// and OriginalValue, which use the plain forms.
		/// </summary>
		public readonly Entry<IfcId> Jurisdiction;
		/// <summary>
		/// Compared and hashed with the set helpers (ContentEqualsExpressSet, AddExpressSet) rather
		/// than with plain equality like the single-valued fields.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> ResponsiblePersons;
		public readonly Entry<IfcId> LastUpdateDate;
		public readonly Entry<IfcId> CurrentValue;
		public readonly Entry<IfcId> OriginalValue;
		public override IfcClassId ClassId() => IfcClassId.IfcInventory;
		/// <summary>
		/// The hash is built only from the content attributes, leaving out globalId and
		/// ownerHistory, which matches the split between SameContent and SameData; every object
		/// built through this constructor is added to the given database.
		/// </summary>
		public IfcInventory(IfcDatabase database
		, IfcId id
		, QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcInventoryTypeEnum> predefinedType_6
		, Entry<IfcId> jurisdiction_7
		, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8
		, Entry<IfcId> lastUpdateDate_9
		, Entry<IfcId> currentValue_10
		, Entry<IfcId> originalValue_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11))

		{
			// Runs after the private constructor has assigned every field, so the database
			// receives a fully populated object.
			AddToDatabase();
		}
		/// <summary>
		/// Does no registration. SpawnDeepCopyTo relies on this both for a lookup probe with a null
		/// database and for a copy it registers itself.
		/// </summary>
		private IfcInventory(IfcDatabase database
		, IfcId id
		, QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcInventoryTypeEnum> predefinedType_6
		, Entry<IfcId> jurisdiction_7
		, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8
		, Entry<IfcId> lastUpdateDate_9
		, Entry<IfcId> currentValue_10
		, Entry<IfcId> originalValue_11
		, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)

		{
			PredefinedType = predefinedType_6;
			Jurisdiction = jurisdiction_7;
			ResponsiblePersons = responsiblePersons_8;
			LastUpdateDate = lastUpdateDate_9;
			CurrentValue = currentValue_10;
			OriginalValue = originalValue_11;
		}
		public static IfcInventory Spawn(IfcDatabase db
		, QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcInventoryTypeEnum> predefinedType_6
		, Entry<IfcId> jurisdiction_7
		, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8
		, Entry<IfcId> lastUpdateDate_9
		, Entry<IfcId> currentValue_10
		, Entry<IfcId> originalValue_11)
		{
			// A duplicate guid throws instead of returning null, so callers must check or catch.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcInventory.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, e.g. MaxIfcId 41 gives 42; the public
			// constructor then adds the entity to db.
			return new IfcInventory(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11);
		}
		/// <summary>
		/// Index 0 of data is not read here; the guid arrives already parsed as globalId_1, and
		/// indices 1 to 10 map in order to the remaining attributes. A failed attribute is logged
		/// and replaced by a Null entry, and parsing goes on, so every bad value is reported in one
		/// pass.
		/// </summary>
		public static (bool parseSucceeded, IfcBase result) TryInventoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var parseSucceeded = true;
			// A short list substitutes "$" for each missing trailing attribute, e.g. with Count 6
			// indices 6 to 10 all get "$" instead of throwing an index exception.
			var s = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcInventoryTypeEnum> predefinedType_6))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcInventoryTypeEnum> from " + s);
				// The enum fallback is the NULL member paired with DataEntry.Null.
				predefinedType_6 = new Entry<IfcInventoryTypeEnum>(DataEntry.Null, IfcInventoryTypeEnum.NULL);
			}
			s = 6 < data.Count ? data[6] : "$";
			// Jurisdiction alone is parsed with the database passed in, through the select parser.
			if(!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> jurisdiction_7))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				jurisdiction_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The fallback is an empty collection rather than null, so the set helpers later
				// receive a list.
				responsiblePersons_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> lastUpdateDate_9))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				lastUpdateDate_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 9 < data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> currentValue_10))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				currentValue_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 10 < data.Count ? data[10] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> originalValue_11))
			{
				parseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				originalValue_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The entity is built, and through the public constructor registered, even when
			// parseSucceeded is false; the flag is how the caller learns of failures.
			return (parseSucceeded, new IfcInventory(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11));
		}
		public override string ToString()
		{
			// Attributes are written in the same positional order that TryInventoryFromIfcString
			// reads them.
			return IfcId.ToIfcString() + "= IFCINVENTORY(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + "," + Jurisdiction.SelectToIfcString(Database) + "," + ResponsiblePersons.ToIfcString() + "," + LastUpdateDate.SelectToIfcString(Database) + "," + CurrentValue.ToIfcString() + "," + OriginalValue.ToIfcString() + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first; only entries holding a value with a non-null id are
			// yielded, and null ids inside ResponsiblePersons are skipped. PredefinedType holds no
			// reference and is not listed.
			foreach(var i in base.ReferencedIfcIds()) yield return i;
				if(Jurisdiction.Data == DataEntry.Value && !Jurisdiction.Value.IsNull) yield return Jurisdiction.Value;
				if(ResponsiblePersons.Data == DataEntry.Value && ResponsiblePersons.Value != null) foreach(var i in ResponsiblePersons.Value.Where(id => !id.IsNull)) yield return i;
				if(LastUpdateDate.Data == DataEntry.Value && !LastUpdateDate.Value.IsNull) yield return LastUpdateDate.Value;
				if(CurrentValue.Data == DataEntry.Value && !CurrentValue.Value.IsNull) yield return CurrentValue.Value;
				if(OriginalValue.Data == DataEntry.Value && !OriginalValue.Value.IsNull) yield return OriginalValue.Value;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, this entity's own included, is translated through map by IfcIdCopy;
			// GlobalId and PredefinedType are carried over unchanged, and the public constructor
			// registers the result in other.
			var id = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var jurisdiction_7 = Jurisdiction.IfcIdCopy(map);
			var responsiblePersons_8 = ResponsiblePersons.IfcIdCopy(map);
			var lastUpdateDate_9 = LastUpdateDate.IfcIdCopy(map);
			var currentValue_10 = CurrentValue.IfcIdCopy(map);
			var originalValue_11 = OriginalValue.IfcIdCopy(map);
			new IfcInventory(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, PredefinedType, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already mapped is not copied again, which also ends recursion when several
			// entities share a reference.
			if(map.ContainsKey(IfcId)) return;
			// References are spawned first so their target ids are known before this entity's hash
			// and lookup probe are built.
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var jurisdiction_7 = Jurisdiction.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var responsiblePersons_8 = ResponsiblePersons.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var lastUpdateDate_9 = LastUpdateDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var currentValue_10 = CurrentValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var originalValue_11 = OriginalValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the guid unless the target already uses it, in which case a fresh one is
			// drawn.
			var globalId_1 = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
			// Computed once and reused for both the probe and the real copy.
			var tempContentHash = ComputeContentHash(name_3, description_4, objectType_5, PredefinedType, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11);
			// A throwaway probe with a null database and Null id, built with the private
			// constructor so it is never registered; it serves only as the lookup key for
			// ExistingIfcId.
			var exists = target.ExistingIfcId(new IfcInventory(
				null,
				IfcId.Null,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				PredefinedType,
				jurisdiction_7,
				responsiblePersons_8,
				lastUpdateDate_9,
				currentValue_10,
				originalValue_11,
				tempContentHash));
			// Candidates are tried in ascending id order, so when several match, the lowest id
			// wins every time.
			if(exists != null)
				foreach(var id in exists.OrderBy(x => x.Id))
				{
					var item = (IfcInventory)target.GetObject(id);
					// Candidates found in the target are confirmed with DeepEquals against this
					// entity, using each side's own add-on table.
					if(DeepEquals(thisAddOns, item, targetAddOns, false))
					{
						// Reusing an existing entity only records the mapping; this entity's
						// add-ons are not spawned on this path.
						map.Add(this.IfcId, id);
						return;
					}
				}
			//Not existing, create
			var copy = new IfcInventory(target
			, new IfcId(target.MaxIfcId() + 1)
			, globalId_1
			, ownerHistory_2
			, name_3
			, description_4
			, objectType_5
			, PredefinedType
			, jurisdiction_7
			, responsiblePersons_8
			, lastUpdateDate_9
			, currentValue_10
			, originalValue_11
			, tempContentHash);
			// Needed because the private constructor does not register the copy.
			copy.AddToDatabase();
			// Recorded before add-ons are spawned, so an add-on that leads back here hits the
			// early return at the top instead of copying this entity again.
			map.Add(this.IfcId, copy.IfcId);
			{
				// Add-on ids are resolved in the source database, ids that resolve to nothing are
				// skipped, and each add-on is attached with the new copy's id as its hook.
				if(thisAddOns.TryGetValue(this.IfcId, out var other) && other != null)
				{
					foreach(var item in other.Select(id => this.Database.GetObject(id)).Where(x => x != null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing, consistent with AddOnTo returning no hooks for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public override bool SameData(IIfcBase item)
		{
			// Adds guid and owner history checks on top of SameContent.
			if(item == null) return false;
			if(!(item is IfcInventory i)) return false;
			if(this.GlobalId != i.GlobalId) return false;
			if(this.OwnerHistory != i.OwnerHistory) return false;
			return SameContent(i);
		}
		public override bool SameContent(IIfcBase item)
		{
			// Checks the same attributes that ComputeContentHash covers, with ResponsiblePersons
			// compared through the set helper.
			if(item == null) return false;
			if(!(item is IfcInventory i)) return false;
			if(this.Name != i.Name) return false;
			if(this.Description != i.Description) return false;
			if(this.ObjectType != i.ObjectType) return false;
			if(this.PredefinedType != i.PredefinedType) return false;
			if(this.Jurisdiction != i.Jurisdiction) return false;
			if(!ImportExtensions.ContentEqualsExpressSet(this.ResponsiblePersons, i.ResponsiblePersons)) return false;
			if(this.LastUpdateDate != i.LastUpdateDate) return false;
			if(this.CurrentValue != i.CurrentValue) return false;
			if(this.OriginalValue != i.OriginalValue) return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcInventoryTypeEnum> predefinedType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9, Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11)
		{
			// PredefinedType adds its state byte and then its value byte only when present, so an
			// absent value and a present one hash differently even if their value bytes match.
			var hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add((byte)predefinedType_6.Data);
			if(predefinedType_6.Data == DataEntry.Value) hash.Add((byte)predefinedType_6.Value);
			hash.Add(jurisdiction_7);
			hash.AddExpressSet(responsiblePersons_8);
			hash.Add(lastUpdateDate_9);
			hash.Add(currentValue_10);
			hash.Add(originalValue_11);
			// The result is the accumulator's Inverse, not a raw running value.
			return hash.Inverse;
		}
			/// <summary>
			/// Returns no hooks, so this entity is never attached as an add-on to another.
			/// </summary>
			public override IEnumerable<IfcId> AddOnTo()
			{
				//never add-on
				return Enumerable.Empty<IfcId>();
			}
		/// <summary>
		/// Follows the same attribute order as ComputeContentHash, but references are hashed
		/// through the entities they point to in this database, so equal content under different
		/// ids hashes alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(this.Database, this.Name, addOns);
			hash.AddDeepHash(this.Database, this.Description, addOns);
			hash.AddDeepHash(this.Database, this.ObjectType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			hash.AddDeepHash(this.Database, this.Jurisdiction, addOns);
			hash.AddDeepHashExpressSet(this.Database, ResponsiblePersons, addOns);
			hash.AddDeepHash(this.Database, this.LastUpdateDate, addOns);
			hash.AddDeepHash(this.Database, this.CurrentValue, addOns);
			hash.AddDeepHash(this.Database, this.OriginalValue, addOns);
			//add ons
			var tmp0 = addOns != null && addOns.TryGetValue(this.IfcId, out var v0) ? v0 : null;
			// A missing add-on list is passed as null; the add-on set of this entity is hashed
			// with the add-on flag set to true.
			hash.Add(this.Database.DeepHashExpressSet(tmp0, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// References are compared as entities across the two databases rather than as raw ids, so
		/// a copy with different ids can match; PredefinedType is compared directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcInventory i)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
			if(this.PredefinedType != i.PredefinedType) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, Jurisdiction, thisAddOns, i.Database, i.Jurisdiction, itemAddOns)) return false;
			if(!this.Database.DeepEqualsExpressSet(this.ResponsiblePersons, thisAddOns, i.Database, i.ResponsiblePersons, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, LastUpdateDate, thisAddOns, i.Database, i.LastUpdateDate, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, CurrentValue, thisAddOns, i.Database, i.CurrentValue, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(this.Database, OriginalValue, thisAddOns, i.Database, i.OriginalValue, itemAddOns)) return false;
			//add ons
			var tmp0 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var v0) ? v0 : null;
			// Each side's add-ons are looked up with that side's own id in its own table before
			// the two lists are compared as sets.
			var tmp1 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var v1) ? v1 : null;
			return this.Database.DeepEqualsExpressSet(tmp0, thisAddOns, i.Database, tmp1, itemAddOns, true);
		}
	}
}
#pragma warning restore IDE1006 // Naming Styles
