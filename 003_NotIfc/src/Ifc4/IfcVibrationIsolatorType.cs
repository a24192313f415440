/*
 * Models one IFC vibration isolator type record held in an IfcDatabase, with a predefined type
 * enum added to the fields of its base component type. Objects come into being four ways: Spawn
 * with a fresh id, parsing from a list of attribute strings, AddCopyTo with remapped ids, or
 * SpawnDeepCopyTo, which reuses a matching target object when one exists. ComputeContentHash and
 * SameContent cover the same eight fields and skip GlobalId and OwnerHistory, so equal content
 * gives an equal hash under those helpers. DeepHash and DeepEquals follow the referenced objects
 * and the add-on lists held in the caller's dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;
using NotIfc;
namespace NotIfc.Ifc4 {
	public sealed class IfcVibrationIsolatorType : IfcElementComponentType {
		/// <summary>
		/// Set once in the private constructor; it is not read by the base class, so every hash,
		/// comparison, copy and printout here handles it on its own.
		/// </summary>
		public readonly Entry<IfcVibrationIsolatorTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcVibrationIsolatorType; }
		// The primary constructor
		public IfcVibrationIsolatorType(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(
				name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Only this public constructor registers the object; the private one leaves it out of
			// any database, which SpawnDeepCopyTo needs for its lookup probe.
			AddToDatabase();
		}

		// Secondary constructor, it provides a ready content hash
		private IfcVibrationIsolatorType(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10,
			uint contentHash):
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			// The content hash reaches this constructor already computed, either by the public
			// constructor or by SpawnDeepCopyTo from the remapped ids.
			PredefinedType = predefinedType_10;
		}

		// The Spawn function, it produces a new Ifc object and add it to the database
		public static IfcVibrationIsolatorType Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10
				)
		{
			// Assert that the guid is unused in the database, this would break a lot of assumptions
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcVibrationIsolatorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the database's current maximum, so a maximum of 41 gives 42;
			// the public constructor then adds the object to db.
			return new IfcVibrationIsolatorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			applicableOccurrence_5,
			hasPropertySets_6,
			representationMaps_7,
			tag_8,
			elementType_9,
			predefinedType_10);
		}
		// TryIfcString, it reads the Ifc string input
		public static (bool, IfcBase) TryVibrationIsolatorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Reads data[1] to data[9] into the nine attributes after the GlobalId, which comes in
			// already parsed; data[0] is not read here. A list too short for an index yields "$"
			// for that slot, so a list of 5 strings reads indices 5 to 9 as "$". A field that
			// fails to parse gets a warning and a Null entry, clears result, and parsing goes on,
			// so the object is still built and registered and the caller sees only the false flag.
			var result = true;
			Entry<IfcId> ownerHistory_2;
			{
				var str = 1 < data.Count ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + str);
					// The fallback carries DataEntry.Null so later hashing and printing treat the
					// field as unset.
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> name_3;
			{
				var str = 2 < data.Count ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(str, out name_3)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + str);
					name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> description_4;
			{
				var str = 3 < data.Count ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(str, out description_4)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + str);
					description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> applicableOccurrence_5;
			{
				var str = 4 < data.Count ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(str, out applicableOccurrence_5)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + str);
					applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			{
				var str = 5 < data.Count ? data[5] : "$";
				if (!ImportIO.TryFromIfcString(str, out hasPropertySets_6)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + str);
					// Collection fields fall back to a shared empty id collection paired with
					// DataEntry.Null.
					hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
			}
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			{
				var str = 6 < data.Count ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(str, out representationMaps_7)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + str);
					representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
			}
			Entry<IfcId> tag_8;
			{
				var str = 7 < data.Count ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(str, out tag_8)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + str);
					tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> elementType_9;
			{
				var str = 8 < data.Count ? data[8] : "$";
				if (!ImportIO.TryFromIfcString(str, out elementType_9)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + str);
					elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10;
			{
				var str = 9 < data.Count ? data[9] : "$";
				if (!ImportIO.TryFromIfcString(str, out predefinedType_10)) {
					result = false;
					Messages.Handle(Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<Ifc4.IfcVibrationIsolatorTypeEnum>" + " from " + str);
					predefinedType_10 = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL);
				}
			}
			// Uses the public constructor, so the object joins the database whether or not every
			// field parsed.
			return (result, new IfcVibrationIsolatorType(database, id, globalId_1,
			ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		// ## generateBasicToString(IfcVibrationIsolatorType)
		public override string ToString()
		{
			// Writes one record in the form id= IFCVIBRATIONISOLATORTYPE(...); with fields in
			// attribute order. Fields written through SelectToIfcString also get the database,
			// while the GlobalId, OwnerHistory, both collections and the enum use the plain
			// overloads.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCVIBRATIONISOLATORTYPE("+
			global::ImportIO.ToIfcString(this.GlobalId) + ","+
			ImportIO.ToIfcString(this.OwnerHistory) + ","+
			ImportIO.SelectToIfcString(this.Name,Database) + ","+
			ImportIO.SelectToIfcString(this.Description,Database) + ","+
			ImportIO.SelectToIfcString(this.ApplicableOccurrence,Database) + ","+
			ImportIO.ToIfcString(this.HasPropertySets) + ","+
			ImportIO.ToIfcString(this.RepresentationMaps) + ","+
			ImportIO.SelectToIfcString(this.Tag,Database) + ","+
			ImportIO.SelectToIfcString(this.ElementType,Database) + ","+
			ImportIO.ToIfcString(this.PredefinedType) + ");";
			
		}
		// ## generateReferencedIfcIds(IfcVibrationIsolatorType)
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// No reference is added here; the enum holds no id.
			return base.ReferencedIfcIds();
		}
		// ## generateAddCopyTo(IfcVibrationIsolatorType)
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id field is mapped through map into ids for the other database, while GlobalId
			// and PredefinedType are copied as they are. The object's own new id also comes from
			// map, so map must already hold an entry for it.
			var ifcIdCopy = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var ownerHistoryCopy = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
			var nameCopy = ImportExtensions.IfcIdCopy(this.Name, map);
			var descriptionCopy = ImportExtensions.IfcIdCopy(this.Description, map);
			var applicableOccurrenceCopy = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
			var hasPropertySetsCopy = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
			var representationMapsCopy = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
			var tagCopy = ImportExtensions.IfcIdCopy(this.Tag, map);
			var elementTypeCopy = ImportExtensions.IfcIdCopy(this.ElementType, map);
			// The public constructor registers the copy in other, so the reference is thrown away.
			var _ = new IfcVibrationIsolatorType(other, ifcIdCopy, this.GlobalId,
				ownerHistoryCopy,
				nameCopy,
				descriptionCopy,
				applicableOccurrenceCopy,
				hasPropertySetsCopy,
				representationMapsCopy,
				tagCopy,
				elementTypeCopy,
				this.PredefinedType);
		}
		// ## generateDeepCopy(IfcVibrationIsolatorType)
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map was copied or matched before, which stops repeat work and loops
			// on shared references. Referenced objects are spawned first, depth first, so their
			// target ids exist before this object's hash and match are worked out.
			if (!map.ContainsKey(this.IfcId))
			{
				var ownerHistoryCopy = ImportExtensions.IfcIdSpawn(this.OwnerHistory, this.Database, thisAddOns, target, targetAddOns, map);
				var nameCopy = ImportExtensions.IfcIdSpawn(this.Name, this.Database, thisAddOns, target, targetAddOns, map);
				var descriptionCopy = ImportExtensions.IfcIdSpawn(this.Description, this.Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrenceCopy = ImportExtensions.IfcIdSpawn(this.ApplicableOccurrence, this.Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySetsCopy = ImportExtensions.IfcIdSpawn(this.HasPropertySets, this.Database, thisAddOns, target, targetAddOns, map);
				var representationMapsCopy = ImportExtensions.IfcIdSpawn(this.RepresentationMaps, this.Database, thisAddOns, target, targetAddOns, map);
				var tagCopy = ImportExtensions.IfcIdSpawn(this.Tag, this.Database, thisAddOns, target, targetAddOns, map);
				var elementTypeCopy = ImportExtensions.IfcIdSpawn(this.ElementType, this.Database, thisAddOns, target, targetAddOns, map);
				// The source GlobalId is kept unless the target already uses it, in which case the
				// target issues a new one.
				var ifcGuidCopy = target.GetIfcIdForGuid(this.GlobalId).HasValue ?  target.SpawnGuid() : this.GlobalId;
				// The hash is taken over the target-side ids, so it can equal the hash of a
				// matching object already in the target.
				var contentHashCopy = ComputeContentHash( nameCopy,
					descriptionCopy,
					applicableOccurrenceCopy,
					hasPropertySetsCopy,
					representationMapsCopy,
					tagCopy,
					elementTypeCopy,
					this.PredefinedType);
				// Check if it already exists in the database
				var existing = target.ExistingIfcId(new IfcVibrationIsolatorType(
					null, IfcId.Null, 
					ifcGuidCopy,
					ownerHistoryCopy,
					nameCopy,
					descriptionCopy,
					applicableOccurrenceCopy,
					hasPropertySetsCopy,
					representationMapsCopy,
					tagCopy,
					elementTypeCopy,
					this.PredefinedType,
					contentHashCopy));
				// Candidates are tried in ascending id order, and the first one that is
				// deep-equal, add-ons included, is reused. In that case the method returns early
				// and this object's add-ons are not spawned.
				if (existing != null)
					foreach (var ifcId in existing.OrderBy(x => x.Id))
					{
						var other = (IfcVibrationIsolatorType) target.GetObject(ifcId);
						// Called with callAsAddOn false, since this object is compared as itself
						// and not as another's add-on.
						if(DeepEquals(thisAddOns, other, targetAddOns, false))
						{
							map.Add(this.IfcId, ifcId);
							return;
						}
					}
				// No match was found, so a new object takes the next free id and the hash already
				// computed.
				var item = new IfcVibrationIsolatorType(target, new IfcId(target.MaxIfcId() + 1), ifcGuidCopy,
					ownerHistoryCopy,
					nameCopy,
					descriptionCopy,
					applicableOccurrenceCopy,
					hasPropertySetsCopy,
					representationMapsCopy,
					tagCopy,
					elementTypeCopy,
					this.PredefinedType, 
					contentHashCopy);
				// Needed because the private constructor does not register the object.
				item.AddToDatabase();
				// The map entry is added before add-ons are spawned, so add-ons that refer back to
				// this object resolve to item.IfcId.
				map.Add(this.IfcId, item.IfcId);
			// Activate possible addon deep copy here
			if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
				foreach (var ifcBase in addOns.Select(id => Database.GetObject(id)).Where(x=> x != null))
					ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
			}
		}
		// ## generateDeepCopy_AddOnTo(IfcVibrationIsolatorType);
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		// ## generateSameData(IfcVibrationIsolatorType)
		public override bool SameData(IIfcBase item)
		{
			if(item != null)
				if(item is IfcVibrationIsolatorType other)
					return this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory && this.SameContent(other);
			return false;
		}
		// ## generateSameContent(IfcVibrationIsolatorType)
		public override bool SameContent(IIfcBase item)
		{
			// Compares the eight content fields only. HasPropertySets uses the express-set
			// comparison while RepresentationMaps uses ContentEquals, matching the pair of hash
			// helpers in ComputeContentHash.
			if(item != null)
				if(item is IfcVibrationIsolatorType other)
					return this.Name == other.Name && this.Description == other.Description && this.ApplicableOccurrence == other.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && this.RepresentationMaps.ContentEquals(other.RepresentationMaps) && this.Tag == other.Tag && this.ElementType == other.ElementType && this.PredefinedType == other.PredefinedType;
			return false;
		}
		// ## generateComputeContentHash(IfcVibrationIsolatorType)
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10)
		{
			// Feeds the same eight fields as SameContent, in the same order, into a CRC32 and
			// returns its Inverse. HasPropertySets goes through the express-set adder and
			// RepresentationMaps through the plain one, matching SameContent.
			var Crc32_24 = new Crc32();
			ImportIO.Add(Crc32_24, name_3);
			ImportIO.Add(Crc32_24, description_4);
			ImportIO.Add(Crc32_24, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(Crc32_24, hasPropertySets_6);
			ImportExtensions.Add(Crc32_24, representationMaps_7);
			ImportIO.Add(Crc32_24, tag_8);
			ImportIO.Add(Crc32_24, elementType_9);
			// The enum is hashed as its entry tag byte, with its value byte only when the tag is
			// DataEntry.Value, so a Null entry adds one byte and a set one adds two.
			Crc32_24.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				Crc32_24.Add((byte)predefinedType_10.Value);
			
			return Crc32_24.Inverse;
		}
		/// <summary>
		/// This type is never an add-on hooked to other objects, so it reports no hooks; its own
		/// add-ons are only reached through the dictionaries passed in.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		// ## generateDeepHash(IfcVibrationIsolatorType)
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Like ComputeContentHash, but each referenced id is hashed through the objects it
			// points to in this.Database, so equal structures in different databases hash alike
			// despite different ids.
			var h = new Crc32();
			h.AddDeepHash(this.Database, this.Name, addOns);
			h.AddDeepHash(this.Database, this.Description, addOns);
			h.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
			// Property sets are hashed with the express-set helper, as in ComputeContentHash.
			h.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
			h.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
			h.AddDeepHash(this.Database, this.Tag, addOns);
			h.AddDeepHash(this.Database, this.ElementType, addOns);
			h.Add((byte)this.PredefinedType.Data);
			if (this.PredefinedType.Data == DataEntry.Value)
				h.Add((byte)this.PredefinedType.Value);
			// With no dictionary or no entry for this id the hook is null, and that null set is
			// still hashed.
			var addOnHook = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnHookItems) ? addOnHookItems : null;
			// The add-on list is hashed as a set with the add-on flag true, so each add-on is
			// hashed in its add-on role.
			h.Add(this.Database.DeepHashExpressSet(addOnHook, addOns, true));
			return h.Inverse;
		}
		// ## generateDeepEquals(IfcVibrationIsolatorType)
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Fields are checked in the order DeepHash hashes them, stopping at the first
			// mismatch; each referenced id is resolved in its own database, this one on this side
			// and other.Database on the other.
			if(item == null)
				return false;
			if(!(item is IfcVibrationIsolatorType other))
				return false;
			if(!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if(!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			// The enum entry is compared directly because it holds no reference to follow.
			if (this.PredefinedType != other.PredefinedType) return false;
			// A missing dictionary or entry gives a null hook on that side, and the two hooks are
			// then compared as sets.
			var addOnHook = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnHookItems) ? addOnHookItems : null;
			var otherAddOnHook = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnHookItems) ? otherAddOnHookItems : null;
			if (!this.Database.DeepEqualsExpressSet(addOnHook, thisAddOns, other.Database, otherAddOnHook, itemAddOns, true))
				return false;
			// Reached only when all eight fields and both add-on sets match.
			return true;
		}
	}
}
