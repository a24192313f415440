/*
 * Holds one IFC4 space heater type record in an IfcDatabase: the inherited flow-terminal-type
 * attributes plus a PredefinedType enum entry. Objects come from parsed STEP attribute strings,
 * from Spawn with a fresh id, or from copying into another database, and ToString writes them back
 * as one STEP line. A deep copy first looks for an identical object in the target by content hash
 * and then DeepEquals, and creates a new one only if none matches. The old-to-new ids are recorded
 * in a map shared across the whole copy. SameData, SameContent, DeepHash and DeepEquals compare
 * the same attributes, using the ExpressSet variants for HasPropertySets and the plain variants
 * for RepresentationMaps.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A SpaceHeaterType defines a standardized space heater. A space heater type is a provider type for space heater occurrences.
    ///
    /// IFC4 Definition: A type of terminal specifically designed for the purpose of heating interior space. It normally represents information about products that are usually delivered by a manufacturer and used as is, without any further assembly.
    /// </summary>
    public sealed class IfcSpaceHeaterType : IfcFlowTerminalType
    {
		/// <summary>
		/// The only attribute added to the base type; it is assigned once, in the private
		/// constructor, and takes part in hashing, equality and output.
		/// </summary>
		public readonly Entry<IfcSpaceHeaterTypeEnum> PredefinedType;

	    public override IfcClassId ClassId() => IfcClassId.IfcSpaceHeaterType;

        /// <summary>
        /// Computes the content hash from Name through PredefinedType (GlobalId and OwnerHistory
        /// are left out), then chains to the private constructor. After that the object is
        /// registered.
        /// </summary>
        public IfcSpaceHeaterType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration happens here and not in the private constructor, so it runs only after
            // PredefinedType is set. It also means that objects built directly through the private
            // constructor stay unregistered unless AddToDatabase is called on them.
            AddToDatabase();
        }

		//Constructor with fixed contenthash
		IfcSpaceHeaterType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
            {
                PredefinedType = predefinedType_10;
            }

        /// <summary>
        /// Takes the next free id, e.g. MaxIfcId() 120 gives 121, and throws if the guid is already
        /// present in db, so no two objects share a GlobalId.
        /// </summary>
        public static IfcSpaceHeaterType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new System.Exception("IfcSpaceHeaterType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcSpaceHeaterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

		/// <summary>
		/// data[0] is not read here; the global id arrives already parsed as globalId_1, and
		/// attributes 1 to 9 are read in declaration order. A missing trailing item is read as "$",
		/// so a list of 8 items yields "$" for data[8] and data[9].
		/// </summary>
		public static (bool ok, IfcBase value) TrySpaceHeaterTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string s;
			// Cleared by any failed attribute, but parsing continues, so every error is reported
			// and not only the first.
			bool ok = true;

			s = 1 < data.Count ? data[1] : "$";
			// On failure the error is logged and a Null entry is used in its place, so the
			// constructor below always receives a value.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 5 < data.Count ? data[5] : "$";
			// The collection attributes fall back to an empty id collection rather than a null
			// reference.
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 9 < data.Count ? data[9] : "$";
			// The enum falls back to its NULL member with a Null data tag.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcSpaceHeaterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSpaceHeaterTypeEnum> from " + s); predefinedType_10 = new Entry<IfcSpaceHeaterTypeEnum>(DataEntry.Null, IfcSpaceHeaterTypeEnum.NULL); }
			// The object is built through the public constructor even when ok is false, so a
			// partly parsed record is still hashed and registered; callers must check ok.
			return (ok, new IfcSpaceHeaterType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// Writes attributes in the same order as they are parsed above, with GlobalId first.
			// Name, Description, ApplicableOccurrence, Tag and ElementType go through
			// SelectToIfcString with the database; the other attributes use ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCSPACEHEATERTYPE("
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
		/// PredefinedType holds no ids, so the references are exactly those of the base type.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

        /// <summary>
        /// Rebuilds the object in other with every id translated through map, keeping the same
        /// GlobalId. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			// Copied unchanged because an enum value contains no ids to translate.
			Entry<IfcSpaceHeaterTypeEnum> predefinedType_10 = PredefinedType;
            var s = new IfcSpaceHeaterType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object that is already copied or matched is skipped, so an entity reached through
			// several references is handled once.
			if (map.ContainsKey(IfcId)) { return; }
			// Referenced entities are spawned first, so each entry below already holds ids valid
			// in target before the hash and the match are computed.
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The source guid is kept when target does not use it yet; otherwise a new one is
			// drawn to keep guids unique in target.
			Obtevia.QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
			Entry<IfcSpaceHeaterTypeEnum> predefinedType_10 = PredefinedType;
			// Because GlobalId and OwnerHistory are not in the hash, a match is still found after
			// a guid has been replaced.
			uint hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

            // Find Identical
            var existingItems = target.ExistingIfcId(new IfcSpaceHeaterType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, hash));
			if (existingItems != null)
			{
				// Ordering by Id makes the choice repeatable when several candidates are equal:
				// the lowest id wins.
				foreach (var existing in existingItems.OrderBy(x => x.Id))
				{
					var existingObj = (IfcSpaceHeaterType)target.GetObject(existing);
					// Equal hashes are not proof of equal content, so each candidate is confirmed
					// with a full DeepEquals, including add-ons.
					if (DeepEquals(thisAddOns, existingObj, targetAddOns, false))
					{
						map.Add(IfcId, existing);
						return;
					}
                }
            };

			// Spawn New
			var s = new IfcSpaceHeaterType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, hash);
			// Required because the private constructor, used here to reuse the hash, does not
			// register the object.
			s.AddToDatabase();
			// The mapping is added before the add-ons are processed, so add-ons that refer back to
			// this object resolve to s.
			map.Add(IfcId, s.IfcId);

			// Handle add ons if needed
			if (thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) && thisAddOnIds != null)
			{
				// Runs only when a new object was created; a matched existing object keeps the
				// add-ons it already has. Ids that GetObject cannot resolve are skipped.
				foreach (var addOn in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
				{
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
				}
			}
		}

		/// <summary>
		/// This type adds nothing when it is itself copied as an add-on to another object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Do nothing - leafs with no connection to parent
		}

		/// <summary>
		/// Identity check: the same GlobalId and OwnerHistory, plus everything SameContent
		/// compares.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			var o = item as IfcSpaceHeaterType;
			if (o == null) { return false; }
            return GlobalId == o.GlobalId
				&& OwnerHistory == o.OwnerHistory
				&& SameContent(o);
        }

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			var o = item as IfcSpaceHeaterType;
			if (o == null) { return false; }
            // Compares referenced ids and not the objects they point to, so this is only
            // meaningful for two objects in the same id space.
            return Name == o.Name
				&& Description == o.Description
				&& ApplicableOccurrence == o.ApplicableOccurrence
				&& HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets)
				&& RepresentationMaps.ContentEquals(o.RepresentationMaps)
				&& Tag == o.Tag
				&& ElementType == o.ElementType
				&& PredefinedType == o.PredefinedType;
        }

        // Hash of content for search (not guaranteed same for same content)
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
		{
            // Entries are fed in the order Name through PredefinedType; changing this order
            // changes every stored hash and breaks lookups against hashes already computed.
            Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The data tag byte is always added, and the value byte only when a value is present,
			// so a Null entry and an entry holding a value hash differently.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			return crc.Inverse;
		}

		/// <summary>
		/// A space heater type is never registered as an add-on to another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, this follows each reference into Database through
		/// AddDeepHash, so two objects with equal content in different databases hash alike.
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
			crc.Add((byte) PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
			List<IfcId> container;
			// The add-on list of this object, or null when addOns is null or holds no entry for
			// this id.
			var containerId = addOns != null && addOns.TryGetValue(IfcId, out container) ? container : null;
			// The add-ons are mixed in after the attributes, so objects whose add-ons differ get
			// different deep hashes.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, containerId, addOns, true)); // always only as add on
            return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var o = item as IfcSpaceHeaterType;
			if (o == null) return false;
			// Each reference is resolved in its own database and compared by content; the first
			// difference returns false, so the cheaper checks do not decide the order.
			if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns)) return false;
			// Compared by value, including the data tag, since the enum holds no references.
			if (PredefinedType != o.PredefinedType) return false;
			List<IfcId> thisContainer; var thisContainerId = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisContainer) ? thisContainer : null;
			List<IfcId> itemContainer; var itemContainerId = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out itemContainer) ? itemContainer : null;
			// Both add-on lists are compared as sets across the two databases, and this result is
			// the final answer once all attributes match.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisContainerId, thisAddOns, o.Database, itemContainerId, itemAddOns, true); // always only as add on
        }
	}
}
