/*
 * Represents one air-to-air heat recovery type entity: an enum-valued PredefinedType plus the
 * attributes held by the base class, bound to an IfcDatabase. Instances come from the public
 * constructor (which computes a content hash and registers the entity), from Spawn (fresh id,
 * unique guid), from parsing a list of attribute strings, or from copying into another database.
 * AddCopyTo remaps ids through a shared map. SpawnDeepCopyTo first copies everything this entity
 * references, then reuses a deep-equal entity already in the target before creating a new one.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals all read the same attributes in the
 * same order, with guid and owner history left out of the content-based ones.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using MappingDictionary = System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId>;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// The only attribute declared here is PredefinedType; every other attribute, the id and the
	/// database come from the base type.
	/// </summary>
	public sealed class IfcAirToAirHeatRecoveryType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// An enum entry, not a reference, so it is never remapped when copying and is compared
		/// with == rather than resolved through a database.
		/// </summary>
		public readonly Entry<IfcAirToAirHeatRecoveryTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcAirToAirHeatRecoveryType; }

		/// <summary>
		/// The content hash is built from attributes 3 to 10 only, so entities differing just in
		/// guid or owner history hash alike. AddToDatabase runs after the full constructor chain,
		/// so the entity is registered only once PredefinedType is set.
		/// </summary>
		public IfcAirToAirHeatRecoveryType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the entity. SpawnDeepCopyTo uses it both for an unregistered probe
		/// object and for a real copy that it then adds explicitly.
		/// </summary>
		private IfcAirToAirHeatRecoveryType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// The new id is one past the database's current maximum, e.g. a maximum of 41 gives id 42.
		/// A guid already present throws instead of creating a second entity with it.
		/// </summary>
		public static IfcAirToAirHeatRecoveryType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcAirToAirHeatRecoveryType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcAirToAirHeatRecoveryType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attributes from data starting at index 1; index 0 is not read because the guid
		/// arrives separately as globalId_1. Parsing does not stop at the first bad field: each
		/// failure logs an error, clears success and substitutes a null entry, so the caller gets
		/// every problem reported and still receives an entity.
		/// </summary>
		public static (bool, IfcBase) TryAirToAirHeatRecoveryTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string item;

			// A list shorter than needed is padded with "$" one field at a time. For example, with
			// 5 items, indexes 5 to 9 are all read as "$".
			item = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				// Collection attributes fall back to an empty collection rather than IfcId.Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> elementType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecoveryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAirToAirHeatRecoveryTypeEnum> from " + item);
				predefinedType_10 = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, IfcAirToAirHeatRecoveryTypeEnum.NULL);
			}
			// Uses the registering constructor, so the entity is added to the database even when
			// success is false.
			IfcBase ifcEntity = new IfcAirToAirHeatRecoveryType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

			return (success, ifcEntity);
		}

		/// <summary>
		/// Writes attributes in declaration order. The select-typed ones (Name, Description,
		/// ApplicableOccurrence, Tag, ElementType) are formatted with the database, while
		/// OwnerHistory and the two collections are formatted directly.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCAIRTOAIRHEATRECOVERYTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

		#region IIfcItem
		/// <summary>
		/// PredefinedType holds no ids, so the base list is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		/// <summary>
		/// Keeps GlobalId and PredefinedType unchanged and maps this id and every referenced id
		/// through map. The copy is built with the registering constructor, so creating it adds it
		/// to other.
		/// </summary>
		public override void AddCopyTo(MappingDictionary map, IfcDatabase other)
		{
			var this_copy = this.IfcId.IfcIdCopy(map);
			var ownerHistory_copy = this.OwnerHistory.IfcIdCopy(map);
			var name_copy = this.Name.IfcIdCopy(map);
			var description_copy = this.Description.IfcIdCopy(map);
			var applicableOccurrence_copy = this.ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_copy = this.HasPropertySets.IfcIdCopy(map);
			var representationMaps_copy = this.RepresentationMaps.IfcIdCopy(map);
			var tag_copy = this.Tag.IfcIdCopy(map);
			var elementType_copy = this.ElementType.IfcIdCopy(map);
			new IfcAirToAirHeatRecoveryType(other, this_copy, this.GlobalId, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType);
		}

		/// <summary>
		/// An entry for this id in map means this entity was already copied or matched, so the
		/// method returns without creating a duplicate. This also ends repeated visits to shared
		/// entities.
		/// </summary>
		public override void SpawnDeepCopyTo(MappingDictionary map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			var inDict = map.ContainsKey(this.IfcId);
			if (!inDict)
			{
				// References are copied first, so the hash and the duplicate search below work
				// with ids that are valid in target.
				Entry<IfcId> ownerHistory_copy = this.OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_copy = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_copy = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_copy = this.ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_copy = this.HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_copy = this.RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_copy = this.Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_copy = this.ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A guid already taken in target is replaced with a newly spawned one, so the copy
				// cannot collide with an existing entity.
				var ifcGuid = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
				var contentHash = ComputeContentHash(name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType);
				// The probe has no database and IfcId.Null, and is never registered. It exists
				// only so target can look up entities matching its content.
				var cabdidates = target.ExistingIfcId(new IfcAirToAirHeatRecoveryType(null, IfcId.Null, ifcGuid, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType, contentHash));
				if (cabdidates!=null)
				{
					// Ordering by id makes the choice deterministic: the lowest-numbered
					// deep-equal candidate wins. For example, with candidates 17 and 9, candidate
					// 9 is tested first.
					foreach (var candidateId in cabdidates.OrderBy(x => x.Id))
					{
						var candidate = (IfcAirToAirHeatRecoveryType)target.GetObject(candidateId);
						// Compares this entity in its own database and add-on map against the
						// candidate in target's, including add-ons.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							// A reused candidate is only mapped. No new entity is created and no
							// add-ons are spawned for it.
							map.Add(this.IfcId, (IfcId)candidateId);
							return;
						}
					}
				}

				// The hash computed above is passed in rather than recomputed, and registration
				// happens explicitly on the next line.
				IfcAirToAirHeatRecoveryType this_copy = new IfcAirToAirHeatRecoveryType(target, new IfcId(target.MaxIfcId() + 1), ifcGuid, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType, contentHash);
				this_copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so any add-on that reaches
				// this entity through the map finds the copy instead of spawning another.
				map.Add(this.IfcId, this_copy.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out List <IfcId> addOns) && addOns != null)
				{
					// Add-on ids that no longer resolve to an object are skipped.
					foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, this_copy.IfcId);
				}
			}
		}

		/// <summary>
		/// Intentionally empty: this type adds nothing when copied as another entity's add-on,
		/// consistent with AddOnTo returning no hooks.
		/// </summary>
		public override void SpawnAddOnTo(MappingDictionary map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{}

		/// <summary>
		/// Stricter than SameContent because it also requires equal GlobalId and OwnerHistory,
		/// which the content comparison and content hash ignore.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcAirToAirHeatRecoveryType other)
					if ((GlobalId == other.GlobalId) && (OwnerHistory == other.OwnerHistory))
						return SameContent(other);
			}

			return false;
		}


		/// <summary>
		/// HasPropertySets uses the set comparison and RepresentationMaps the plain one, matching
		/// how ComputeContentHash feeds each into the hash. Entities that compare equal here
		/// therefore hash alike.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcAirToAirHeatRecoveryType other)
					if (Name == other.Name)
						if (Description == other.Description)
							if (ApplicableOccurrence == other.ApplicableOccurrence)
								if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
									if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
										if (Tag == other.Tag)
											if (ElementType == other.ElementType)
												return PredefinedType == other.PredefinedType;
			}
			return false;
		}


		/// <summary>
		/// Order of additions matters to the result, so it must stay in step with SameContent. Guid
		/// and owner history are left out on purpose.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_10)
		{
			var ch = new Obtevia.Crc32();
			ImportIO.Add(ch, name_3);
			ImportIO.Add(ch, description_4);
			ImportIO.Add(ch, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(ch, hasPropertySets_6);
			ImportExtensions.Add(ch, representationMaps_7);
			ImportIO.Add(ch, tag_8);
			ImportIO.Add(ch, elementType_9);
			// The presence flag is hashed first and the enum value only when present, so every
			// null PredefinedType hashes the same regardless of its stored value.
			ch.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				ch.Add((byte)predefinedType_10.Value);
			return ch.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Same attribute order as ComputeContentHash, but each reference contributes the hash of
		/// the content it resolves to in Database rather than the raw id. Equal content in
		/// different databases can therefore hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var ch = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(ch, this.Database, this.Name, addOns);
			ImportDeepComparison.AddDeepHash(ch, this.Database, this.Description, addOns);
			ImportDeepComparison.AddDeepHash(ch, this.Database, this.ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(ch, this.Database, this.HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(ch, this.Database, this.RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(ch, this.Database, this.Tag, addOns);
			ImportDeepComparison.AddDeepHash(ch, this.Database, this.ElementType, addOns);
			ch.Add((byte)this.PredefinedType.Data);
			if (this.PredefinedType.Data == DataEntry.Value)
				ch.Add((byte)this.PredefinedType.Value);
			// A null map or no entry for this id yields a null add-on list, which is still hashed
			// so the hash reflects the absence of add-ons.
			var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ao) ? ao : null;
			ch.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOn, addOns, true));
			return ch.Inverse;
		}

		/// <summary>
		/// Checks attributes one by one and returns false on the first mismatch. Each side is
		/// resolved in its own database with its own add-on map, so the two entities may live in
		/// different databases with different ids.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null)
				return false;
			if (!(item is IfcAirToAirHeatRecoveryType other))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			// Compared directly because the enum holds no reference to resolve.
			if (PredefinedType != other.PredefinedType)
				return false;

			// Missing maps or entries become null lists, which the final set comparison receives
			// as they are.
			var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
			var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddOn) ? itemAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true);
		}
		#endregion
	}  // IfcAirToAirHeatRecoveryType
} // NotIfc.Ifc4
