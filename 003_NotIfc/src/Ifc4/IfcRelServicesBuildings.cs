/*
 * Models a relationship that links one system id to a collection of building ids, held in an
 * IfcDatabase. Instances come from Spawn, which takes the next free id, from parsing a list of
 * string parameters, or from copying into another database. The public constructor registers every
 * instance it builds. The private constructor only fills fields: deep copy uses it for a throwaway
 * lookup probe and for a copy it then registers itself. A content hash over Name, Description,
 * RelatingSystem and the building set is fixed at construction and lets deep copy reuse an equal
 * instance already in the target. RespawnRelationship drops or rebuilds the instance when
 * referenced ids are deprecated.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcRelServicesBuildings : IfcRelConnects
	{
		// attributes
		public readonly Entry<IfcId> RelatingSystem;
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedBuildings;

		public override IfcClassId ClassId() { return IfcClassId.IfcRelServicesBuildings; }

		/// <summary>
		/// Computes the content hash from the attributes, then registers the finished object with
		/// its database through AddToDatabase. Every caller that uses this constructor therefore
		/// adds an object as a side effect.
		/// </summary>
		public IfcRelServicesBuildings(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6) 
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6, ComputeContentHash(name_3, description_4, relatingSystem_5, relatedBuildings_6))
		{
			 AddToDatabase();
		}

		/// <summary>
		/// Stores the fields and passes the precomputed hash to the base class but does not
		/// register the object. The caller must call AddToDatabase itself if the object is to be
		/// kept.
		/// </summary>
		private IfcRelServicesBuildings(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6, uint contentHash) 
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingSystem = relatingSystem_5;
			RelatedBuildings = relatedBuildings_6;
		}

		/// <summary>
		/// Builds and registers a new instance whose id is one above the database's current
		/// maximum. For example, if the largest id is 40, the new instance gets 41.
		/// </summary>
		public static IfcRelServicesBuildings Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6)
		{
			// A GlobalId must appear at most once per database, so a GUID that is already present
			// throws before anything is created.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelServicesBuildings.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelServicesBuildings(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6);
		}

		/// <summary>
		/// Reads parameters #2 to #6 from data[1] to data[5]; the GlobalId arrives already parsed
		/// as globalId_1. Any parse failure is logged, replaced with a Null entry and recorded in
		/// noErrors, and parsing goes on. The instance is always constructed and registered, even
		/// when noErrors is false.
		/// </summary>
		public static (bool noErrors, IfcBase instance) TryRelServicesBuildingsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool noErrors = true;
			string parameter;
			// parse parameter #2 : OwnerHistory from string IfcRelServicesBuildings.OwnerHistory
			parameter = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> ownerHistory))
			{
				noErrors = false;
				Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// parse parameter #3 : Name from string IfcRelServicesBuildings.Name
			parameter = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> name))
			{
				noErrors = false;
				Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// parse parameter #4 : Description from string IfcRelServicesBuildings.Description
			parameter = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> description))
			{
				noErrors = false;
				Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// parse parameter #5 : RelatingSystem from string IfcRelServicesBuildings.RelatingSystem
			parameter = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> relatingSystem))
			{
				noErrors = false;
				Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				relatingSystem = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// parse parameter #6 : RelatedBuildings from string IfcRelServicesBuildings.RelatedBuildings
			parameter = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<ReadOnlyCollection<IfcId>> relatedBuildings))
			{
				noErrors = false;
				Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parameter);
				// The fallback uses an empty collection rather than null for the value.
				relatedBuildings = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (noErrors, new IfcRelServicesBuildings(database, id, globalId_1, ownerHistory, name, description, relatingSystem, relatedBuildings));
		}

		/// <summary>
		/// Writes the attributes in the order they are parsed. Name and Description go through
		/// SelectToIfcString with the database, while the other attributes use plain ToIfcString.
		/// </summary>
		public override string ToString() 
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRELSERVICESBUILDINGS(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatingSystem) + "," +
				ImportIO.ToIfcString(RelatedBuildings) + 
			");";
		}

		/// <summary>
		/// Returns Value without checking Data, so a Null RelatingSystem entry gives back whatever
		/// id that entry holds.
		/// </summary>
		public override IfcId GetRelatingObjectId() { return RelatingSystem.Value; }

		/// <summary>
		/// Yields ids only when the set is present and non-null, and skips null ids inside it.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedBuildings.Data == DataEntry.Value && RelatedBuildings.Value != null)
			{
				foreach (IfcId id1 in RelatedBuildings.Value.Where(id => !id.IsNull))
				{
					yield return id1;
				}
			}
		}

		/// <summary>
		/// Yields the base class references first, then RelatingSystem if it holds a non-null id,
		/// then each non-null building id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId item in base.ReferencedIfcIds()) yield return item;
			if (RelatingSystem.Data == DataEntry.Value)
			{
				IfcId id1 = RelatingSystem.Value;
				if (!id1.IsNull) yield return RelatingSystem.Value;
			}
			if (RelatedBuildings.Data == DataEntry.Value && RelatedBuildings.Value != null)
			{
				foreach (IfcId id1 in RelatedBuildings.Value.Where(id => !id.IsNull))
				{
					yield return id1;
				}
			}
		}

		/// <summary>
		/// Rebuilds the object in the other database with every id, including its own, translated
		/// through map, and keeps the same GlobalId. The public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId iD = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> relatingSystem = RelatingSystem.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> relatedBuildings = RelatedBuildings.IfcIdCopy(map);
			new IfcRelServicesBuildings(other, iD, GlobalId, ownerHistory, name, description, relatingSystem, relatedBuildings);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Returns at once if this object is already in map, so a shared reference is copied
			// only once.
			if (map.ContainsKey(this.IfcId)) return;
			// Copies the referenced objects first so that their target ids are available to the
			// new instance.
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> relatingSystem = RelatingSystem.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> relatedBuildings = RelatedBuildings.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the original GlobalId unless the target already uses it, in which case a new
			// GUID is issued.
			QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : (GlobalId);
			uint contentHash = ComputeContentHash(name, description, relatingSystem, relatedBuildings);
			// search in existing IfcRelServicesBuildings
			IEnumerable<IfcId> existingId = target.ExistingIfcId(new IfcRelServicesBuildings(null, IfcId.Null, globalId_1, ownerHistory, name, description, relatingSystem, relatedBuildings, contentHash));
			if (existingId != null)
			{
				// Checks candidates in ascending id order, so when several match, the lowest id is
				// the one reused.
				foreach (IfcId iFCRECdb in existingId.OrderBy(x => x.Id))
				{
					IfcRelServicesBuildings iFCREC = (IfcRelServicesBuildings)target.GetObject(iFCRECdb);
					if (DeepEquals(thisAddOns, iFCREC, targetAddOns, false))
					{
						map.Add(this.IfcId, iFCRECdb);
						return;
					}
				}
			}
			// Reuses the hash computed above, then registers the object explicitly because the
			// private constructor does not.
			IfcRelServicesBuildings created = new IfcRelServicesBuildings(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory, name, description, relatingSystem, relatedBuildings, contentHash);
			created.AddToDatabase();
			// The map entry is added before the add-ons are copied, so they can resolve this
			// object's new id.
			map.Add(this.IfcId, created.IfcId);
			// Add-ons recorded for this id are copied and hooked onto the newly created object.
			if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnIds) && thisAddOnIds != null)
			{
				foreach (IfcBase item in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
				{
					item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			/// don't copy self as AddOn
		}

		/// <summary>
		/// Returns IfcId.Null if the object was removed, null if nothing changed, or the new id if
		/// it was rebuilt. For example, with buildings [#5, #6] and deprecations {#6}, the object
		/// is rebuilt with [#5]. With deprecations {#5, #6}, it is removed.
		/// </summary>
		public override Nullable<IfcId> RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// if important data has been removed, the relationship is deprecated
			if (RelatingSystem.Data != DataEntry.Value || RelatingSystem.Value.IsNull || deprecations.Contains(RelatingSystem.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			bool modified = false;
			// An absent, null or empty building set makes the relationship meaningless, and so
			// does one whose members are all deprecated.
			if (RelatedBuildings.Data != DataEntry.Value || RelatedBuildings.Value == null || RelatedBuildings.Value.Count == 0 || RelatedBuildings.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			Entry<ReadOnlyCollection<IfcId>> respawnRelatedBuildings = RelatedBuildings;
			if (RelatedBuildings.Value.Any(id => deprecations.Contains(id)))
			{
				respawnRelatedBuildings = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedBuildings.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				modified = true;
			}
			// No deprecated building was found, so the object stays as it is.
			if (!modified) return null;
			// respawn relationship
			Database.RemoveObject(IfcId);
			// The old object is removed before the replacement is created, so the database never
			// holds two instances with the same GlobalId at once. The replacement gets a fresh id
			// above the current maximum.
			IfcRelServicesBuildings respawn = new IfcRelServicesBuildings(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingSystem, respawnRelatedBuildings);
			return respawn.IfcId;
		}

		public override bool SameData(IIfcBase item)
		{
			// Adds GlobalId and OwnerHistory to the checks made by SameContent.
			if (item is IfcRelServicesBuildings other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory) return this.SameContent(other);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// Compares the same four attributes that go into the content hash. The building
			// collections are compared with the set comparison.
			if (item is IfcRelServicesBuildings other && this.Name == other.Name && this.Description == other.Description && this.RelatingSystem == other.RelatingSystem && (this.RelatedBuildings.ContentEqualsExpressSet(other.RelatedBuildings))) return true;
			return false;
		}

		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so copies that differ only in those attributes
		/// hash the same. This is what lets deep copy find reuse candidates.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(relatingSystem_5);
			crc.AddExpressSet(relatedBuildings_6);
			return crc.Inverse;
		}

		/// <summary>
		/// This type hooks onto no other object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes the referenced objects deeply rather than by id, then adds a set hash of the
		/// add-ons this object claims. Equal structures in different databases therefore hash
		/// alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingSystem, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedBuildings, addOns);
			// The add-on list is null when the map is null or has no entry for this id.
			var e = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> claimedIds) ? claimedIds : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, e, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares attribute by attribute across the two databases, following references, and
		/// stops at the first mismatch. It then compares the add-ons of both objects as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcRelServicesBuildings other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingSystem, thisAddOns, other.Database, other.RelatingSystem, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedBuildings, thisAddOns, other.Database, other.RelatedBuildings, itemAddOns)) return false;
			var e1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> e3) ? e3 : null;
			var e2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> e4) ? e4 : null;
			bool restAreEqual = SharedDeepComparison.DeepEqualsExpressSet(Database, e1, thisAddOns, other.Database, e2, itemAddOns, true);
			return restAreEqual;
		}
	}
}
