/*
 * Holds one fastener type record of an IfcDatabase and implements parsing from attribute strings,
 * writing back as a STEP line, copying into another database, and comparison. The public
 * constructor computes a content hash over every attribute except GlobalId and OwnerHistory, then
 * registers the object through AddToDatabase. The private constructor takes a ready hash and does
 * not register, which lets SpawnDeepCopyTo build an unregistered probe and register a real copy
 * only when no match exists. A shared map from source ids to target ids links the copy methods, so
 * each entity is copied only once.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ImportIO = NotIfc.ImportIO;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// A fastener type defines the specific attributes for a standard fastener, such as a bolt, nut or nail. Its specific occurrences are defined by the IfcFastener entity.
	/// </summary>
	public sealed partial class IfcFastenerType : IfcElementComponentType
    {
		public override IfcClassId ClassId() { return IfcClassId.IfcFastenerType; }
        /*
         PREDEFINEDTYPE : OPTIONAL IfcFastenerTypeEnum: Identifies the predefined types of a fastener element from which the type required may be set.
        */
        public readonly Entry<IfcFastenerTypeEnum> PredefinedType;
		// constructor
		public IfcFastenerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{ AddToDatabase(); }
		/// <summary>
		/// Does not call AddToDatabase, so callers decide whether and when the object joins a
		/// database.
		/// </summary>
		private IfcFastenerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10, /* contentHash */ uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}


		// spawn constructor
		public static IfcFastenerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10)
		{
			// Refuses a GUID already present in db. Otherwise the new id is one past the highest,
			// e.g. highest 41 gives 42, and the public constructor registers the object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcFastenerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFastenerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		// from IFC string definition

		public static (bool, IfcBase) TryFastenerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// data[k] holds attribute k+1, so data[0] is not read here because the GUID arrives
			// already parsed. result stays true only if every attribute parses. Each failure logs
			// an error and substitutes an unset entry, so an object is still built.
			bool result = true;
			string s;
			// A missing trailing field is read as the STEP unset marker "$"; e.g. a list of 9
			// items parses predefinedType_10 from "$".
			s = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 5 ? data[5] : "$";
			// Collection attributes fall back to an empty collection rather than a null reference.
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcFastenerTypeEnum> predefinedType_10))
			{
				result = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcFastenerTypeEnum> from " + s);
				// The enum attribute falls back to IfcFastenerTypeEnum.NULL with Data set to Null.
				predefinedType_10 = new Entry<IfcFastenerTypeEnum>(DataEntry.Null, IfcFastenerTypeEnum.NULL);
			}
			// The object is built and, through the public constructor, added to the database even
			// when result is false.
			return (result, new IfcFastenerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		// IfcString
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCFASTENERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

		/// <summary>
		/// PredefinedType is an enum and holds no ids, so this adds nothing to the base list.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		// Copy
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id-valued attribute and the entity's own id are translated through map.
			// GlobalId and PredefinedType are carried over unchanged, and the public constructor
			// is what places the copy in other.
			IfcId newId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			var copy = new IfcFastenerType(other, newId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
	
		// Spawn
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already mapped has been spawned or matched before, so reaching it again
			// along another reference path adds nothing.
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned or matched first, so their target-side ids are known
			// before this entity is built or compared.
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the source GUID unless the target already uses it, in which case a fresh one
			// is taken.
			QGuid guid_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			// The hash is taken over target-side ids, so it lines up with the hashes of entities
			// already stored in target.
			uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			// The probe has a null database and IfcId.Null and is never registered; it serves only
			// the hash lookup, which yields candidate ids or null.
			var identicalItems = target.ExistingIfcId(new IfcFastenerType(null, IfcId.Null, guid_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
			if (null != identicalItems)
			{
				// Sorting by Id makes the choice repeatable: when several candidates match, the
				// lowest id wins.
				foreach (var ifcId in identicalItems.OrderBy(x => x.Id))
				{
					IfcFastenerType other = (IfcFastenerType)target.GetObject(ifcId);
					// Equal hashes can still differ, so DeepEquals, which includes both add-on
					// lists, confirms the match.
					if (DeepEquals(thisAddOns, other, targetAddOns, false))
					{
						// A match reuses the existing entity, so no copy is created and this
						// entity's add-ons are not spawned.
						map.Add(IfcId, ifcId);
						return;
					}
				}
			}
			// The new id is one past the highest in target. Registration follows separately
			// because the private constructor does not register.
			var copy = new IfcFastenerType(target, new IfcId(target.MaxIfcId() + 1), guid_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
			copy.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, and each add-on is spawned
			// with the copy's id as its hook.
			map.Add(IfcId, copy.IfcId);
			// add the add-ons
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnSet) && null != addOnSet)
			{
				// Ids that GetObject resolves to null are skipped.
				foreach (var obj in
					from entityId in addOnSet
					select Database.GetObject(entityId)
					into obj
					where null != obj
					select obj)
				{
					obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}
		
		/// <summary>
		/// Left empty, matching AddOnTo, which names no hook for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the SameContent check, because those two attributes
		/// are left out of the content comparison and hash.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			IfcFastenerType o;
			return (null != item) && (null != (o = item as IfcFastenerType)) && SameContent(o) && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory;
		}
		
		public override bool SameContent(IIfcBase item)
		{
			IfcFastenerType o;
			// HasPropertySets is compared with the set variant, matching AddExpressSet in
			// ComputeContentHash, while RepresentationMaps uses plain ContentEquals, matching
			// plain Add. Keep this method and the hash in step so equal content gives equal
			// hashes.
			return (null != item) && (null != (o = item as IfcFastenerType)) && Name == o.Name && Description == o.Description && ApplicableOccurrence == o.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets) && RepresentationMaps.ContentEquals(o.RepresentationMaps) && Tag == o.Tag && ElementType == o.ElementType && PredefinedType == o.PredefinedType;
		}

		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so records with the same content but different
		/// GUIDs or owner histories share a hash and can be found as candidates in SpawnDeepCopyTo.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFastenerTypeEnum> predefinedType_10)
		{
			unchecked
			{
				Crc32 hash = new Crc32();
				hash.Add(name_3);
				hash.Add(description_4);
				hash.Add(applicableOccurrence_5);
				hash.AddExpressSet(hasPropertySets_6);
				hash.Add(representationMaps_7);
				hash.Add(tag_8);
				hash.Add(elementType_9);
				// An unset entry contributes only its Data byte. For example, Data Null with Value
				// NULL hashes the same as Data Null with any other Value.
				hash.Add((byte)predefinedType_10.Data);
				if (predefinedType_10.Data == DataEntry.Value) hash.Add(((byte)predefinedType_10.Value));
				return hash.Inverse;
			}
		}

	}
}
