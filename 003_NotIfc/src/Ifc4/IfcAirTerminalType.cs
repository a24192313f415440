/*
 * Represents one IFC air terminal type record held in an IfcDatabase. It can be parsed from a list
 * of STEP argument strings, written back as a STEP line, and copied into another database. The
 * public constructor derives a CRC32 content hash from every attribute except GlobalId and
 * OwnerHistory and then registers the object. The private constructor takes a ready hash and does
 * not register, so SpawnDeepCopyTo can build an unregistered probe to look for duplicates before
 * it adds anything. SameData and SameContent compare stored ids, while DeepHash and DeepEquals
 * follow references through the database and include add-ons.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// HasPropertySets is hashed and compared with the ExpressSet variants, while
	/// RepresentationMaps uses the plain ones; ComputeContentHash, SameContent, DeepHash and
	/// DeepEquals must keep the same pairing so that matching hashes and equality checks agree.
	/// </summary>
	public sealed class IfcAirTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// This is the only attribute added beyond the base type; it is an Entry, so it holds both
		/// a DataEntry state and an enum value, and both take part in hashing and comparison.
		/// </summary>
		public readonly Entry<IfcAirTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcAirTerminalType; }

		/// <summary>
		/// The hash is computed from the same arguments before the chained constructor runs, so it
		/// always matches the stored fields; AddToDatabase runs only after every field is set.
		/// </summary>
		public IfcAirTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// No registration happens here; callers either pass a null database to build a lookup
		/// probe or call AddToDatabase themselves once the object is complete.
		/// </summary>
		private IfcAirTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new object in db with a fresh id, for example id 42 when MaxIfcId returns 41.
		/// </summary>
		public static IfcAirTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10)
		{
			// A GlobalId may occur only once per database, so a guid that already resolves to an
			// id is rejected with an exception rather than duplicated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAirTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcAirTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// data holds the STEP arguments in declaration order; index 0 is not read here because the
		/// caller supplies the parsed GlobalId separately. Each field that fails to parse is
		/// logged, replaced by a null Entry, and the parse continues; the object is still built and
		/// registered, and only Success reports the failure.
		/// </summary>
		public static (bool Success, IfcBase Item) TryAirTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			{
				// Missing trailing arguments count as "$", the STEP null marker; with data.Count
				// of 5, indexes 5 through 9 all read "$".
				string s = 1 < data.Count ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
				s = 2 < data.Count ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
				s = 3 < data.Count ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
				s = 4 < data.Count ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
				s = 5 < data.Count ? data[5] : "$";
				// A collection that fails to parse falls back to the shared empty id collection
				// rather than a null reference, so later hashing and comparison can still
				// enumerate it.
				if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
				s = 6 < data.Count ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
				s = 7 < data.Count ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
				s = 8 < data.Count ? data[8] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
				s = 9 < data.Count ? data[9] : "$";
				// A failed enum falls back to IfcAirTerminalTypeEnum.NULL with a Null state.
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcAirTerminalTypeEnum> predefinedType)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAirTerminalTypeEnum> from " + s); predefinedType = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Null, IfcAirTerminalTypeEnum.NULL); }
				return (success, new IfcAirTerminalType(database, id, globalId_1, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType));
			}
		}

		/// <summary>
		/// The output argument order must match the index order read by
		/// TryAirTerminalTypeFromIfcString. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType pass through SelectToIfcString with the Database; OwnerHistory and both
		/// collections use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCAIRTERMINALTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// PredefinedType is an enum, not a reference, so the base class already reports every
		/// referenced id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		/// <summary>
		/// Each id is translated through map into the target's numbering, while GlobalId and
		/// PredefinedType are kept as they are. The public constructor registers the copy in other
		/// without the guid check that Spawn performs.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId copyId_1 = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> copyOwnerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> copyName_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> copyDescription_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> copyApplicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copyHasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copyRepresentationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> copyTag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> copyElementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcAirTerminalType(other, copyId_1, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object that is already in map has been copied or matched before, so shared
			// references and repeated visits do not produce a second copy.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so their target ids are known before the
				// hash and the probe are built from them.
				Entry<IfcId> copyOwnerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> copyName_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> copyDescription_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> copyApplicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copyHasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copyRepresentationMaps_7 = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> copyTag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> copyElementType_9 = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
				// When the target already uses this GlobalId, the copy gets a newly spawned guid
				// to keep guids unique in the target.
				QGuid copyGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, PredefinedType);
				// The probe has a null database and is never registered; it only lets the target
				// find candidates with a matching content hash.
				IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcAirTerminalType(null, IfcId.Null, copyGuid, copyOwnerHistory_2, copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, PredefinedType, contentHash));
				if (existingIds != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is the one reused.
					foreach (IfcId existingId in from x in existingIds orderby x.Id ascending select x)
					{
                        IfcAirTerminalType existing = (IfcAirTerminalType)target.GetObject(existingId);
                        // A hash match alone is not enough, so a full deep comparison, add-ons
                        // included, decides whether an existing object can stand in for this one.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// The hash computed above is passed in, so the private constructor is used and
				// registration is done explicitly on the next line.
				IfcAirTerminalType copy = new IfcAirTerminalType(target, new IfcId(target.MaxIfcId() + 1), copyGuid, copyOwnerHistory_2, copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, PredefinedType, contentHash);
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so any child that refers
				// back to this object resolves to the new copy.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var ids) && ids != null)
				{
					// Add-on ids that no longer resolve to an object in the source database are
					// skipped.
					foreach (IfcBase child in from id in ids select Database.GetObject(id) into x where x != null select x)
					{
						child.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}


		/// <summary>
		/// This type never attaches itself to another object (AddOnTo is empty), so there is
		/// nothing to do when it is reached as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Two objects hold the same data only when GlobalId and OwnerHistory match as well as
		/// every content attribute.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcAirTerminalType other)
			{
				if (GlobalId == other.GlobalId)
				{
					if (OwnerHistory == other.OwnerHistory)
					{
						return SameContent(other);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out on purpose so that this check matches the fields
		/// covered by ComputeContentHash; the nesting returns false at the first attribute that
		/// differs.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcAirTerminalType other)
			{
				if (Name == other.Name)
				{
					if (Description == other.Description)
					{
						if (ApplicableOccurrence == other.ApplicableOccurrence)
						{
							if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
							{
								if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
								{
									if (Tag == other.Tag)
									{
										if (ElementType == other.ElementType)
										{
											if (PredefinedType == other.PredefinedType)
											{
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The hash covers the same attributes as SameContent, so objects that differ only in guid
		/// or owner history get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalTypeEnum> predefinedType_10)
		{
			Crc32 hasher = new Crc32();
			hasher.Add(name_3);
			hasher.Add(description_4);
			hasher.Add(applicableOccurrence_5);
			hasher.AddExpressSet(hasPropertySets_6);
			hasher.Add(representationMaps_7);
			hasher.Add(tag_8);
			hasher.Add(elementType_9);
			// The state byte is always hashed, but the enum value is added only when the state is
			// Value, so a Null entry hashes the same whatever value it happens to hold.
			hasher.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				hasher.Add((byte)predefinedType_10.Value);
			}
			return hasher.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, each reference is hashed through the object it points to in
		/// Database, so equal structures held under different ids produce equal hashes.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hasher = new Crc32();
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ApplicableOccurrence, addOns);
			hasher.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			hasher.AddDeepHash(Database, RepresentationMaps, addOns);
			hasher.AddDeepHash(Database, Tag, addOns);
			hasher.AddDeepHash(Database, ElementType, addOns);
			hasher.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				hasher.Add((byte)PredefinedType.Value);
			}
			// When addOns is null or has no entry for this id, a null list is passed on, and this
			// object contributes only its own attributes plus that empty add-on result.
			List<IfcId> thisIdAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var tmpIdAddOns) ? tmpIdAddOns : null);
			hasher.Add(Database.DeepHashExpressSet(thisIdAddOns, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// The checks mirror DeepHash field by field and return at the first mismatch; references
		/// are resolved in each object's own database, so the two objects may live in different
		/// databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcAirTerminalType other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// The enum holds no reference, so it is compared directly, including its DataEntry
			// state.
			if (PredefinedType != other.PredefinedType) return false;
			List<IfcId> thisIdAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmpThisIdAddOns) ? tmpThisIdAddOns : null);
			List<IfcId> itemIdAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var tmpItemIdAddOns) ? tmpItemIdAddOns : null);
			// Finally, the add-on sets attached to each object are compared, looked up by each
			// object's own id in its own add-on dictionary.
			return Database.DeepEqualsExpressSet(thisIdAddOns, thisAddOns, other.Database, itemIdAddOns, itemAddOns, true);
		}
	}

}
