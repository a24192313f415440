/*
 * Models one IFC4 transformer type entity in an IfcDatabase and carries it through import, export,
 * copying and comparison. Imported rows pass through TryTransformerTypeFromIfcString, new entities
 * through Spawn, and both reach the constructor, which derives a content hash from every attribute
 * except the global id and owner history. ToString writes the attributes back in the same order
 * they are read. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same
 * attribute set and treat HasPropertySets as an unordered set, so they agree on which entities
 * count as duplicates. SpawnDeepCopyTo relies on that agreement to reuse an equal entity in the
 * target database.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
	// ENTITY IfcTransformerType ------------------------------------------------------
	public sealed class IfcTransformerType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Enum attribute held as an Entry, so it can be null as well as carry a value; unlike the
		/// inherited attributes it refers to no other entity.
		/// </summary>
		public readonly Entry<IfcTransformerTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcTransformerType; }

		/// <summary>
		/// Public construction path: it computes the content hash from the attributes and then
		/// registers the new object in the database it was given.
		/// </summary>
		public IfcTransformerType(IfcDatabase database, IfcId id, 
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
			Entry<IfcTransformerTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
				hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,  
				ComputeContentHash(name_3, description_4, applicableOccurrence_5, 
					hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration happens only here; the private constructor does not register, which is
			// what lets it build unattached objects.
			AddToDatabase();
		}

		/// <summary>
		/// Stores the attributes and takes a precomputed hash without touching the database, so
		/// callers can build a probe object or register it themselves later.
		/// </summary>
		IfcTransformerType(IfcDatabase database, IfcId id, 
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
			Entry<IfcTransformerTypeEnum> predefinedType_10, 
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
				hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new entity with a fresh id, failing instead of creating a second entity with
		/// the same global id.
		/// </summary>
		public static IfcTransformerType Spawn(IfcDatabase db, 
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
			Entry<IfcTransformerTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcTransformerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the database's current maximum, e.g. a maximum of 41 gives
			// 42.
			return new IfcTransformerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, 
				applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses the attribute strings of one row; data[0] is not read here, because the global id
		/// comes in already parsed, so attribute n is taken from data[n-1].
		/// </summary>
		public static (bool, IfcBase) TryTransformerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var result = true;
			// An index past the end of the row is read as "$", so a short row yields trailing
			// attributes in the "$" form instead of an index error.
			string strGlobalId_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(strGlobalId_1, out Entry<IfcId> ownerHistory_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strGlobalId_1);
				// After a parse failure the attribute becomes a null entry, the error is reported,
				// and parsing goes on, so one bad value does not stop the rest.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string strOwnerHistory_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(strOwnerHistory_2, out Entry<IfcId> name_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strOwnerHistory_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string strName_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(strName_3, out Entry<IfcId> description_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strName_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string strDescription_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(strDescription_4, out Entry<IfcId> applicableOccurrence_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strDescription_4);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string strApplicableOccurrence_5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(strApplicableOccurrence_5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strApplicableOccurrence_5);
				// The two collection attributes fall back to an empty id collection instead of a
				// null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string strHasPropertySets_6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(strHasPropertySets_6, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strHasPropertySets_6);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string strRepresentationMaps_7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(strRepresentationMaps_7, out Entry<IfcId> tag_8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strRepresentationMaps_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string strTag_8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(strTag_8, out Entry<IfcId> elementType_9))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strTag_8);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string strElementType_9 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(strElementType_9, out Entry<IfcTransformerTypeEnum> predefinedType_10))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTransformerTypeEnum> from " + strElementType_9);
				predefinedType_10 = new Entry<IfcTransformerTypeEnum>(DataEntry.Null, IfcTransformerTypeEnum.NULL);
			}
			// The object is always built and registered, even when some attributes failed; the
			// boolean tells the caller whether all of them parsed.
			return (result, new IfcTransformerType(database, id, globalId_1, 
				ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
				hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		
		/// <summary>
		/// Select-typed attributes are written through the database so the referenced data can be
		/// resolved; the attribute order matches the order the parser reads.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCTRANSFORMERTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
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
		/// The predefined type is an enum, so this type adds no references beyond those of its
		/// base.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Recreates this entity in another database with every id translated through the map; the
		/// global id is kept unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy_2 = IfcId.IfcIdCopy(map);
			var copy_3 = OwnerHistory.IfcIdCopy(map);
			var copy_4 = Name.IfcIdCopy(map);
			var copy_5 = Description.IfcIdCopy(map);
			var copy_6 = ApplicableOccurrence.IfcIdCopy(map);
			var copy_7 = HasPropertySets.IfcIdCopy(map);
			var copy_8 = RepresentationMaps.IfcIdCopy(map);
			var copy_9 = Tag.IfcIdCopy(map);
			var copy_10 = ElementType.IfcIdCopy(map);
			// The public constructor registers the copy in the target database, so the result
			// needs no further handling.
			var _ = new IfcTransformerType(other, copy_2, GlobalId, copy_3, copy_4, copy_5, copy_6, copy_7, copy_8, copy_9, copy_10, PredefinedType);
		}

		/// <summary>
		/// Copies this entity and everything it refers to into the target database, reusing an
		/// equal existing entity there when one is found, and records old-to-new ids in the map.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, 
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already copied or matched: stopping here prevents duplicates and repeated work when
			// several entities share this one.
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned first, so the ids passed to the copy are already ids
			// in the target database.
			var copy_null_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_null_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The global id is kept when the target does not use it yet; otherwise the target
			// supplies a new one.
			var copy_null_1 = target.GetIfcIdForGuid(GlobalId) is null ? GlobalId : target.SpawnGuid();
			var copy_hash = ComputeContentHash(copy_null_3, copy_null_4, copy_null_5, copy_null_6, copy_null_7, copy_null_8, copy_null_9, PredefinedType);
			// A probe with no database and a null id is built only to look up candidates with the
			// same content in the target.
			var similarExisting = target.ExistingIfcId(new IfcTransformerType(null, IfcId.Null, copy_null_1, copy_null_2, copy_null_3, copy_null_4, copy_null_5, copy_null_6, copy_null_7, copy_null_8, copy_null_9, PredefinedType, copy_hash));
			if (similarExisting is { })
				foreach (var item in similarExisting.OrderBy(x => x.Id))
				{
					// Candidates are checked in ascending id order with the full deep comparison,
					// and the first equal one is reused and mapped.
					if (DeepEquals(thisAddOns, (IfcTransformerType)target.GetObject(item), targetAddOns, false))
					{
						map.Add(IfcId, item);
						return;
					}
				}
			// No equal entity was found, so a new one gets the next free id and the hash computed
			// above.
			var copy = new IfcTransformerType(target, new IfcId(target.MaxIfcId() + 1), copy_null_1, copy_null_2, copy_null_3, copy_null_4, copy_null_5, copy_null_6, copy_null_7, copy_null_8, copy_null_9, PredefinedType, copy_hash);
			copy.AddToDatabase();
			map.Add(IfcId, copy.IfcId);
			// Add-ons attached to the original are copied next and hooked onto the new copy's id.
			if (thisAddOns.TryGetValue(IfcId, out var addOnsOfThis) && addOnsOfThis is not null)
				foreach (var item in addOnsOfThis.Select(id => Database.GetObject(id)).Where(x => x is not null))
					item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
		}

		/// <summary>
		/// Adds nothing to the target when called as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Full equality: global id and owner history must match as well as all content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
			if (item is not IfcTransformerType cast) return false;
			if (GlobalId != cast.GlobalId) return false;
			if (OwnerHistory != cast.OwnerHistory) return false;
			return SameContent(cast);
		}

		/// <summary>
		/// Compares only the attributes that feed the content hash, so objects that are equal here
		/// also have the same hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (item is not IfcTransformerType cast) return false;
			if (Name != cast.Name) return false;
			if (Description != cast.Description) return false;
			if (ApplicableOccurrence != cast.ApplicableOccurrence) return false;
			// HasPropertySets is compared as a set, the way the hash treats it; RepresentationMaps
			// uses the plain collection comparison, as it does in the hash.
			if (!HasPropertySets.ContentEqualsExpressSet(cast.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(cast.RepresentationMaps)) return false;
			if (Tag != cast.Tag) return false;
			if (ElementType != cast.ElementType) return false;
			if (PredefinedType != cast.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Hashes the same attributes SameContent compares, in a fixed order; global id and owner
		/// history are left out so copies with a different guid still match.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransformerTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The entry state byte is hashed before the value, so a null predefined type adds only
			// that byte and cannot hash the same way as a set value.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}       

		/// <summary>
		/// Like the content hash, but it follows referenced entities through the database and
		/// includes this entity's add-ons.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// A missing addOns dictionary or no entry for this id gives a null list, which is
			// hashed as the add-on set.
			var thisAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Deep equality across two databases: referenced entities are compared by content, not by
		/// id, and add-ons are compared as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (item is not IfcTransformerType cast) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cast.Database, cast.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cast.Database, cast.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, cast.Database, cast.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, cast.Database, cast.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, cast.Database, cast.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, cast.Database, cast.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, cast.Database, cast.ElementType, itemAddOns)) return false;
			// The enum refers to no entity, so it is compared directly.
			if (PredefinedType != cast.PredefinedType) return false;
			// Looks up each side's add-ons under its own id in its own dictionary, using null when
			// there are none.
			var thisAddOns_ = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var thisAddOn) ? thisAddOn : null;
			var itemAddOns_ = itemAddOns is not null && itemAddOns.TryGetValue(cast.IfcId, out var itemAddOn) ? itemAddOn : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, cast.Database, itemAddOns_, itemAddOns, true)) return false;
			return true;
		}
	}
}
