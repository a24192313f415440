/*
 * Defines the duct segment type entity: one enumerated PredefinedType on top of the attributes
 * handled by IfcFlowSegmentType. Instances come from Spawn, from parsing a split IFC record, or
 * from copying out of another IfcDatabase. Each constructor path fixes a content hash that covers
 * the same fields SameContent compares, so lookups by hash and by content agree. SpawnDeepCopyTo
 * uses that hash, then DeepHash and DeepEquals, to reuse a matching entity in the target before it
 * creates a new one. Before calling DeepEquals, it records each id it copies in a shared map so
 * that later references resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
	public sealed class IfcDuctSegmentType : IfcFlowSegmentType
	{
		//  Attributes
		public readonly Entry<IfcDuctSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcDuctSegmentType; }

		/// <summary>
		/// Computes the content hash from the incoming arguments before chaining, then registers
		/// the finished object in its database; every caller that should insert goes through here.
		/// </summary>
		public IfcDuctSegmentType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{ AddToDatabase(); }

		/// <summary>
		/// Takes a precomputed hash and does not register the object, so callers can build
		/// throw-away probes or decide themselves when AddToDatabase runs.
		/// </summary>
		private IfcDuctSegmentType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates and registers a fresh entity with the next free id, e.g. if MaxIfcId() is 41 the
		/// new entity gets 42.
		/// </summary>
		public static IfcDuctSegmentType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10)
		{
			// A global id may appear only once per database, so a duplicate throws instead of
			// silently creating a second entity.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcDuctSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcDuctSegmentType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses the attribute strings of one record into an entity, returning false as the first
		/// item if any field failed while still returning a usable object.
		/// </summary>
		public static (bool,IfcBase) TryDuctSegmentTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;

			// Reading starts at index 1, so data[0] is never read here; the global id arrives
			// separately as globalId_1.
			int pos = 1;
			// A record with too few fields yields "$" for each missing trailing field instead of
			// running past the end of the list.
			string Next() => (pos < data.Count) ? data[pos++] : "$";
			
			// Each field follows the same pattern: on a parse failure, the error is reported with
			// the entity id, success is cleared and a Null entry is substituted, so parsing
			// continues through all fields.
			string val_3 = Next(); if (!ImportIO.TryFromIfcString(val_3, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val_3); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null); }
			string val_4 = Next(); if (!ImportIO.TryFromIfcString(val_4, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val_4); name_3 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null); }
			string val_5 = Next(); if (!ImportIO.TryFromIfcString(val_5, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val_5); description_4 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null); }
			string val_6 = Next(); if (!ImportIO.TryFromIfcString(val_6, out Entry<IfcId> applicableOccurrence_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val_6); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null); }
			// Collections fall back to the shared empty id collection, not to a null reference.
			string val_7 = Next(); if (!ImportIO.TryFromIfcString(val_7, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val_7); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			string val_8 = Next(); if (!ImportIO.TryFromIfcString(val_8, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val_8); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			string val_9 = Next(); if (!ImportIO.TryFromIfcString(val_9, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val_9); tag_8 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null); }
			string val_10 = Next(); if (!ImportIO.TryFromIfcString(val_10, out Entry<IfcId> elementType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + val_10); elementType_9 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null); }
			// The enum falls back to its NULL member with a Null tag, matching how the hash treats
			// Null entries.
			string val_11 = Next(); if (!ImportIO.TryFromIfcString(val_11, out Entry<IfcDuctSegmentTypeEnum> predefinedType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDuctSegmentTypeEnum> from " + val_11); predefinedType_10 = new Entry<IfcDuctSegmentTypeEnum>(DataEntry.Null, global::NotIfc.Ifc4.IfcDuctSegmentTypeEnum.NULL); }

			// Uses the public constructor, so the parsed entity is hashed and added to the
			// database even when success is false.
			var entity = new IfcDuctSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

			return (success, entity);
		}

		/// <summary>
		/// Writes the entity back as one IFC record line, with attributes in the same order the
		/// parser and constructors use.
		/// </summary>
		public override string ToString()
		{
			return
				ImportIO.ToIfcString(IfcId) + "= IFCDUCTSEGMENTTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name,Database) + "," +
				ImportIO.SelectToIfcString(Description,Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag,Database) + "," +
				ImportIO.SelectToIfcString(ElementType,Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds no ids of its own because PredefinedType refers to no other entity.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		/// <summary>
		/// Copies this entity into another database by translating every id through map; the map
		/// must already hold entries for this entity and every id it references.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = global::NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = global::NotIfc.ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = global::NotIfc.ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_5 = global::NotIfc.ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = global::NotIfc.ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = global::NotIfc.ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_8 = global::NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_9 = global::NotIfc.ImportExtensions.IfcIdCopy(ElementType, map);
			// Keeps the same GlobalId and PredefinedType, and the public constructor recomputes
			// the hash and registers the copy in other.
			new IfcDuctSegmentType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// Copies this entity into target only if map has no entry for it yet, so repeated or
		/// cyclic visits copy it once.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Each reference is passed through IfcIdSpawn with the shared map, giving the
				// target-side entry used by the copy.
				Entry<IfcId> ownerHistory_2 = global::NotIfc.ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = global::NotIfc.ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = global::NotIfc.ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = global::NotIfc.ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = global::NotIfc.ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = global::NotIfc.ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = global::NotIfc.ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = global::NotIfc.ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
				// Keeps the original global id unless the target already uses it, in which case a
				// new one is generated.
				Obtevia.QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				// The hash is taken over the target-side references, so it can be compared with
				// entities already stored in target.
				var hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
				// Builds an unregistered probe with no database and a Null id purely to look up
				// target entities with the same content.
				var candidatesIds = target.ExistingIfcId(new IfcDuctSegmentType(null, NotIfc.IfcId.Null, guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash));
				if (candidatesIds != null)
				{
					// Candidates are tried in ascending id order, so the lowest-numbered deep
					// match is reused and the choice does not depend on lookup order.
					var candidates = candidatesIds.OrderBy(x => x.Id);
					foreach (var candidateId in candidates)
					{
						// The double cast goes through object because GetObject's result is not
						// typed as this class.
						var candidate = (IfcDuctSegmentType)(object)target.GetObject(candidateId);
						// A content-hash match is only a hint; the deep comparison, including
						// add-ons, decides whether the candidate really is the same entity.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							// Maps this entity onto the existing one and stops, so nothing new is
							// created and add-ons are not copied again.
							map.Add(IfcId, candidateId);
							return;
						}
					}
				}
				// Uses the private constructor with the hash already computed, then registers
				// explicitly on the next line.
				var newIfcDuctSegmentType = new IfcDuctSegmentType(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash);
				newIfcDuctSegmentType.AddToDatabase();
				// The map entry is recorded before add-ons are spawned, so add-ons referring back
				// to this entity resolve to the new id.
				map.Add(IfcId, newIfcDuctSegmentType.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOnIds))
				{
					if (addOnIds != null)
					{
						// Add-on ids that the source database cannot resolve are skipped.
						var addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null);
						foreach (var addOn in addOns)
						{
							// Each add-on is hooked to the newly created entity by passing its id.
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcDuctSegmentType.IfcId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing because this entity is never itself attached to another entity as an
		/// add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{ }

		/// <summary>
		/// Stricter than SameContent: also requires the same global id and owner history.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcDuctSegmentType)) { return false; }
			var other = item as IfcDuctSegmentType;
			if (GlobalId != other.GlobalId) { return false; }
			if (OwnerHistory != other.OwnerHistory) { return false; }
			return SameContent(other);
		}

		/// <summary>
		/// Compares the fields covered by the content hash; global id and owner history are left
		/// out so that equal content is found across differing identities.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcDuctSegmentType)) { return false; }
			var other = item as IfcDuctSegmentType;
			if (Name != other.Name) { return false; }
			if (Description != other.Description) { return false; }
			if (ApplicableOccurrence != other.ApplicableOccurrence) { return false; }
			// HasPropertySets uses the set-specific helper, and RepresentationMaps the plain
			// collection comparison, each mirroring the helper used for that field in
			// ComputeContentHash.
			if (!global::NotIfc.ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets)) { return false; }
			if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) { return false; }
			if (Tag != other.Tag) { return false; }
			if (ElementType != other.ElementType) { return false; }
			if (PredefinedType != other.PredefinedType) { return false; }
			return true;
		}

		//  This must be coherent with ContentEquals : if ContentEquals is true, hash must be equal.
		//  SameContent == true => hash is equal.
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10)
		{
			// Feeds the fields in a fixed order; reordering them changes every stored hash and
			// breaks lookups against hashes computed earlier.
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			global::NotIfc.ImportIO.Add(crc, name_3);
			global::NotIfc.ImportIO.Add(crc, description_4);
			global::NotIfc.ImportIO.Add(crc, applicableOccurrence_5);
			global::NotIfc.ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			global::NotIfc.ImportExtensions.Add(crc, representationMaps_7);
			global::NotIfc.ImportIO.Add(crc, tag_8);
			global::NotIfc.ImportIO.Add(crc, elementType_9);
			// The tag byte is always added, the value byte only when the tag is Value, so two Null
			// entries hash alike whatever their stored value.
			crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no hook ids, consistent with SpawnAddOnTo doing nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes the same fields as ComputeContentHash but through the deep helpers, which are
		/// given Database and the add-on table so referenced entities can be followed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			global::NotIfc.ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			global::NotIfc.ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			global::NotIfc.ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			global::NotIfc.ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			global::NotIfc.ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			global::NotIfc.ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			global::NotIfc.ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			// A null add-on table or a missing entry both give a null id list, which is still
			// hashed so the add-on part always contributes.
			var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
			crc.Add(global::NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field, resolving each side's references in its own database
		/// and add-on table.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) { return false; }
			if (!(item is IfcDuctSegmentType)) { return false; }
			var other = item as IfcDuctSegmentType;
			if (!global::NotIfc.ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!global::NotIfc.ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!global::NotIfc.ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!global::NotIfc.ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
			if (!global::NotIfc.ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
			if (!global::NotIfc.ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
			if (!global::NotIfc.ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
			// The enum holds no reference, so a direct comparison is enough.
			if (PredefinedType != other.PredefinedType) { return false; }
			// Add-on lists are looked up by each side's own id in its own table, since the two
			// entities may live in different databases with different ids.
			var addOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value) ? value : null;
			var addOnIds2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var value2) ? value2 : null;
			return global::NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, other.Database, addOnIds2, itemAddOns, true);
		}
	}
}
