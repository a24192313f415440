/*
 * Represents an IFC4 air-to-air heat recovery product held in an IfcDatabase. Instances come from
 * parsed STEP attribute strings (TryAirToAirHeatRecoveryFromIfcString), from Spawn, or from
 * copies, and ToString writes them back as a STEP line. The public constructor computes a CRC32
 * content hash and registers the object, while the private one only builds it. Copying across
 * databases records source-to-target ids in a shared map and reuses a deep-equal object already in
 * the target before creating one. DeepHash and DeepEquals follow referenced ids and add-on lists
 * into the database.
 */
#pragma warning disable CS0105
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;
using static ImportIO;
namespace NotIfc.Ifc4 {
	public sealed class IfcAirToAirHeatRecovery : IfcEnergyConversionDevice {
		/// <summary>
		/// The only attribute this class adds to its base. It is an enum entry rather than an id,
		/// so copies pass it through unchanged, while hashing, equality and serialization all
		/// include it.
		/// </summary>
		public readonly Entry<IfcAirToAirHeatRecoveryTypeEnum> PredefinedType;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcAirToAirHeatRecovery;
		}
		/// <summary>
		/// Hashes only attributes 3 to 9, so GlobalId and OwnerHistory are left out; two objects
		/// that differ only in those share a content hash. The object is then registered through
		/// AddToDatabase.
		/// </summary>
		public IfcAirToAirHeatRecovery(IfcDatabase database, IfcId id, QGuid @globalId_1, Entry<IfcId> @ownerHistory_2, Entry<IfcId> @name_3, Entry<IfcId> @description_4, Entry<IfcId> @objectType_5, Entry<IfcId> @objectPlacement_6, Entry<IfcId> @representation_7, Entry<IfcId> @tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> @predefinedType_9)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}
		/// <summary>
		/// Does not call AddToDatabase. SpawnDeepCopyTo relies on this to build a probe with a null
		/// database and to add the final object itself once its id is fixed.
		/// </summary>
		private IfcAirToAirHeatRecovery(IfcDatabase database, IfcId id, QGuid @globalId_1, Entry<IfcId> @ownerHistory_2, Entry<IfcId> @name_3, Entry<IfcId> @description_4, Entry<IfcId> @objectType_5, Entry<IfcId> @objectPlacement_6, Entry<IfcId> @representation_7, Entry<IfcId> @tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> @predefinedType_9, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = @predefinedType_9;
		}
		/// <summary>
		/// The new id is one above the current maximum: if MaxIfcId() returns 41, the object gets
		/// 42. A GUID already present in db throws before anything is created.
		/// </summary>
		public static IfcAirToAirHeatRecovery Spawn(IfcDatabase db, QGuid @globalId_1, Entry<IfcId> @ownerHistory_2, Entry<IfcId> @name_3, Entry<IfcId> @description_4, Entry<IfcId> @objectType_5, Entry<IfcId> @objectPlacement_6, Entry<IfcId> @representation_7, Entry<IfcId> @tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> @predefinedType_9) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception("IfcAirToAirHeatRecovery.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcAirToAirHeatRecovery(db, new IfcId(db.MaxIfcId() + 1), @globalId_1, @ownerHistory_2, @name_3, @description_4, @objectType_5, @objectPlacement_6, @representation_7, @tag_8, @predefinedType_9);
		}
		/// <summary>
		/// GlobalId arrives already parsed and data[0] is skipped, so data[i] holds attribute i+1.
		/// Any index past the end is read as the STEP unset marker "$": with 5 items, indices 5 to
		/// 8 all become "$". A parse failure logs an error, stores a null entry and clears ok, and
		/// parsing continues so every bad attribute gets reported.
		/// </summary>
		public static (bool, IfcBase) TryAirToAirHeatRecoveryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			string item;
			bool ok = true;
			item = data.Count > 1 ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 2 ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 3 ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 4 ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				objectType_5 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 5 ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 6 ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> representation_7)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				representation_7 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 7 ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
			}
			item = data.Count > 8 ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(item, out Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_9)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirToAirHeatRecovery " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcAirToAirHeatRecoveryTypeEnum> from " + item);
				// For the enum the fallback is the NULL member, paired with DataEntry.Null.
				predefinedType_9 = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null,IfcAirToAirHeatRecoveryTypeEnum.NULL);
			}
			// This goes through the public constructor, so the object is added to the database
			// even when ok is false; the caller learns about the errors only from the flag.
			return (ok, (IfcBase)new IfcAirToAirHeatRecovery(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		public override string ToString() {
			// Attribute order matches the parse order. Name, Description, ObjectType and Tag are
			// written through SelectToIfcString with the database, while OwnerHistory,
			// ObjectPlacement and Representation are written as plain references.
			return (IfcId.ToIfcString() + "= IFCAIRTOAIRHEATRECOVERY(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");");
		}
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
			// Keeps this object's IfcId and every other attribute. A null id turns into a
			// DataEntry.Null entry instead of a value entry, and the result goes through the
			// public constructor and so is registered.
			return new IfcAirToAirHeatRecovery(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// No references of its own beyond the base class, because PredefinedType holds no id.
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Every id, this object's own included, is translated through map. GlobalId and
		/// PredefinedType are kept as they are, and the public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId @id = this.IfcId.IfcIdCopy(map);
			var @ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var @name_3 = Name.IfcIdCopy(map);
			var @description_4 = Description.IfcIdCopy(map);
			var @objectType_5 = ObjectType.IfcIdCopy(map);
			var @objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var @representation_7 = Representation.IfcIdCopy(map);
			var @tag_8 = Tag.IfcIdCopy(map);
			new IfcAirToAirHeatRecovery(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// Once this id is in map the object counts as copied, so reaching it again from
			// another reference does nothing.
			if(!map.ContainsKey(this.IfcId)) {
				// Referenced objects are copied first so their target ids are known before the
				// content hash and the match search use them.
				var @ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var @name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var @description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var @objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var @objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var @representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var @tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already uses this GUID, the copy gets a fresh one from the target
				// rather than a duplicate.
				var @globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
				// The probe has a null database and IfcId.Null and is never registered. It only
				// serves to ask the target for ids of objects that match it.
				IEnumerable<IfcId> sameIds = target.ExistingIfcId(new IfcAirToAirHeatRecovery(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
				if(sameIds != null) {
					// Sorting by Id makes the choice deterministic, so the lowest deep-equal match
					// wins.
					foreach(IfcId sameId in sameIds.OrderBy(x => x.Id)) {
						IfcAirToAirHeatRecovery otherByGuid = (IfcAirToAirHeatRecovery) target.GetObject(sameId);
						// When a match is found the source id maps to the existing object. No new
						// object is created and this object's add-ons are not copied.
						if(DeepEquals(thisAddOns, otherByGuid, targetAddOns)) {
							map.Add(this.IfcId,sameId);
							return;
						}
					}
				}
				// The new id is again target max plus one. The private constructor is used so the
				// object is added explicitly right after.
				var @nou = new IfcAirToAirHeatRecovery(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
				nou.AddToDatabase();
				// The mapping is recorded before add-ons are copied, so those add-ons can resolve
				// this object's new id through map.
				map.Add(this.IfcId,nou.IfcId);
				if(thisAddOns.TryGetValue(this.IfcId, out var addOnsIds) && addOnsIds != null) {
					// Add-on ids that the source database cannot resolve to an object are skipped.
					foreach(var addOnItem in addOnsIds.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						addOnItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, nou.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Left empty, which fits AddOnTo returning nothing: this entity never attaches to another
		/// object as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
		}
		public override bool SameData(IIfcBase item) {
			if(item != null) {
				var other = item as IfcAirToAirHeatRecovery;
				if(other != null) {
					// Adds GlobalId and OwnerHistory to the SameContent check. Any other type or
					// null gives false.
					return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
				}
			}
			return false;
		}
		public override bool SameContent(IIfcBase item) {
			if(item != null) {
				var other = item as IfcAirToAirHeatRecovery;
				if(other != null) {
					// A shallow comparison: referenced ids are compared as stored values and are
					// not resolved in the database.
					return Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType;
				}
			}
			return false;
		}
		/// <summary>
		/// The order of the Add calls fixes the hash, and both constructors' callers depend on it
		/// matching. The enum contributes its Data flag byte and, only when Data is Value, its
		/// value byte, so a null entry and a value entry never hash the same way.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> @name_3, Entry<IfcId> @description_4, Entry<IfcId> @objectType_5, Entry<IfcId> @objectPlacement_6, Entry<IfcId> @representation_7, Entry<IfcId> @tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> @predefinedType_9) {
			Crc32 hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			hash.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) {
				hash.Add((byte) predefinedType_9.Value);
			}
			return hash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike the content hash, referenced entries are hashed by following them into the
		/// database together with their add-ons. GlobalId and OwnerHistory are still left out, so
		/// identical content under different GUIDs gives the same result.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
			Crc32 hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.Add((byte) PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) {
				hash.Add((byte) PredefinedType.Value);
			}
			// The add-on set is always hashed, and null stands for no entry, so objects with and
			// without add-ons can still be told apart.
			if(addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsList)) {
				IList<IfcId> a = addOnsList;
				hash.Add(Database.DeepHashExpressSet(a, addOns, true));
			} else {
				hash.Add(Database.DeepHashExpressSet(null, addOns, true));
			}
			return hash.Inverse;
		}
		/// <summary>
		/// Fails at the first difference. Referenced entries are compared across the two databases,
		/// the enum by value, and the add-on sets last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
			if(item == null) {
				return false;
			}
			var other = item as IfcAirToAirHeatRecovery;
			if(other == null) {
				return false;
			}
			if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name , itemAddOns)) {
				return false;
			}
			if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description , itemAddOns)) {
				return false;
			}
			if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType , itemAddOns)) {
				return false;
			}
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement , itemAddOns)) {
				return false;
			}
			if(!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation , itemAddOns)) {
				return false;
			}
			if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag , itemAddOns)) {
				return false;
			}
			if(PredefinedType != other.PredefinedType) {
				return false;
			}
			// Four cases for whether each side has an add-on list; a side without one is passed as
			// null to DeepEqualsExpressSet.
			if(thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> a_addOnsList)) {
				IList<IfcId> a = a_addOnsList;
				if(itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> b_addOnsList)) {
					return Database.DeepEqualsExpressSet(a, thisAddOns, other.Database, b_addOnsList, itemAddOns, true);
				}
				return Database.DeepEqualsExpressSet(a, thisAddOns, other.Database, null, itemAddOns, true);
			}
			if(itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> b_addOnsList_2)) {
				return Database.DeepEqualsExpressSet(null, thisAddOns, other.Database, b_addOnsList_2, itemAddOns, true);
			}
			return Database.DeepEqualsExpressSet(null, thisAddOns, other.Database, null, itemAddOns, true);
		}
	}
}
