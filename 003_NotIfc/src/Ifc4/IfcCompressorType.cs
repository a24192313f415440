/*
 * Models an IFC4 compressor type entity that lives in an IfcDatabase: it keeps one field of its
 * own, PredefinedType, on top of the inherited type-object fields. Instances come from parsed file
 * arguments (TryCompressorTypeFromIfcString), from Spawn with a fresh id, or from copying into
 * another database (AddCopyTo, SpawnDeepCopyTo). Every path computes a content hash over all
 * fields except GlobalId and OwnerHistory, the same fields SameContent compares, so hash and
 * equality agree. SpawnDeepCopyTo copies referenced entities first and records old-to-new ids in a
 * shared map. It reuses an equal entity already in the target before creating a new one, then
 * spawns this entity's add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>A type object of a in a plant designated device used to raise the pressure of gases and vapors by mechanical work.</summary>
	/// <remarks>IFC4 Documentation: <a href='http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcsharedfacilitieselements/lexical/ifccompressortype.htm'>IfcCompressorType</a>.</remarks>
	public sealed class IfcCompressorType : IfcFlowMovingDeviceType
	{
		/// <summary>
		/// Optional attribute: its Data tells whether a value is present, and the hash and deep
		/// hash only add Value when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcCompressorTypeEnum> PredefinedType; // IfcCompressorTypeEnum, optional

		/// <summary>Returns which IFC class it is. To get, for example, ClassDescription, or remaining data inheritance chain.</summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcCompressorType; }

		/// <summary>
		/// Computes the content hash from the incoming arguments and hands it to the private
		/// constructor. Building an instance this way always registers it in the given database,
		/// which AddCopyTo and the parser rely on.
		/// </summary>
		public IfcCompressorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// The chained constructor has already set every field, including PredefinedType, so
			// the object is complete before it is registered.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it both
		/// for a probe object with a null database and for the final copy, which it then registers
		/// itself.
		/// </summary>
		private IfcCompressorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Refuses a GlobalId the database already maps to an id. The new id is one above the
		/// current maximum, so with a highest id of 41 the new entity gets 42.
		/// </summary>
		public static IfcCompressorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcCompressorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcCompressorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads the attributes by position from data, starting at index 1; index 0 is not read
		/// because GlobalId arrives as its own argument. A missing trailing item counts as "$". For
		/// example, with 8 items ElementType (index 8) and PredefinedType (index 9) are both parsed
		/// from "$". A field that fails to parse logs an error, clears isValid and falls back to a
		/// null entry. Parsing then goes on, so every bad field is reported in one pass.
		/// </summary>
		public static (bool, IfcBase) TryCompressorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool isValid = true;
			string item;
			item = data.Count > 1 ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(item, out ownerHistory_2))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 2 ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(item, out name_3))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 3 ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(item, out description_4))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 4 ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(item, out applicableOccurrence_5))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 5 ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(item, out hasPropertySets_6))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				// Collection fallbacks carry the shared empty collection as their value instead of
				// IfcId.Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = data.Count > 6 ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(item, out representationMaps_7))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = data.Count > 7 ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(item, out tag_8))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 8 ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(item, out elementType_9))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = data.Count > 9 ? data[9] : "$";
			Entry<IfcCompressorTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(item, out predefinedType_10))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCompressorTypeEnum> from " + item);
				// The enum fallback uses the NULL member together with DataEntry.Null.
				predefinedType_10 = new Entry<IfcCompressorTypeEnum>(DataEntry.Null, IfcCompressorTypeEnum.NULL);
			}

			// The object is built and registered through the public constructor even when isValid
			// is false, and the caller gets the flag alongside it.
			return (isValid, new IfcCompressorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>IFC4 : "IFCCOMPRESSORTYPE(" + GlobalId + "," + OwnerHistory + "," + Name + "," + Description + "," + ApplicableOccurrence + "," + HasPropertySets + "," + RepresentationMaps + "," + Tag + "," + ElementType + "," + PredefinedType + ");</summary>
		public override string ToString()
		{
			// Writes one entity line in the same attribute order the parser reads. Name,
			// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString
			// with the Database, while the other attributes use plain ToIfcString.
			return
					ImportIO.ToIfcString(IfcId) + "= IFCCOMPRESSORTYPE("
					+ global::ImportIO.ToIfcString(GlobalId) + ","
					+ ImportIO.ToIfcString(OwnerHistory) + ","
					+ ImportIO.SelectToIfcString(Name, Database) + ","
					+ ImportIO.SelectToIfcString(Description, Database) + ","
					+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
					+ ImportIO.ToIfcString(HasPropertySets) + ","
					+ ImportIO.ToIfcString(RepresentationMaps) + ","
					+ ImportIO.SelectToIfcString(Tag, Database) + ","
					+ ImportIO.SelectToIfcString(ElementType, Database) + ","
					+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds no references of its own, because PredefinedType holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Translates this entity's id and every reference through map, then builds the copy with
		/// the public constructor, which computes the hash from the translated values and registers
		/// the copy in other. GlobalId and PredefinedType are carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_0 = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcCompressorType(other, id_0, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in map has been copied or matched, so it returns at once; this
			// also stops recursion when add-ons lead back here.
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned first, so their target ids are known before the hash
			// and the lookup below use them.
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> elementType_9 = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
			// Keeps the GlobalId unless the target already uses it, in which case the copy gets a
			// fresh guid.
			QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

			// The hash is built from target-side references, so it can match entities that already
			// live in the target.
			uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			// The probe has no database and a null id and is never registered; it only serves as
			// the lookup key for ExistingIfcId.
			IEnumerable<IfcId> others = target.ExistingIfcId(new IfcCompressorType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
			if (others != null)
			{
				// Candidates are tried in ascending id order, so when several are deeply equal the
				// one with the lowest id is reused.
				foreach (IfcId itemId in others.OrderBy(x => x.Id))
				{
					IfcCompressorType other = (IfcCompressorType)target.GetObject(itemId);
					// Compares this source entity, with the source add-ons, against the candidate
					// with the target add-ons. The first match is recorded in map and nothing new
					// is created.
					if (DeepEquals(thisAddOns, other, targetAddOns, false))
					{
						map.Add(IfcId, itemId);
						return;
					}
				}
			}
			// The private constructor does not register, so AddToDatabase is called explicitly
			// once the object is built.
			IfcCompressorType item = new IfcCompressorType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
			item.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so any path that comes back
			// to this entity hits the early return.
			map.Add(IfcId, item.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList) && thisAddOnList != null)
			{
				// Add-on ids that the source database does not resolve to an object are skipped.
				foreach (IfcBase addOn in thisAddOnList.Select(id=>Database.GetObject(id)).Where(x => x != null))
				{
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
				}
			}
		}
		/// <summary>
		/// Does nothing: AddOnTo returns no hook, so this type never attaches itself to another
		/// entity.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also be equal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcCompressorType other)) return false;
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, the same fields ComputeContentHash leaves out.
		/// HasPropertySets uses the Express-set comparison and RepresentationMaps uses
		/// ContentEquals, matching AddExpressSet and Add in the hash. A change to one side must be
		/// made on the other as well.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcCompressorType other)) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
			if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
			if (Tag != other.Tag) return false;
			if (ElementType != other.ElementType) return false;
			if (PredefinedType != other.PredefinedType) return false;
			return true;
		}
		/// <summary>
		/// The fields are added in a fixed order; hashes only compare with each other if this order
		/// stays the same.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
		{
			Crc32 hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			hash.AddExpressSet(hasPropertySets_6);
			hash.Add(representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// The data-kind byte goes in first, so an absent entry differs from one holding a
			// value; an absent PredefinedType adds just that one byte.
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				hash.Add((byte)predefinedType_10.Value);
			}
			// The result is the finished Crc32 value as returned by Inverse.
			return hash.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this entity is never an add-on of another.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// References are hashed through ImportDeepComparison with the Database, not by raw id.
		/// PredefinedType is hashed as in ComputeContentHash. This entity's add-on list is then
		/// hashed as a set and added as a final value. The callAsAddOn argument is not read here.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte)PredefinedType.Value);
			}
			List<IfcId> thist;
			// thist is null when there is no add-on map or this id has no entry.
			thist = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tlthist) ? tlthist : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thist, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Follows the same field order as DeepHash and resolves each side's references in its own
		/// Database, so entities from two databases can be compared. It returns false at the first
		/// difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcCompressorType other)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
			// The enum holds no reference, so plain equality is enough here.
			if (PredefinedType != other.PredefinedType) { return false; }
			List<IfcId> thist;
			thist = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tlthist) ? tlthist : null;
			List<IfcId> othert;
			othert = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> tlothert) ? tlothert : null;
			// The add-on lists are compared as sets, each with its own database and add-on map,
			// passing true for callAsAddOn.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thist, thisAddOns, other.Database, othert, itemAddOns, true);
		}
	}
}
