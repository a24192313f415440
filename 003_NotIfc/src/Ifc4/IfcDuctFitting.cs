/*
 * Represents one duct fitting record in an in-memory IFC database: the inherited product fields
 * plus a predefined-type enum. Instances come from Spawn for new objects, from
 * TryDuctFittingFromIfcString while parsing a STEP record, or from the copy methods that rebuild
 * the object in another database through an old-to-new id map. The public constructor computes a
 * content hash over every field except GlobalId and OwnerHistory and then registers the object;
 * the private constructor only stores fields. Comparison has three levels: SameContent checks the
 * hashed fields, SameData adds identity fields, and DeepHash with DeepEquals follow references and
 * add-on lists across databases.
 */
namespace NotIfc.Ifc4
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;

	#pragma warning restore 0219
	#pragma warning restore 1591
	#pragma warning disable CS0659, CS0661

	/// <summary>
	/// A distribution flow element that forms a junction or transition between duct segments in an air distribution system.
	/// </summary>
	public sealed class IfcDuctFitting : IfcFlowFitting
	{
		/// <summary>
		/// Identifies the predefined types of duct fitting from which the type required may be set.
		/// </summary>
		public readonly Entry<IfcDuctFittingTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDuctFitting;
		}
		/// <summary>
		/// Chains to the private constructor with a freshly computed content hash, so every object
		/// built this way carries a hash that matches its own fields before it is registered.
		/// </summary>
		public IfcDuctFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctFittingTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Registration runs only after the chained constructor has stored all fields,
			// including PredefinedType.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, which lets SpawnDeepCopyTo build an unregistered probe
		/// with a null database and register the real copy explicitly.
		/// </summary>
		private IfcDuctFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctFittingTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcDuctFitting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctFittingTypeEnum> predefinedType_9)
		{
			// Guids must be unique per database; a duplicate aborts before any id is allocated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception($"IfcDuctFitting.Spawn : database already contains guid {globalId_1.IfcGuid}");

			// The new id is one past the current maximum; for example, a database whose highest id
			// is 120 gets a fitting with id 121.
			return new IfcDuctFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		public static (bool, IfcBase) TryDuctFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool convertOk = true;
			// Index 0 is not read here because the guid arrives already parsed as globalId_1. A
			// list that is too short yields "$", the STEP token for an unset value, so missing
			// trailing fields are parsed as unset rather than throwing.
			string part = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> ownerHistory_2))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				// On a parse failure the field becomes a null entry and the flag drops to false,
				// so the remaining fields are still read and every bad field gets its own error
				// message.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> name_3))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> description_4))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> objectType_5))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> objectPlacement_6))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> representation_7))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> tag_8))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {part}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			part = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(part, out Entry<IfcDuctFittingTypeEnum> predefinedType_9))
			{
				convertOk = false;
				Messages.Handle(Messages.Type.Error, $"IfcDuctFitting {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcDuctFittingTypeEnum> from {part}");
				// The enum field falls back to a null entry holding the NULL member, matching how
				// the id fields fall back.
				predefinedType_9 = new Entry<IfcDuctFittingTypeEnum>(DataEntry.Null, IfcDuctFittingTypeEnum.NULL);
			}
			// The object is built and registered through the public constructor even when some
			// fields failed; the caller decides what to do using the returned flag.
			return (convertOk, new IfcDuctFitting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		public override string ToString()
		{
			// Writes fields in the same order the parser reads them. Select-typed fields go
			// through SelectToIfcString with the database, while plain references and the enum use
			// ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCDUCTFITTING(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Rebuilds the object under the same IfcId and GlobalId through the public
			// constructor, which registers it again; a null id becomes a null entry rather than a
			// value entry pointing at a null id.
			return new IfcDuctFitting(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum, not a reference, so this type adds no ids beyond the
			// inherited ones.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies without searching for duplicates: every id is translated through the map, while
		/// GlobalId and PredefinedType are kept as they are. The public constructor registers the
		/// copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcSelectId_1 = IfcId.IfcIdCopy(map);
			var newIfcSelectId_2 = OwnerHistory.IfcIdCopy(map);
			var newIfcSelectId_3 = Name.IfcIdCopy(map);
			var newIfcSelectId_4 = Description.IfcIdCopy(map);
			var newIfcSelectId_5 = ObjectType.IfcIdCopy(map);
			var newIfcSelectId_6 = ObjectPlacement.IfcIdCopy(map);
			var newIfcSelectId_7 = Representation.IfcIdCopy(map);
			var newIfcSelectId_8 = Tag.IfcIdCopy(map);
			new IfcDuctFitting(other, newIfcSelectId_1, GlobalId, newIfcSelectId_2, newIfcSelectId_3, newIfcSelectId_4, newIfcSelectId_5, newIfcSelectId_6, newIfcSelectId_7, newIfcSelectId_8, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
		{
			// Objects already in the map have been copied or matched before, so repeated calls do
			// nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned into the target first, so their target ids are
				// known before this object's hash and probe are built.
				var newIfcSelectId_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				var newIfcSelectId_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				var newIfcSelectId_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				var newIfcSelectId_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				var newIfcSelectId_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
				var newIfcSelectId_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
				var newIfcSelectId_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid unless the target already uses it, in which case a fresh
				// one is taken.
				var newGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				// The hash is computed from the translated ids, so it is comparable with hashes of
				// objects already in the target.
				var newContentHash = ComputeContentHash(newIfcSelectId_3, newIfcSelectId_4, newIfcSelectId_5, newIfcSelectId_6, newIfcSelectId_7, newIfcSelectId_8, PredefinedType);
				// The probe has a null database and is built with the private constructor, so it
				// is only used as a lookup key and never registered.
				var candidates = target.ExistingIfcId(new IfcDuctFitting(null, IfcId.Null, newGlobalId, newIfcSelectId_2, newIfcSelectId_3, newIfcSelectId_4, newIfcSelectId_5, newIfcSelectId_6, newIfcSelectId_7, newIfcSelectId_8, PredefinedType, newContentHash));
				IfcDuctFitting newObject_1;
				if (candidates != null)
				{
					// Candidates are tried in ascending id order, so when several are deep-equal
					// the lowest id is always reused.
					var compareQueue_1 = candidates.OrderBy( x => x.Id);
					foreach (var candidateIfcId_1 in compareQueue_1)
					{
						var candidate = (IfcDuctFitting)target.GetObject(candidateIfcId_1);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							// A match is reused instead of creating a duplicate. The method
							// returns at once, so this object's add-ons are not spawned onto the
							// reused candidate.
							map.Add(IfcId, candidateIfcId_1);
							return;
						}
					}
				}
				// The id is one past the target's current maximum. Registration is explicit
				// because the private constructor skips it.
				newObject_1 = new IfcDuctFitting(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, newIfcSelectId_2, newIfcSelectId_3, newIfcSelectId_4, newIfcSelectId_5, newIfcSelectId_6, newIfcSelectId_7, newIfcSelectId_8, PredefinedType, newContentHash);
				newObject_1.AddToDatabase();
				// The map entry is added before add-ons are spawned, so they can resolve this
				// object through the map.
				map.Add(IfcId, newObject_1.IfcId);
				// Each add-on hooked to this object is spawned into the target and attached to the
				// new id; add-on ids the source database no longer resolves are skipped.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && null != addOns)
				{
					foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => null != x))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject_1.IfcId);
				}
			}
		}

		/// <summary>
		/// Does nothing here, because AddOnTo returns no hooks for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match, since those two
		/// fields are left out of the content hash.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			if (!(item is IfcDuctFitting realItem))
				return false;
			if (GlobalId != realItem.GlobalId)
				return false;
			if (OwnerHistory != realItem.OwnerHistory)
				return false;
			return SameContent(realItem);
		}

		/// <summary>
		/// Compares exactly the fields that feed ComputeContentHash, so objects that compare equal
		/// here also produce equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (!(item is IfcDuctFitting realItem))
				return false;
			if (Name != realItem.Name)
				return false;
			if (Description != realItem.Description)
				return false;
			if (ObjectType != realItem.ObjectType)
				return false;
			if (ObjectPlacement != realItem.ObjectPlacement)
				return false;
			if (Representation != realItem.Representation)
				return false;
			if (Tag != realItem.Tag)
				return false;
			if (PredefinedType != realItem.PredefinedType)
				return false;
			return true;
		}

		/// <summary>
		/// Adds the enum's state byte on every call and its value byte only when the state is
		/// Value. An unset field and a set field therefore always hash differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctFittingTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_9.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns the IfcSelect that the current object value is coupled to. The expectation is the addOnTo is set only as part of object construction and any later
		/// changes will require a rebuild. OwnerHistory and DeepHashes are computed without knowledge of this.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// A duct fitting never hooks onto another object, so the sequence is always empty.
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes the referenced objects' contents through AddDeepHash rather than their raw ids,
		/// then adds the enum the same way ComputeContentHash does, and finally adds a hash of this
		/// object's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			// A null dictionary or a missing entry both give a null list, which is then hashed as
			// this object's add-on set.
			var newList_12 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list_12) ? list_12 : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, newList_12, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Each reference is resolved in its own database, so two fittings in different databases
		/// can compare equal even when their ids differ. The checks stop at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcDuctFitting typedItem))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
				return false;
			// The enum entries are compared directly because they hold values, not references to
			// resolve.
			if (PredefinedType != typedItem.PredefinedType)
				return false;
			var newList_12 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>  list_12) ? list_12 : null;
			var newList_34 = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var list_34) ? list_34 : null;
			// The two objects are equal only if their add-on sets, each looked up under its own
			// id, are also deep-equal.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, newList_12, thisAddOns, typedItem.Database, newList_34, itemAddOns, true);
		}
	}
}
