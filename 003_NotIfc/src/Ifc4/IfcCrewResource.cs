/*
 * Represents an IFC4 crew resource entity inside an IfcDatabase and handles parsing it from IFC
 * text, writing it back, copying it between databases and comparing it. Construction takes two
 * paths: the public constructor computes a CRC32 content hash and registers the entity, while the
 * private constructor takes a ready-made hash and leaves registration to the caller.
 * SpawnDeepCopyTo spawns referenced entities into the target first and then reuses a deep-equal
 * entity there if one exists, otherwise it adds a new one. ComputeContentHash, DeepHash,
 * SameContent and DeepEquals look at the same attributes from Name through PredefinedType, and all
 * of them leave out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Every inherited attribute is passed to IfcConstructionResource, and PredefinedType is the
	/// only attribute this class stores itself.
	/// </summary>
	public sealed class IfcCrewResource : IfcConstructionResource
	{
		/// <summary>
		/// An enum entry rather than an id reference, so remapping and deep comparison copy or
		/// compare it directly and never resolve it through a database.
		/// </summary>
		public readonly Entry<Ifc4.IfcCrewResourceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCrewResource;
		}

		/// <summary>
		/// Computes the content hash from the attributes and then registers the instance, so any
		/// object built through this constructor joins its database straight away.
		/// </summary>
		public IfcCrewResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<Ifc4.IfcCrewResourceTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11)) 
		{
			// Runs after the private constructor has set PredefinedType, so the object is fully
			// initialised when it is registered.
			AddToDatabase();
		}

		/// <summary>
		/// Registers nothing, which allows the unregistered probe in SpawnDeepCopyTo (null
		/// database, IfcId.Null) and lets the caller pass in a hash it has already computed.
		/// </summary>
		private IfcCrewResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<Ifc4.IfcCrewResourceTypeEnum> predefinedType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash) 
		{
			PredefinedType = predefinedType_11;
		}

		public static IfcCrewResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<Ifc4.IfcCrewResourceTypeEnum> predefinedType_11)
		{
			// Global ids must be unique per database, so a guid that is already present throws
			// before any id is allocated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCrewResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, so a database whose highest id is 41
			// gives this entity 42.
			return new IfcCrewResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
		}

		/// <summary>
		/// Parses the STEP attribute list positionally, and a field that fails to parse is replaced
		/// with a null entry rather than aborting. The returned flag is false if any field failed,
		/// yet an entity is always built and registered.
		/// </summary>
		public static (bool, IfcBase) TryCrewResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string at;
			bool success = true;
			// Index 0 is not read because the global id arrives already parsed as globalId_1, and
			// a list shorter than the index reads as "$", the STEP unset marker.
			at = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> identification_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> longDescription_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> usage_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				usage_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + at);
				// A failed collection falls back to a null entry holding the shared empty id
				// collection instead of a null reference.
				baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			at = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<IfcId> baseQuantity_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + at);
				baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			at = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(at, out Entry<Ifc4.IfcCrewResourceTypeEnum> predefinedType_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcCrewResource " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCrewResourceTypeEnum> from " + at);
				// A failed enum falls back to a null entry with the NULL enum member.
				predefinedType_11 = new Entry<Ifc4.IfcCrewResourceTypeEnum>(DataEntry.Null, Ifc4.IfcCrewResourceTypeEnum.NULL);
			}
			// Uses the public constructor, so even a partially failed parse adds the entity to the
			// database.
			return (success, new IfcCrewResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11));
		}

		/// <summary>
		/// Produces one STEP line such as "#42= IFCCREWRESOURCE(...);" with attributes in schema
		/// order. Name, Description, ObjectType, Identification and LongDescription are written
		/// through SelectToIfcString with the owning database, and the rest are written through
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCREWRESOURCE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ((OwnerHistory).ToIfcString()) + "," + (Name).SelectToIfcString(Database) + "," + (Description).SelectToIfcString(Database) + "," + (ObjectType).SelectToIfcString(Database) + "," + (Identification).SelectToIfcString(Database) + "," + (LongDescription).SelectToIfcString(Database) + "," + ((Usage).ToIfcString()) + "," + ((BaseCosts).ToIfcString()) + "," + ((BaseQuantity).ToIfcString()) + "," + ((PredefinedType).ToIfcString()) + ");";
		}

		/// <summary>
		/// PredefinedType is an enum and holds no ids, so the inherited references are the complete
		/// set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies this entity into another database by translating every id attribute through the
		/// map. GlobalId and PredefinedType are carried over unchanged.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> identification_6 = Identification.IfcIdCopy(map);
			Entry<IfcId> longDescription_7 = LongDescription.IfcIdCopy(map);
			Entry<IfcId> usage_8 = Usage.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> baseCosts_9 = BaseCosts.IfcIdCopy(map);
			Entry<IfcId> baseQuantity_10 = BaseQuantity.IfcIdCopy(map);
			// The public constructor recomputes the hash from the remapped ids and registers the
			// copy in the other database.
			new IfcCrewResource(other, newId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType);
		}

		/// <summary>
		/// Recursive deep copy: an entity that is already in the map has already been handled,
		/// which also stops repeated work on shared references.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first so that their target ids exist before this
				// entity's hash and probe are built from them.
				Entry<IfcId> o_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_longDescription_7 = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_usage_8 = Usage.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> o_baseCosts_9 = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> o_baseQuantity_10 = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the original guid unless the target already uses it, in which case the
				// target issues a new one.
				QGuid n_globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				// Hashes the remapped references, so the probe below can match candidates stored
				// in the target's own id space.
				uint thisHash = ComputeContentHash(o_name_3, o_description_4, o_objectType_5, o_identification_6, o_longDescription_7, o_usage_8, o_baseCosts_9, o_baseQuantity_10, PredefinedType);

				// The probe has a null database and IfcId.Null and is never registered; it only
				// serves the target's lookup of existing entities with matching content.
				if (target.ExistingIfcId(new IfcCrewResource(null, IfcId.Null, n_globalId_1, o_ownerHistory_2, o_name_3, o_description_4, o_objectType_5, o_identification_6, o_longDescription_7, o_usage_8, o_baseCosts_9, o_baseQuantity_10, PredefinedType, thisHash)) is IEnumerable<IfcId> enumId)
				{
					// Sorting by id makes the choice deterministic: when ids 7 and 3 both match, 3
					// is tested first and reused.
					IfcId[] orderedId = enumId.OrderBy(x => x.Id).ToArray();
					foreach (IfcId nId in orderedId)
					{
						IfcCrewResource n = (IfcCrewResource)target.GetObject(nId);
						// A hash match is not enough, so each candidate must also be deep-equal,
						// including its add-ons.
						if (DeepEquals(thisAddOns, n, targetAddOns, false))
						{
							// Reusing an existing entity returns early, so this entity's add-ons
							// are not spawned again.
							map.Add(IfcId, nId); //map found entity
							return;
						}
					}
				}
				// Uses the private constructor with the hash already computed, so registration has
				// to be done explicitly on the next line.
				IfcCrewResource item = new IfcCrewResource(target, new IfcId(target.MaxIfcId() + 1), n_globalId_1, o_ownerHistory_2, o_name_3, o_description_4, o_objectType_5, o_identification_6, o_longDescription_7, o_usage_8, o_baseCosts_9, o_baseQuantity_10, PredefinedType, thisHash);
				item.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, and each add-on then
				// receives item.IfcId as its hook.
				map.Add(IfcId, item.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list) && list != null)
				{
					// Add-on ids that resolve to no object in the source database are skipped.
					foreach (IfcBase addOn in list.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing, which matches AddOnTo returning no hosts for this class.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Full equality, which adds GlobalId and OwnerHistory to the content comparison; an object
		/// of another type is never equal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcCrewResource typedItem) return GlobalId == typedItem.GlobalId && OwnerHistory == typedItem.OwnerHistory && SameContent(typedItem);
			return false;
		}
		
		public override bool SameContent(IIfcBase item)
		{
			// Compares ids shallowly without resolving them, and BaseCosts is compared by its
			// contents through ContentEquals rather than with ==.
			if (item is IfcCrewResource typedItem) return Name == typedItem.Name && Description == typedItem.Description && ObjectType == typedItem.ObjectType && Identification == typedItem.Identification && LongDescription == typedItem.LongDescription && Usage == typedItem.Usage && BaseCosts.ContentEquals(typedItem.BaseCosts) && BaseQuantity == typedItem.BaseQuantity && PredefinedType == typedItem.PredefinedType;
			return false;
		}

		/// <summary>
		/// Feeds attributes into a CRC32 in schema order, so reordering these calls changes every
		/// stored hash and breaks lookups against hashes computed earlier.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<Ifc4.IfcCrewResourceTypeEnum> predefinedType_11)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, identification_6);
			ImportIO.Add(crc32, longDescription_7);
			ImportIO.Add(crc32, usage_8);
			ImportExtensions.Add(crc32, baseCosts_9);
			ImportIO.Add(crc32, baseQuantity_10);
			// Writes the entry state before the value, so an unset enum and a set enum produce
			// different hashes.
			crc32.Add((byte)predefinedType_11.Data);
			// The value byte is added only when a value is present, so every non-value entry
			// contributes just its state byte.
			if (predefinedType_11.Data == DataEntry.Value) crc32.Add((byte)predefinedType_11.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// The empty sequence means this entity never acts as an add-on to other entities.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Deep hash that hashes referenced entities through the database instead of their ids, so
		/// equal structures in different databases hash alike. It then folds in this entity's
		/// add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, LongDescription, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Usage, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, BaseCosts, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, BaseQuantity, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
			// An entity without add-ons, or a null dictionary, passes null, which the shared set
			// hash treats as no add-ons.
			List<IfcId> localAddOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> lst)) ? lst : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddOn, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Follows DeepHash field for field, so two objects that compare equal here also produce
		/// equal deep hashes. A null item or one of another type returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcCrewResource typedItem = item as IfcCrewResource;
			if (typedItem == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, typedItem.Database, typedItem.Identification, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, typedItem.Database, typedItem.LongDescription, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, typedItem.Database, typedItem.Usage, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, typedItem.Database, typedItem.BaseCosts, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, typedItem.Database, typedItem.BaseQuantity, itemAddOns)) return false;
			// The enum is compared directly because it references no entity.
			if (!(PredefinedType == typedItem.PredefinedType)) return false;
			List<IfcId> localAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> lst)) ? lst : null;
			List<IfcId> typedAddOn = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> typedList)) ? typedList : null;
			// Add-on sets are compared last, each looked up under its own object's id in its own
			// dictionary, so add-ons are matched across the two databases.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, localAddOn, thisAddOns, typedItem.Database, typedAddOn, itemAddOns, true);
		}

	}
}
