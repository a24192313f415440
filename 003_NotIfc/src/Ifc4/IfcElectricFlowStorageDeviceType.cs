/*
 * Represents one electric flow storage device type record inside an IfcDatabase and moves it
 * between text, databases and comparisons. The class can be parsed from a list of attribute
 * strings, created fresh with Spawn, written back out as a single text line by ToString, copied
 * into another database with AddCopyTo, or deep-copied with SpawnDeepCopyTo. Deep copying reuses
 * an equal record already in the target when it can find one, first by content hash and then by
 * DeepEquals. The copy methods share an id map from source ids to target ids, and the deep methods
 * also share per-database add-on lists keyed by the owner's id. Hashing and comparison ignore
 * GlobalId and OwnerHistory except in SameData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	using ListOf_IfcId = List<IfcId>;
	public sealed class IfcElectricFlowStorageDeviceType : IfcFlowStorageDeviceType
	{
		/// <summary>
		/// The only attribute this class adds; all other attributes are held by the base type. The
		/// Entry wrapper carries a DataEntry flag, so a Null entry is distinguished from an actual
		/// enum value.
		/// </summary>
		public readonly Entry<IfcElectricFlowStorageDeviceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricFlowStorageDeviceType;
		}


		/// <summary>
		/// Every object built through this constructor registers itself in the database. It does so
		/// after the private constructor has stored the content hash and PredefinedType. The hash
		/// covers only the content attributes, not globalId_1 or ownerHistory_2.
		/// </summary>
		public IfcElectricFlowStorageDeviceType
		( IfcDatabase database
		, IfcId id
		, Obtevia.QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> applicableOccurrence_5
		, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
		, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
		, Entry<IfcId> tag_8
		, Entry<IfcId> elementType_9
		, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10
		)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}


		/// <summary>
		/// Builds the object from a hash that has already been computed, and does not register it.
		/// SpawnDeepCopyTo relies on this to build a throwaway lookup probe with a null database,
		/// and to build a copy that it registers explicitly.
		/// </summary>
		private IfcElectricFlowStorageDeviceType
		( IfcDatabase database
		, IfcId id
		, Obtevia.QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> applicableOccurrence_5
		, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
		, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
		, Entry<IfcId> tag_8
		, Entry<IfcId> elementType_9
		, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10
		, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}



		/// <summary>
		/// Creates a brand-new record in db, with its id one past the current maximum; for example,
		/// a maximum of 41 gives id 42. A guid already present in db is rejected with an exception,
		/// so a guid maps to at most one record per database.
		/// </summary>
		public static IfcElectricFlowStorageDeviceType Spawn
		( IfcDatabase db
		, Obtevia.QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> applicableOccurrence_5
		, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
		, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
		, Entry<IfcId> tag_8
		, Entry<IfcId> elementType_9
		, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10
		)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new System.Exception("IfcElectricFlowStorageDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcElectricFlowStorageDeviceType
			(	db
			, new IfcId(db.MaxIfcId() + 1)
			, globalId_1
			, ownerHistory_2
			, name_3
			, description_4
			, applicableOccurrence_5
			, hasPropertySets_6
			, representationMaps_7
			, tag_8
			, elementType_9
			, predefinedType_10
			);
		}


		/// <summary>
		/// Parses positions 1 to 9 of data into the attributes in constructor order. data[0] is not
		/// read here, because the guid arrives already parsed. A failed field is logged as an error
		/// and replaced by a Null entry, and parsing continues. The returned flag is false if any
		/// field failed, but the object is still built and registered either way.
		/// </summary>
		public static (bool, IfcBase) TryElectricFlowStorageDeviceTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string s;
			// Short lists are tolerated: a missing position is read as "$" and goes through the
			// same parser, so a list with 5 items gives "$" for positions 5 to 9.
			s = (1 < data.Count) ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (5 < data.Count) ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (6 < data.Count) ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (7 < data.Count) ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (8 < data.Count) ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (9 < data.Count) ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(s, out Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricFlowStorageDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum> from " + s);
				// The enum fallback uses the enum's own NULL member wrapped in a Null entry,
				// mirroring the IfcId.Null and empty-collection fallbacks above.
				predefinedType_10 = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Null, @IfcElectricFlowStorageDeviceTypeEnum.NULL);
			}
			// The object is created even when result is false, so a partially parsed record still
			// ends up in the database with Null attributes.
			return (result, 
				new IfcElectricFlowStorageDeviceType
				( database
				, id
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, applicableOccurrence_5
				, hasPropertySets_6
				, representationMaps_7
				, tag_8
				, elementType_9
				, predefinedType_10
				)
			);
		}


		public override string ToString()
		{
			// Writes the attributes in the same order as the constructor and the parser, so the
			// output can be parsed back. Attributes passed to SelectToIfcString are written with
			// the help of Database, while the others are formatted from the entry alone.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCELECTRICFLOWSTORAGEDEVICETYPE("
				+ global::ImportIO.ToIfcString (GlobalId) + ","
				+ ImportIO.ToIfcString (OwnerHistory) + ","
				+ ImportIO.SelectToIfcString (Name, Database) + ","
				+ ImportIO.SelectToIfcString (Description, Database) + ","
				+ ImportIO.SelectToIfcString (ApplicableOccurrence, Database) + ","
				+ ImportIO.ToIfcString (HasPropertySets) + ","
				+ ImportIO.ToIfcString (RepresentationMaps) + ","
				+ ImportIO.SelectToIfcString (Tag, Database) + ","
				+ ImportIO.SelectToIfcString (ElementType, Database) + ","
				+ ImportIO.ToIfcString (PredefinedType) + ");"
				;
		}


		/// <summary>
		/// Adds no references of its own, since PredefinedType is an enum rather than an id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
			=> base.ReferencedIfcIds();


		/// <summary>
		/// Remaps every id attribute, and the object's own id, through map into other's id space.
		/// GlobalId and PredefinedType are carried over unchanged. The new object registers itself
		/// in other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId copyId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> copyName = Name.IfcIdCopy(map);
			Entry<IfcId> copyDescription = Description.IfcIdCopy(map);
			Entry<IfcId> copyApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> copyHasPropertySets = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> copyRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> copyTag = Tag.IfcIdCopy(map);
			Entry<IfcId> copyElementType = ElementType.IfcIdCopy(map);
			IfcElectricFlowStorageDeviceType copy_IfcElectricFlowStorageDeviceType = new IfcElectricFlowStorageDeviceType
			    ( other
			    , copyId
			    , GlobalId
			    , copyOwnerHistory
			    , copyName
			    , copyDescription
			    , copyApplicableOccurrence
			    , copyHasPropertySets
			    , copyRepresentationMaps
			    , copyTag
			    , copyElementType
			    , PredefinedType
			    );
		}


		/// <summary>
		/// Returns at once when this id is already in map, which stops repeated work and cycles.
		/// Referenced entities are spawned into target first, so the attributes hold target ids
		/// before hashing. An equal existing record is then reused if one exists; otherwise a new
		/// record is added.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, ListOf_IfcId> thisAddOns, IfcDatabase target, Dictionary<IfcId, ListOf_IfcId> targetAddOns)
		{
			if(!map.ContainsKey(this.IfcId))
			{
				Entry<IfcId> spawnOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> spawnName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> spawnDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> spawnApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> spawnHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> spawnRepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> spawnTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> spawnElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid unless target already uses it, in which case target
				// supplies a fresh guid.
				Obtevia.QGuid targetGuid = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();
				uint hash = ComputeContentHash(spawnName, spawnDescription, spawnApplicableOccurrence, spawnHasPropertySets, spawnRepresentationMaps, spawnTag, spawnElementType, PredefinedType);
				// The probe is built through the private constructor, so it is never registered.
				// It only lets target look up records with the same content hash.
				var existing = target.ExistingIfcId
					(new IfcElectricFlowStorageDeviceType
						( null
						, IfcId.Null
						, targetGuid
						, spawnOwnerHistory
						, spawnName
						, spawnDescription
						, spawnApplicableOccurrence
						, spawnHasPropertySets
						, spawnRepresentationMaps
						, spawnTag
						, spawnElementType
						, PredefinedType
						, hash
						)
					);
				if(existing != null)
				{
					// Candidates are tried in ascending id order, so the same target record is
					// chosen on every run. The first deep match is mapped, and its add-ons are not
					// spawned again.
					foreach (var ifcId in existing.OrderBy(x => x.Id))
					{
						var entry = (IfcElectricFlowStorageDeviceType)target.GetObject(ifcId);
						if (DeepEquals(thisAddOns, entry, targetAddOns, false))
						{
							map.Add(this.IfcId, ifcId);
							return;
						}
					}
				}
				var copy = new IfcElectricFlowStorageDeviceType
				    ( target
				    , new IfcId(target.MaxIfcId() + 1)
				    , targetGuid
				    , spawnOwnerHistory
				    , spawnName
				    , spawnDescription
				    , spawnApplicableOccurrence
				    , spawnHasPropertySets
				    , spawnRepresentationMaps
				    , spawnTag
				    , spawnElementType
				    , PredefinedType
				    , hash
				    );
				// Registration happens here explicitly, because the private constructor does not
				// do it.
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so any add-on that refers
				// back to this record resolves to the new copy.
				map.Add(this.IfcId, copy.IfcId);
				// Add-on lists that are null, and ids that Database no longer resolves, are
				// skipped. Each remaining add-on attaches itself to copy.IfcId in target.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnsToSpawn) && (addOnsToSpawn != null))
				{
					foreach(var ifcId in addOnsToSpawn.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						ifcId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}


		/// <summary>
		/// Has no effect: this type attaches nothing when spawned as an add-on, which matches
		/// AddOnTo returning nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, ListOf_IfcId> thisAddOns, IfcDatabase target, Dictionary<IfcId, ListOf_IfcId> targetAddOns, IfcId hookId)
		{
		}


		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match. Any other type, or
		/// null, compares unequal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}

			if (item is IfcElectricFlowStorageDeviceType typed)
			{
				if (this.GlobalId != typed.GlobalId)
				{
					return false;
				}
				if (this.OwnerHistory != typed.OwnerHistory)
				{
					return false;
				}
				return SameContent(typed);
			}
			return false;
		}


		/// <summary>
		/// Compares attributes directly, without following references into the database.
		/// HasPropertySets uses the set comparison and RepresentationMaps the plain one.
		/// ComputeContentHash and the deep methods split these two attributes the same way, so
		/// equal contents also produce equal hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}

			if (item is IfcElectricFlowStorageDeviceType typed)
			{
				if(Name != typed.Name)
				{
					return false;
				}
				if(Description != typed.Description)
				{
					return false;
				}
				if(ApplicableOccurrence != typed.ApplicableOccurrence)
				{
					return false;
				}
				if(!ImportExtensions.ContentEqualsExpressSet(HasPropertySets,typed.HasPropertySets))
				{
					return false;
				}
				if(!ImportExtensions.ContentEquals(RepresentationMaps,typed.RepresentationMaps))
				{
					return false;
				}
				if(Tag != typed.Tag)
				{
					return false;
				}
				if(ElementType != typed.ElementType)
				{
					return false;
				}
				return PredefinedType == typed.PredefinedType;
			}
			return false;
		}


		/// <summary>
		/// Leaves out guid and owner history, so records that differ only in those attributes share
		/// a hash, in line with SameContent. The enum contributes its Data flag byte, and its value
		/// byte only when the flag is Value, so all Null entries hash alike whatever value they
		/// hold.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc32.Add((byte)predefinedType_10.Value);
			}
			// The accumulated CRC is returned through the Inverse property, and DeepHash finishes
			// the same way.
			return crc32.Inverse;
		}


		public override IEnumerable<IfcId> AddOnTo()
			=> System.Linq.Enumerable.Empty<IfcId>();


		/// <summary>
		/// Resolves references in Database, so records in different databases with structurally
		/// equal content hash alike. It also mixes in the hash of this record's add-on list, so
		/// that DeepEquals results stay consistent with the hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, ListOf_IfcId> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc32.AddDeepHash(Database, RepresentationMaps, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.AddDeepHash(Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc32.Add((byte)PredefinedType.Value);
			}
			// A null add-on dictionary, or one with no entry for this id, contributes the hash of
			// a null list.
			List<IfcId> hasAddOns = (addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return crc32.Inverse;
		}


		/// <summary>
		/// Compares content across two databases, with each side resolving its own ids and add-on
		/// dictionary. GlobalId and OwnerHistory are not compared, which lets SpawnDeepCopyTo match
		/// records whose guid changed. Checks run attribute by attribute and stop at the first
		/// mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, ListOf_IfcId> thisAddOns, IIfcBase item, Dictionary<IfcId, ListOf_IfcId> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
			{
				return false;
			}

			if(item is IfcElectricFlowStorageDeviceType typed)
			{
				if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
				{
					return false;
				}
				if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
				{
					return false;
				}
				if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns))
				{
					return false;
				}
				if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns))
				{
					return false;
				}
				if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns))
				{
					return false;
				}
				if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns))
				{
					return false;
				}
				if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns))
				{
					return false;
				}
				if(PredefinedType != typed.PredefinedType)
				{
					return false;
				}
				// Finally, the two add-on lists are compared with the set comparison; a missing
				// dictionary or entry on either side is passed on as null.
				List<IfcId> hasAddOns = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
				List<IfcId> itemHasAddOns = (itemAddOns != null) && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> y) ? y : null;
				return SharedDeepComparison.DeepEqualsExpressSet(this.Database, hasAddOns, thisAddOns, typed.Database, itemHasAddOns, itemAddOns, true);
			}
			return false;
		}
	}
}
