/*
 * Models a burner type entity in an IFC database. It can be built directly, spawned with a fresh
 * id after a guid check, decoded from a list of attribute strings, written back as one file line,
 * or copied into another database. The public constructor hashes every attribute except the guid
 * and owner history, then registers the entity. The private constructor only stores fields, so
 * deep copy can build an unregistered probe. Equality comes in three strengths: SameData,
 * SameContent, and DeepEquals/DeepHash, which follow referenced ids and add-ons across databases.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Ifc4 = NotIfc.Ifc4;

namespace NotIfc.Ifc4 {
	public sealed class IfcBurnerType : IfcEnergyConversionDeviceType {
		/// <summary>
		/// The one attribute this type adds to its base. It holds no id, so every copy path passes
		/// it through unchanged, while hashing and comparison still include it.
		/// </summary>
		public readonly Entry<IfcBurnerTypeEnum> PredefinedType;
		#region IEntity
		public override IfcClassId ClassId() => IfcClassId.IfcBurnerType;
		/// <summary>
		/// The content hash leaves out GlobalId and OwnerHistory, so two entities that differ only
		/// in those hash alike. AddToDatabase then registers the entity, so every object built
		/// through this constructor ends up in Database.
		/// </summary>
		public IfcBurnerType(IfcDatabase Database, IfcId IfcId, QGuid GlobalId, Entry<IfcId> OwnerHistory, Entry<IfcId> Name, Entry<IfcId> Description, Entry<IfcId> ApplicableOccurrence, Entry<ReadOnlyCollection<IfcId>> HasPropertySets, Entry<ReadOnlyCollection<IfcId>> RepresentationMaps, Entry<IfcId> Tag, Entry<IfcId> ElementType, Entry<IfcBurnerTypeEnum> PredefinedType) : this(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType, ComputeContentHash(Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType)) {
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash and does not register. SpawnDeepCopyTo uses it both for a probe
		/// with a null database and for the real copy, which it registers explicitly afterwards.
		/// </summary>
		IfcBurnerType(IfcDatabase Database, IfcId IfcId, QGuid GlobalId, Entry<IfcId> OwnerHistory, Entry<IfcId> Name, Entry<IfcId> Description, Entry<IfcId> ApplicableOccurrence, Entry<ReadOnlyCollection<IfcId>> HasPropertySets, Entry<ReadOnlyCollection<IfcId>> RepresentationMaps, Entry<IfcId> Tag, Entry<IfcId> ElementType, Entry<IfcBurnerTypeEnum> PredefinedType, uint contentHash) : base(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, contentHash) {
			this.PredefinedType = PredefinedType;
		}
		public static IfcBurnerType Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcBurnerTypeEnum> predefinedType) {
			// Rejects a guid the database already maps to an id, so each guid stays unique within
			// one database.
			if (db.GetIfcIdForGuid(globalId).HasValue) throw new System.Exception("IfcBurnerType.Spawn : database already contains guid "+ globalId.IfcGuid);
			// The new id is one above the current maximum; for example, a maximum of 41 gives 42.
			return new IfcBurnerType(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
		}
		/// <summary>
		/// Index 0 of data is not read here because the guid arrives as globalId; attributes are
		/// read from indexes 1 to 9 in declaration order. A parse failure logs an error, clears
		/// isOk and substitutes a null entry, then decoding continues, so one bad field does not
		/// stop the others from being read.
		/// </summary>
		public static (bool isOk, IfcBase decoded) TryBurnerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
			string item;
			var isOk = true;
			// A list shorter than ten items is read as if each missing trailing attribute were
			// written "$". For example, with five items, indexes 5 to 9 all parse "$".
			item = 1<data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory;
			if (!ImportIO.TryFromIfcString(item, out ownerHistory)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+item);
				ownerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 2<data.Count ? data[2] : "$";
			Entry<IfcId> name;
			if (!ImportIO.TryFromIfcString(item, out name)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+item);
				name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 3<data.Count ? data[3] : "$";
			Entry<IfcId> description;
			if (!ImportIO.TryFromIfcString(item, out description)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+item);
				description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 4<data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence;
			if (!ImportIO.TryFromIfcString(item, out applicableOccurrence)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+item);
				applicableOccurrence = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 5<data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets;
			if (!ImportIO.TryFromIfcString(item, out hasPropertySets)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+item);
				// Failed collections fall back to the shared empty collection rather than a null
				// reference, so later set comparison and hashing still have a collection to walk.
				hasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = 6<data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps;
			if (!ImportIO.TryFromIfcString(item, out representationMaps)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+item);
				representationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = 7<data.Count ? data[7] : "$";
			Entry<IfcId> tag;
			if (!ImportIO.TryFromIfcString(item, out tag)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+item);
				tag = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 8<data.Count ? data[8] : "$";
			Entry<IfcId> elementType;
			if (!ImportIO.TryFromIfcString(item, out elementType)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+item);
				elementType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 9<data.Count ? data[9] : "$";
			Entry<IfcBurnerTypeEnum> predefinedType;
			if (!ImportIO.TryFromIfcString(item, out predefinedType)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcBurnerTypeEnum> from "+item);
				// A failed enum falls back to the NULL member with a Null data tag.
				predefinedType = new Entry<IfcBurnerTypeEnum>(DataEntry.Null, IfcBurnerTypeEnum.NULL);
			}
			// The public constructor registers the entity under the given id even when isOk is
			// false, so callers must check the flag themselves.
			return (isOk, new IfcBurnerType(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType));
		}
		/// <summary>
		/// Attributes are written in the same order the decoder reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database, while OwnerHistory, both collections and the enum are written directly.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId)+"= IFCBURNERTYPE("+global::ImportIO.ToIfcString(this.GlobalId)+","+ImportIO.ToIfcString(this.OwnerHistory)+","+ImportIO.SelectToIfcString(this.Name, this.Database)+","+ImportIO.SelectToIfcString(this.Description, this.Database)+","+ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database)+","+ImportIO.ToIfcString(this.HasPropertySets)+","+ImportIO.ToIfcString(this.RepresentationMaps)+","+ImportIO.SelectToIfcString(this.Tag, this.Database)+","+ImportIO.SelectToIfcString(this.ElementType, this.Database)+","+ImportIO.ToIfcString(this.PredefinedType) + ");";
		/// <summary>
		/// Adds nothing to the base references, because PredefinedType contains no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		#endregion
		#region IDatabaseContent
		/// <summary>
		/// Every id, including this entity's own, is remapped through map, while the guid and
		/// PredefinedType are kept as they are. The public constructor registers the result in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcId_copy = IfcId.IfcIdCopy(map);
			var ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
			var name_copy = Name.IfcIdCopy(map);
			var description_copy = Description.IfcIdCopy(map);
			var applicableOccurrence_copy = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_copy = HasPropertySets.IfcIdCopy(map);
			var representationMaps_copy = RepresentationMaps.IfcIdCopy(map);
			var tag_copy = Tag.IfcIdCopy(map);
			var elementType_copy = ElementType.IfcIdCopy(map);
			new IfcBurnerType(other, ifcId_copy, GlobalId, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType);
		}
		/// <summary>
		/// Does nothing if map already holds this id, which stops the same entity being copied
		/// twice during recursion. The IfcIdSpawn calls copy referenced entities first, so their
		/// target ids are known before this entity is built.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(IfcId)) {
				var ownerHistory_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_copy = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_copy = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_copy = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_copy = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid unless the target already uses it, in which case the
				// target supplies a fresh one.
				var globalId = target.GetIfcIdForGuid(GlobalId)!=null ? target.SpawnGuid() : GlobalId;
				// Computed once and shared by the probe below and by the real copy, so both hash
				// identically.
				var contentHash = ComputeContentHash(name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType);
				// The probe has no database and a null id and is never registered. It only lets
				// the target look up entities with the same content hash.
				var existing = target.ExistingIfcId(new IfcBurnerType(null, IfcId.Null, globalId, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType, contentHash));
				// Candidates are tried in ascending id order, so the lowest-id deep match is
				// reused and the result is the same on every run. A match is recorded in map and
				// no copy is made.
				if (existing!=null) foreach (var item in existing.OrderBy(x => x.Id)) {
					var other = (IfcBurnerType)target.GetObject(item);
					// Compares this entity with its source add-ons against the candidate with the
					// target add-ons, so a candidate whose add-ons differ is not reused.
					if (DeepEquals(thisAddOns, other, targetAddOns, false)) {
						map.Add(IfcId, item);
						return;
					}
				}
				// No equal entity exists, so a new one is built with the next free target id and
				// then registered explicitly, because the private constructor skips registration.
				var copy = new IfcBurnerType(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType, contentHash);
				copy.AddToDatabase();
				// The map entry is added before the add-ons are copied, so add-ons that refer back
				// to this entity resolve to the copy.
				map.Add(IfcId, copy.IfcId);
				// Each source add-on of this id that still resolves to an object is spawned in the
				// target and hooked to the copy's id; ids that resolve to null are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null) foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}
		/// <summary>
		/// No-op: AddOnTo is empty for this type, so a burner type is never spawned as another
		/// entity's add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
			return;
		}
		/// <summary>
		/// SameContent plus the guid and owner history.
		/// </summary>
		public override bool SameData(IIfcBase item) => item!=null && item is Ifc4.IfcBurnerType other && GlobalId==other.GlobalId && OwnerHistory==other.OwnerHistory && SameContent(other);
		/// <summary>
		/// HasPropertySets uses the set comparison while RepresentationMaps uses ContentEquals, the
		/// same split ComputeContentHash uses, so equal content always yields equal hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item) => item!=null && item is Ifc4.IfcBurnerType other && Name==other.Name && Description==other.Description && ApplicableOccurrence==other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) && Tag==other.Tag && ElementType==other.ElementType && PredefinedType==other.PredefinedType;
		/// <summary>
		/// The enum is hashed as its data tag byte, followed by its value byte only when the tag is
		/// Value. Unset and null entries therefore differ from real values, and their Value field
		/// never affects the hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcBurnerTypeEnum> predefinedType) {
			var crc = new Crc32();
			crc.Add(name);
			crc.Add(description);
			crc.Add(applicableOccurrence);
			crc.AddExpressSet(hasPropertySets);
			crc.Add(representationMaps);
			crc.Add(tag);
			crc.Add(elementType);
			crc.Add((byte)predefinedType.Data);
			if(predefinedType.Data == DataEntry.Value) crc.Add((byte)predefinedType.Value);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hashes the content reached through each reference rather than raw ids. Equal structures
		/// stored under different ids in different databases therefore hash alike, and this
		/// entity's add-ons are folded in as a set.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			crc.AddDeepHash((IfcDataStorage)Database, Name, addOns);
			crc.AddDeepHash((IfcDataStorage)Database, Description, addOns);
			crc.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
			crc.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
			crc.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// With no add-on dictionary or no entry for this id, null is passed and treated as
			// having no add-ons.
			var addOnsOfThis = addOns!=null && addOns.TryGetValue(IfcId, out var aot) ? aot : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks attributes in the same order as DeepHash and returns false at the first
		/// difference. The add-on lists are compared as a set only after every attribute matches.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item==null) return false;
			var other = item as IfcBurnerType;
			if(other==null) return false;
			if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) return false;
			// PredefinedType holds no reference, so it is compared directly rather than through a
			// deep comparison.
			if(this.PredefinedType != other.PredefinedType) return false;
			var addOnsOfThis = thisAddOns !=null && thisAddOns.TryGetValue(IfcId, out var aot) ? aot : null;
			var addOnsOfOther = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out var aoo) ? aoo : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnsOfThis, thisAddOns, other.Database, addOnsOfOther, itemAddOns, true);
		}
		#endregion
	}
}
