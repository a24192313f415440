/*
 * Defines the cooled beam type record: it holds one enumerated PredefinedType on top of the fields
 * it passes to IfcEnergyConversionDeviceType. It can be built in four ways: parsed from a list of
 * text fields, created fresh with Spawn, copied to another database with AddCopyTo, or deep-copied
 * with SpawnDeepCopyTo. The deep copy reuses a matching object in the target where one exists. A
 * content hash covers every field except GlobalId and OwnerHistory, the same fields SameContent
 * compares. It is computed once at construction and handed to the base constructor. DeepHash and
 * DeepEquals follow references and add-on lists through ImportDeepComparison and
 * SharedDeepComparison.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc4
{
	public sealed class IfcCooledBeamType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Enum entry with its own presence state; it holds no IfcId, so it is never remapped
		/// during copies.
		/// </summary>
		public readonly Entry<IfcCooledBeamTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcCooledBeamType;

		/// <summary>
		/// Registering constructor: computes the content hash from the given fields, then adds the
		/// finished object to the database.
		/// </summary>
		public IfcCooledBeamType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs only after the private constructor has set PredefinedType, so the object is
			// complete when it is registered.
			AddToDatabase();
		}

		/// <summary>
		/// Non-registering constructor that takes a precomputed hash. SpawnDeepCopyTo uses it to
		/// build a probe object with a null database and to create the real item, which it then
		/// registers itself.
		/// </summary>
		private IfcCooledBeamType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10, uint contentHash) 
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new object with the next free id in db; duplicate GUIDs are rejected rather
		/// than reassigned.
		/// </summary>
		public static IfcCooledBeamType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcCooledBeamType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The id is one past the current maximum: if MaxIfcId returns 41, the new object gets
			// 42.
			return new IfcCooledBeamType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads fields from index 1 onward; globalId_1 arrives already parsed. A missing trailing
		/// field is read as "$", so a list of 6 items reads indices 6 to 9 as "$". A field that
		/// fails to parse sets ok to false, logs a warning and falls back to a Null entry. Even
		/// then an object is built and, through the public constructor, added to the database;
		/// callers must check the bool.
		/// </summary>
		public static (bool, IfcBase) TryCooledBeamTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string p;

			p = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			p = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			p = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			p = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> applicableOccurrence_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			p = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {p}");
				// Collection fields fall back to a shared empty collection rather than a null
				// reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			p = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {p}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			p = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			p = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> elementType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			p = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcCooledBeamTypeEnum> predefinedType_10))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcCooledBeamType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcCooledBeamTypeEnum> from {p}");
				predefinedType_10 = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Null, IfcCooledBeamTypeEnum.NULL);
			}

			return (ok, new IfcCooledBeamType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the object as one IFC record line. Name, Description, ApplicableOccurrence, Tag
		/// and ElementType go through SelectToIfcString with the Database, since their written form
		/// depends on the referenced object.
		/// </summary>
		public override string ToString()
			=> ImportIO.ToIfcString(IfcId) + "= IFCCOOLEDBEAMTYPE("
				+ $"{(global::ImportIO.ToIfcString(GlobalId))},"
				+ $"{ImportIO.ToIfcString(OwnerHistory)},"
				+ $"{ImportIO.SelectToIfcString(Name, Database)},"
				+ $"{ImportIO.SelectToIfcString(Description, Database)},"
				+ $"{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},"
				+ $"{ImportIO.ToIfcString(HasPropertySets)},"
				+ $"{ImportIO.ToIfcString(RepresentationMaps)},"
				+ $"{ImportIO.SelectToIfcString(Tag, Database)},"
				+ $"{ImportIO.SelectToIfcString(ElementType, Database)},"
				+ $"{ImportIO.ToIfcString(PredefinedType)});";

		/// <summary>
		/// PredefinedType is an enum, so it adds no references beyond those the base collects.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
			=> base.ReferencedIfcIds();

		/// <summary>
		/// Recreates this object in other, with its own id and every reference translated through
		/// map. GlobalId and PredefinedType are kept as they are, and the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);

			new IfcCooledBeamType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// Copies this object into target unless map already holds it; the map check keeps a shared
		/// object from being copied twice.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned first, so each returned entry already carries the
				// target-side id recorded in map.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				// Keeps the original GUID unless target already uses it, in which case target
				// supplies a fresh one.
				QGuid guid_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

				uint hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);

				// The probe has no database and is not registered; it only lets target look up
				// candidates with the same content, presumably via the hash.
				IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCooledBeamType(null, IfcId.Null, guid_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash));
				if (existing != null)
					foreach (IfcId checkId in existing.OrderBy(x => x.Id))
					{
						IfcCooledBeamType check = (IfcCooledBeamType)target.GetObject(checkId);
						// Compares this source object against the candidate, each with its own
						// add-on table, so add-ons must match too.
						if (DeepEquals(thisAddOns, check, targetAddOns))
						{
							map.Add(IfcId, checkId);
							// A reused match returns before the add-on step, because the existing
							// object's add-ons were already compared equal.
							return;
						}
					}

				// No match: the new object takes the next free id in target; if MaxIfcId is 99, it
				// gets 100.
				var item = new IfcCooledBeamType(target, new IfcId(target.MaxIfcId() + 1), guid_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash);
				item.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so an add-on that refers
				// back to this object finds it in map.
				map.Add(IfcId, item.IfcId);

				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
					if (addOnIds != null)
						foreach (IfcBase addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
			}
		}

		/// <summary>
		/// This type never attaches to another object as an add-on, which matches AddOnTo returning
		/// nothing, so there is nothing to spawn.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			return;
		}

		/// <summary>
		/// Full equality: identity fields GlobalId and OwnerHistory first, then every content field
		/// through SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
				if (item is IfcCooledBeamType typeItem)
					if (GlobalId == typeItem.GlobalId && OwnerHistory == typeItem.OwnerHistory)
						return SameContent(typeItem);
			return false;
		}

		/// <summary>
		/// Ignores GlobalId and OwnerHistory, so two objects that differ only in identity count as
		/// equal. HasPropertySets uses the express-set comparison, while RepresentationMaps uses
		/// the plain one.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
				if (item is IfcCooledBeamType typeItem)
					if (Name == typeItem.Name)
						if (Description == typeItem.Description)
							if (ApplicableOccurrence == typeItem.ApplicableOccurrence)
								if (HasPropertySets.ContentEqualsExpressSet(typeItem.HasPropertySets))
									if (RepresentationMaps.ContentEquals(typeItem.RepresentationMaps))
										if (Tag == typeItem.Tag)
											if (ElementType == typeItem.ElementType)
												if (PredefinedType == typeItem.PredefinedType)
													return true;
			return false;
		}



		/// <summary>
		/// Hashes exactly the fields SameContent compares, in a fixed order; changing that order
		/// changes every stored hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10)
		{
			var Hash = new Crc32();

			ImportIO.Add(Hash, name_3);
			ImportIO.Add(Hash, description_4);
			ImportIO.Add(Hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(Hash, hasPropertySets_6);
			ImportExtensions.Add(Hash, representationMaps_7);
			ImportIO.Add(Hash, tag_8);
			ImportIO.Add(Hash, elementType_9);
			// The presence state is always hashed; the enum value is added only when it is
			// present. A null entry therefore hashes the same whatever placeholder it holds.
			Hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) Hash.Add((byte)predefinedType_10.Value);

			return Hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
			=> Enumerable.Empty<IfcId>();

		/// <summary>
		/// Like the content hash, but each reference is hashed by what it points to in Database, so
		/// equal structures in different databases hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			var hash = new Crc32();

			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);

			// With no add-on table or no entry for this id, the list is null, and that case is
			// still hashed.
			List<IfcId> list = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null);
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));

			return hash.Inverse;
		}

		/// <summary>
		/// Field-by-field deep comparison in the same order as DeepHash, returning false at the
		/// first difference. Each side resolves its references in its own database and add-on
		/// table.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			if (item == null)
				return false;
			if (!(item is IfcCooledBeamType typeItem))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typeItem.Database, typeItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typeItem.Database, typeItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typeItem.Database, typeItem.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typeItem.Database, typeItem.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typeItem.Database, typeItem.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typeItem.Database, typeItem.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typeItem.Database, typeItem.ElementType, itemAddOns)) return false;
			// Compared directly, since the enum holds no references to follow.
			if (PredefinedType != typeItem.PredefinedType) return false;

			List<IfcId> list = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null);
			List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(typeItem.IfcId, out List<IfcId> l_2) ? l_2 : null);
			// The add-on lists are compared last; an entry missing on one side is passed as null
			// to the set comparison.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, typeItem.Database, itemList, itemAddOns, true);
		}
	}
}
