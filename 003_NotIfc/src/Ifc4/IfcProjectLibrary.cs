/*
 * Holds one IFC project library record in an IfcDatabase and moves it between text, databases and
 * comparisons. TryProjectLibraryFromIfcString builds it from parsed text fields, and ToString
 * writes it back as one IFCPROJECTLIBRARY line. AddCopyTo and SpawnDeepCopyTo copy it into another
 * database, translating every referenced id through a shared map. SameData, SameContent, the
 * content hash, DeepHash and DeepEquals let the database find an existing equal record. Every
 * public path that creates an instance goes through the public constructor or the spawn code, and
 * both register the instance with its database.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Obtevia;

namespace NotIfc.Ifc4
{

    /// <summary>
    /// Sealed leaf entity; its attribute storage and accessors come from IfcContext.
    /// </summary>
    public sealed class IfcProjectLibrary : IfcContext
    {

        public override IfcClassId ClassId() { return IfcClassId.IfcProjectLibrary; }

        /// <summary>
        /// Public construction path: computes the content hash from the seven content attributes,
        /// leaving out globalId and ownerHistory, then registers the new object with the database.
        /// </summary>
        public IfcProjectLibrary(IfcDatabase database, IfcId id, 
				QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId>	description_4, Entry<IfcId>  objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>>	representationContexts_8, Entry<IfcId> unitsInContext_9)
					: this(database,id, 
		globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, 
		ComputeContentHash(name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9))
        {
            // Registration runs only here, not in the private constructor, so objects built
            // through the private one stay outside any database until AddToDatabase is called.
            AddToDatabase();
        }

		/// <summary>
		/// Takes a hash that is already computed and does not register, so SpawnDeepCopyTo can
		/// build an unregistered probe object and can register a real one later.
		/// </summary>
		private IfcProjectLibrary(IfcDatabase database, IfcId id, 
				QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId>	description_4, Entry<IfcId>  objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>>	representationContexts_8, Entry<IfcId> unitsInContext_9, uint contentHash)
					: base(database, id, 
		globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, 
		contentHash)
        {
        }

		public static IfcProjectLibrary Spawn(IfcDatabase db, 
				QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId>	description_4, Entry<IfcId>  objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>>	representationContexts_8, 
										Entry<IfcId> unitsInContext_9)
		{
			// A GlobalId may appear only once per database; a duplicate throws before any id is
			// used.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcProjectLibrary.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, so a database whose highest id is 41
			// gives the new record id 42.
			var ifcId = new IfcId(db.MaxIfcId() + 1);
			var created = new IfcProjectLibrary(db,ifcId, 
				globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, 
				unitsInContext_9);
			return created;
		}

		/// <summary>
		/// Fields 1 to 8 of data map in order to ownerHistory through unitsInContext; the global id
		/// arrives already parsed. A field that fails to parse is logged, replaced by a null entry
		/// and makes the returned flag false.
		/// </summary>
		public static (bool, IfcBase) TryProjectLibraryFromIfcString(IfcDatabase database, IfcId id, 
				QGuid globalId_1, List<string> data)
        {
			var setup = true;
			
			// A missing trailing field counts as "$". With data.Count of 3, fields 3 to 8 are all
			// read as "$".
			string s = (1 < data.Count ? data[1] : "$");
			Entry<IfcId>  ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (2 < data.Count ? data[2] : "$");
			Entry<IfcId>  name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (3 < data.Count ? data[3] : "$");
			Entry<IfcId>  description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (4 < data.Count ? data[4] : "$");
			Entry<IfcId>  objectType_5;
			if (!ImportIO.TryFromIfcString(s, out objectType_5)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (5 < data.Count ? data[5] : "$");
			Entry<IfcId>  longName_6;
			if (!ImportIO.TryFromIfcString(s, out longName_6)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); longName_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (6 < data.Count ? data[6] : "$");
			Entry<IfcId>  phase_7;
			if (!ImportIO.TryFromIfcString(s, out phase_7)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); phase_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (7 < data.Count ? data[7] : "$");
			Entry<ReadOnlyCollection<IfcId>>  representationContexts_8;
			// The fallback for the collection is a null entry holding an empty collection, so
			// later code iterating it does not meet a null list.
			if (!ImportIO.TryFromIfcString(s, out representationContexts_8)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationContexts_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = (8 < data.Count ? data[8] : "$");
			Entry<IfcId>  unitsInContext_9;
			if (!ImportIO.TryFromIfcString(s, out unitsInContext_9)) { setup = false; Messages.Handle(Messages.Type.Error, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); unitsInContext_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			// The object is built and registered even when setup is false; the caller reads the
			// flag to decide whether the record is usable.
			var projectLibrary = new IfcProjectLibrary(database,id,globalId_1, 
ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
            return (setup, projectLibrary);
        }

        public override string ToString() {
            // The attributes Name through Phase are written with SelectToIfcString and the
            // database, while the plain references and the set use ToIfcString. Their order
            // matches the field indexes read by TryProjectLibraryFromIfcString.
            return this.IfcId.ToIfcString() + "= IFCPROJECTLIBRARY(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name,Database) + "," +
			ImportIO.SelectToIfcString(Description,Database) + "," +
			ImportIO.SelectToIfcString(ObjectType,Database) + "," +
			ImportIO.SelectToIfcString(LongName,Database) + "," +
			ImportIO.SelectToIfcString(Phase,Database) + "," +
			ImportIO.ToIfcString(RepresentationContexts) + "," +
			ImportIO.ToIfcString(UnitsInContext) + ");";
		}


        /// <summary>
        /// Yields the inherited references unchanged; this type adds none of its own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var id in base.ReferencedIfcIds()) yield return id;		}

        /// <summary>
        /// Translates its own id and each reference through map and keeps GlobalId as it is. The
        /// public constructor registers the result in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			var ifcId = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var longName_6 = LongName.IfcIdCopy(map);
			var phase_7 = Phase.IfcIdCopy(map);
			var representationContexts_8 = RepresentationContexts.IfcIdCopy(map);
			var unitsInContext_9 = UnitsInContext.IfcIdCopy(map);
            var created = new IfcProjectLibrary(other, ifcId, 
				GlobalId, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);

        }

        /// <summary>
        /// Returns at once if this record is already mapped, so shared or repeated references are
        /// copied a single time.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(this.IfcId)) return;
			// Referenced records are spawned first, so their target ids are known before the hash
			// and the lookup below use them.
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var longName_6 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var phase_7 = Phase.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representationContexts_8 = RepresentationContexts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var unitsInContext_9 = UnitsInContext.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If the target already uses this GlobalId, the copy gets a fresh guid from the target
			// instead.
			var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			// The hash is built from target-side ids so it can match the hashes of records already
			// in target.
			var contentHash = ComputeContentHash(name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
			// This probe has no database and IfcId.Null and is never registered; ExistingIfcId
			// uses it only to look up candidates with the same content.
			var others = target.ExistingIfcId(
				new IfcProjectLibrary (
					null, IfcId.Null, 
 globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, 
					contentHash));
			if (others != null)
			{
				// Candidates are tried in ascending id order, so when several match, the lowest id
				// is reused.
				foreach (var otherId in others.OrderBy(x => x.Id))
				{
					var other = (IfcProjectLibrary)target.GetObject(otherId);
					// On a deep match the existing record is reused: the map points at it and no
					// add-ons are copied.
					if (DeepEquals(thisAddOns, other, targetAddOns, false))
					{
						map.Add(this.IfcId, otherId);
						return;
					}
				}
			}

			// No match was found, so a new record takes the next free id in target and is
			// registered explicitly, because the private constructor does not register it.
			var positive = new IfcProjectLibrary(target, new IfcId(target.MaxIfcId() + 1),	
globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8,
				unitsInContext_9, contentHash);
			positive.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so they can resolve this record
            // through map and hook onto positive.IfcId.
            map.Add(this.IfcId, positive.IfcId);
			// Add-ons listed under this id are copied and hooked onto the new record; ids that
			// resolve to no object are skipped.
			if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
				foreach(var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, positive.IfcId);
        }
        
        /// <summary>
        /// Empty because this type is never an add-on to anything; AddOnTo returns no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Full equality: identity fields GlobalId and OwnerHistory, plus everything SameContent
        /// checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
	        if (item == null) return false;
	        if (!(item is IfcProjectLibrary other)) return false;
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
        }

		/// <summary>
		/// Checks the same seven attributes that ComputeContentHash hashes, so records with equal
		/// content get equal hashes. RepresentationContexts is compared with the EXPRESS set
		/// helper.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcProjectLibrary other)) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ObjectType != other.ObjectType) return false;
			if (LongName != other.LongName) return false;
			if (Phase != other.Phase) return false;
			if (!RepresentationContexts.ContentEqualsExpressSet(other.RepresentationContexts)) return false;
			if (UnitsInContext != other.UnitsInContext) return false;
			return true;
		}
		
		/// <summary>
		/// Feeds the seven content attributes into a CRC32 in a fixed order and returns Inverse.
		/// Any attribute added to SameContent must be added here too, or equal records could hash
		/// differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId>  objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>>	representationContexts_8, Entry<IfcId> unitsInContext_9)
		{
			var hashFunction = new Crc32();
			hashFunction.Add(name_3);
			hashFunction.Add(description_4);
			hashFunction.Add(objectType_5);
			hashFunction.Add(longName_6);
			hashFunction.Add(phase_7);
			hashFunction.AddExpressSet(representationContexts_8);
			hashFunction.Add(unitsInContext_9);
			return hashFunction.Inverse;
		}
		
		/// <summary>
		/// Returns no hook ids, so this record never attaches to another record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the referenced records by content through Database, then adds a set hash of this
		/// record's add-on list. A null addOns or a missing entry passes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hashFunction = new Crc32();
			
			hashFunction.AddDeepHash(Database, Name, addOns);
			hashFunction.AddDeepHash(Database, Description, addOns);
			hashFunction.AddDeepHash(Database, ObjectType, addOns);
			hashFunction.AddDeepHash(Database, LongName, addOns);
			hashFunction.AddDeepHash(Database, Phase, addOns);
			hashFunction.AddDeepHashExpressSet(Database, RepresentationContexts, addOns);
			hashFunction.AddDeepHash(Database, UnitsInContext, addOns);
			
			var list = (addOns != null && addOns.TryGetValue(this.IfcId, out var li) ? li : null);
			hashFunction.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			
			return hashFunction.Inverse;
		}

		/// <summary>
		/// Compares referenced records by structure across the two databases, then compares the
		/// add-on lists as sets. GlobalId and OwnerHistory are not compared, so a copy that
		/// received a fresh guid can still match its source.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
	        if (!(item is IfcProjectLibrary other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(LongName, thisAddOns, other.Database, other.LongName, itemAddOns)) return false;
			if (!Database.DeepEquals(Phase, thisAddOns, other.Database, other.Phase, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(RepresentationContexts, thisAddOns, other.Database, other.RepresentationContexts, itemAddOns)) return false;
			if (!Database.DeepEquals(UnitsInContext, thisAddOns, other.Database, other.UnitsInContext, itemAddOns)) return false;
			
			var list = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var li) ? li : null);
			var itemList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var liItem) ? liItem : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, other.Database, itemList, itemAddOns, true);
		}

    }
}
