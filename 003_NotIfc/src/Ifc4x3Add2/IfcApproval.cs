/*
 * Represents an approval record as an entity in an in-memory IFC database, with nine references
 * held as Entry<IfcId> values. Instances come from the public constructor, which registers them at
 * once; from Spawn, which first reuses any stored approval with the same content; from the string
 * parser; or from AddCopyTo into another database. A CRC32 content hash is computed once from the
 * nine fields and passed to the base class, while DeepHash and DeepEquals follow the references
 * and any add-ons registered for the id. The read-only relationship properties at the end scan the
 * database for relationship entities that point back at this id.
 */
namespace NotIfc.Ifc4x3Add2 {
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;

    public sealed class IfcApproval : IfcBase, IIfcResourceObjectSelect {
		/// <summary>
		/// Each field pairs a DataEntry state with an IfcId; ReferencedIfcIds treats a field as a
		/// reference only when the state is Value and the id is not null. The fields are readonly
		/// because the content hash is computed from them at construction and would go stale if
		/// they changed.
		/// </summary>
		public readonly Entry<IfcId> Identifier;
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> TimeOfApproval;
		public readonly Entry<IfcId> Status;
		public readonly Entry<IfcId> Level;
		public readonly Entry<IfcId> Qualifier;
		public readonly Entry<IfcId> RequestingApproval;
		public readonly Entry<IfcId> GivingApproval;


		public override IfcClassId ClassId() {
			return IfcClassId.IfcApproval;
		}

		
        /// <summary>
        /// Computes the hash, chains to the private constructor, then calls AddToDatabase after
        /// every field is set. Unlike Spawn, it does no duplicate check and uses the id the caller
        /// supplies.
        /// </summary>
        public IfcApproval(IfcDatabase database, IfcId id, Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9) : this(database, id, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, ComputeContentHash(identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9)) {
            AddToDatabase();
        }

		/// <summary>
		/// Takes a precomputed hash and does not register itself, so Spawn can build a throwaway
		/// probe with a null database and IfcId.Null, and build the real object without hashing
		/// twice.
		/// </summary>
		private IfcApproval(IfcDatabase database, IfcId id, Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9, uint contentHash) : base(database, id, contentHash) {
            Identifier = identifier_1;
            Name = name_2;
            Description = description_3;
            TimeOfApproval = timeOfApproval_4;
            Status = status_5;
            Level = level_6;
            Qualifier = qualifier_7;
            RequestingApproval = requestingApproval_8;
            GivingApproval = givingApproval_9;
		}

		/// <summary>
		/// Returns a stored approval with identical content if one exists; otherwise it creates and
		/// registers a new one.
		/// </summary>
		public static IfcApproval Spawn(IfcDatabase db, Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9) {
            var contentHash = ComputeContentHash(identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9);

            // The probe is only a search key for ExistingIfcId; when several matches come back,
            // the one with the lowest id is fetched and returned.
            var objs = db.ExistingIfcId(new IfcApproval(null, IfcId.Null, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, contentHash));
            if (objs != null)
                return (IfcApproval)db.GetObject(new IfcId(objs.Select(x => x.Id).Min()));
            else {
                // A new id is one past the current maximum: if MaxIfcId() returns 41, the approval
                // gets 42. AddToDatabase is called explicitly because the private constructor does
                // not register.
                var obj = new IfcApproval(db, new IfcId(db.MaxIfcId() + 1), identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9, contentHash);
                obj.AddToDatabase();
                return obj;
            }
        }

		/// <summary>
		/// Reads attributes by position; a list shorter than nine items is padded with "$", so a
		/// seven-item list reads items 7 and 8 as "$". Any attribute that fails to parse logs an
		/// error, sets success to false and is replaced by a Null entry. The object is still built
		/// through the public constructor, and so is registered, even when success is false. Items
		/// 7 and 8 go through TrySelectFromIfcString with the database, the rest through
		/// TryFromIfcString.
		/// </summary>
		public static (bool, IfcBase) TryApprovalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
            bool success = true;

			string item0 = data.Count > 0 ? data[0] : "$";
			if(!ImportIO.TryFromIfcString(item0, out Entry<IfcId> o0)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item0}"); o0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item1 = data.Count > 1 ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(item1, out Entry<IfcId> o1)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item1}"); o1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item2 = data.Count > 2 ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(item2, out Entry<IfcId> o2)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item2}"); o2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item3 = data.Count > 3 ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(item3, out Entry<IfcId> o3)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item3}"); o3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item4 = data.Count > 4 ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(item4, out Entry<IfcId> o4)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item4}"); o4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item5 = data.Count > 5 ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(item5, out Entry<IfcId> o5)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item5}"); o5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item6 = data.Count > 6 ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(item6, out Entry<IfcId> o6)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item6}"); o6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item7 = data.Count > 7 ? data[7] : "$";
			if(!ImportIO.TrySelectFromIfcString(item7, database, out Entry<IfcId> o7)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {item7}"); o7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			string item8 = data.Count > 8 ? data[8] : "$";
			if(!ImportIO.TrySelectFromIfcString(item8, database, out Entry<IfcId> o8)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcApproval {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {item8}"); o8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (success, new IfcApproval(database, id, o0, o1, o2, o3, o4, o5, o6, o7, o8));
		}

		/// <summary>
		/// Writes the nine fields in the same order the parser reads them and the constructors take
		/// them, resolving each one through Database.
		/// </summary>
		public override string ToString() {
			return $"{IfcId.ToIfcString()}= IFCAPPROVAL({Identifier.SelectToIfcString(Database)},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{TimeOfApproval.SelectToIfcString(Database)},{Status.SelectToIfcString(Database)},{Level.SelectToIfcString(Database)},{Qualifier.SelectToIfcString(Database)},{RequestingApproval.SelectToIfcString(Database)},{GivingApproval.SelectToIfcString(Database)});";
		}

		/// <summary>
		/// Lazily yields references in field order; entries that are not in the Value state, or
		/// that hold a null id, are skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if(Identifier.Data == DataEntry.Value)
                if(!Identifier.Value.IsNull)
					yield return Identifier.Value;

			if(Name.Data == DataEntry.Value)
                if(!Name.Value.IsNull)
					yield return Name.Value;

			if(Description.Data == DataEntry.Value)
                if(!Description.Value.IsNull)
					yield return Description.Value;

			if(TimeOfApproval.Data == DataEntry.Value)
                if(!TimeOfApproval.Value.IsNull)
					yield return TimeOfApproval.Value;

			if(Status.Data == DataEntry.Value)
                if(!Status.Value.IsNull)
					yield return Status.Value;

			if(Level.Data == DataEntry.Value)
                if(!Level.Value.IsNull)
					yield return Level.Value;

			if(Qualifier.Data == DataEntry.Value)
                if(!Qualifier.Value.IsNull)
					yield return Qualifier.Value;

			if(RequestingApproval.Data == DataEntry.Value)
                if(!RequestingApproval.Value.IsNull)
					yield return RequestingApproval.Value;

			if(GivingApproval.Data == DataEntry.Value)
                if(!GivingApproval.Value.IsNull)
					yield return GivingApproval.Value;
		}

		/// <summary>
		/// Translates this object's id and each field's id through map, then builds the copy in
		/// other through the public constructor, which registers it there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = IfcId.IfcIdCopy(map);
			var identifier_1 = Identifier.IfcIdCopy(map);
			var name_2 = Name.IfcIdCopy(map);
			var description_3 = Description.IfcIdCopy(map);
			var timeOfApproval_4 = TimeOfApproval.IfcIdCopy(map);
			var status_5 = Status.IfcIdCopy(map);
			var level_6 = Level.IfcIdCopy(map);
			var qualifier_7 = Qualifier.IfcIdCopy(map);
			var requestingApproval_8 = RequestingApproval.IfcIdCopy(map);
			var givingApproval_9 = GivingApproval.IfcIdCopy(map);
			new IfcApproval(other, id, identifier_1, name_2, description_3, timeOfApproval_4, status_5, level_6, qualifier_7, requestingApproval_8, givingApproval_9);
		}

		/// <summary>
		/// Data equality is the same test as content equality for this type.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
        }

        /// <summary>
        /// Compares all nine entries with ==, so ids and owning databases are ignored; a null item
        /// or any other type returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
			if (item != null) {
    	        if(item is IfcApproval o) {
    	            if(Identifier == o.Identifier && Name == o.Name && Description == o.Description && TimeOfApproval == o.TimeOfApproval && Status == o.Status && Level == o.Level && Qualifier == o.Qualifier && RequestingApproval == o.RequestingApproval && GivingApproval == o.GivingApproval)
						return true;
				}
			}
			return false;
		}

        /// <summary>
        /// The order of Add calls defines the hash, so reordering them changes the value for every
        /// approval and affects which objects Spawn finds as matches.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> identifier_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> timeOfApproval_4, Entry<IfcId> status_5, Entry<IfcId> level_6, Entry<IfcId> qualifier_7, Entry<IfcId> requestingApproval_8, Entry<IfcId> givingApproval_9) {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            hasher.Add(identifier_1);
            hasher.Add(name_2);
            hasher.Add(description_3);
            hasher.Add(timeOfApproval_4);
            hasher.Add(status_5);
            hasher.Add(level_6);
            hasher.Add(qualifier_7);
            hasher.Add(requestingApproval_8);
            hasher.Add(givingApproval_9);
            return hasher.Inverse;
        }

		/// <summary>
		/// An approval attaches as an add-on to nothing, so the sequence is empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}


		/// <summary>
		/// Mixes in the deep hash of each field, resolved through this database and the add-on map.
		/// It then adds the hash of the add-on set listed under this object's id, which is null
		/// when the map is null or has no entry, so attached objects affect the result too.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 hasher = new Obtevia.Crc32();
			hasher.AddDeepHash(Database, Identifier, addOns);
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, TimeOfApproval, addOns);
			hasher.AddDeepHash(Database, Status, addOns);
			hasher.AddDeepHash(Database, Level, addOns);
			hasher.AddDeepHash(Database, Qualifier, addOns);
			hasher.AddDeepHash(Database, RequestingApproval, addOns);
			hasher.AddDeepHash(Database, GivingApproval, addOns);

			var set = addOns == null ? null : (addOns.TryGetValue(IfcId, out var l) ? l : null);
			hasher.Add(Database.DeepHashExpressSet(set, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// Rejects null and other types, then compares the fields pairwise across the two databases
		/// in declaration order and stops at the first difference. Add-on sets are looked up under
		/// each object's own id and compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(!(item is IfcApproval o)) return false;

			
			if(!Database.DeepEquals(Identifier, thisAddOns, o.Database, o.Identifier, itemAddOns)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(TimeOfApproval, thisAddOns, o.Database, o.TimeOfApproval, itemAddOns)) return false;
			if(!Database.DeepEquals(Status, thisAddOns, o.Database, o.Status, itemAddOns)) return false;
			if(!Database.DeepEquals(Level, thisAddOns, o.Database, o.Level, itemAddOns)) return false;
			if(!Database.DeepEquals(Qualifier, thisAddOns, o.Database, o.Qualifier, itemAddOns)) return false;
			if(!Database.DeepEquals(RequestingApproval, thisAddOns, o.Database, o.RequestingApproval, itemAddOns)) return false;
			if(!Database.DeepEquals(GivingApproval, thisAddOns, o.Database, o.GivingApproval, itemAddOns)) return false;

			var thisSet = thisAddOns == null ? null : (thisAddOns.TryGetValue(IfcId, out var l) ? l : null);
			var itemSet = itemAddOns == null ? null : (itemAddOns.TryGetValue(o.IfcId, out var k) ? k : null);
			if(!Database.DeepEqualsExpressSet(thisSet, thisAddOns, o.Database, itemSet, itemAddOns, true)) return false;

			return true;
		}

                /// <summary>
                /// Like the other relationship properties below, this scans every entity of one
                /// class each time it is enumerated, so the cost grows with database size. This one
                /// matches relationships whose RelatedResourceObjects list is present and contains
                /// this id.
                /// </summary>
                public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
        /// <summary>
        /// Matches relationships whose single RelatingApproval entry holds this id;
        /// ApprovedResources and Relates use the same test on their own classes.
        /// </summary>
        public IEnumerable<IfcRelAssociatesApproval> ApprovedObjects => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesApproval).Select(x => (IfcRelAssociatesApproval)x).Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == IfcId);
        public IEnumerable<IfcResourceApprovalRelationship> ApprovedResources => Database.GetAllEntitiesOfType(IfcClassId.IfcResourceApprovalRelationship).Select(x => (IfcResourceApprovalRelationship)x).Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == IfcId);
        /// <summary>
        /// Matches approval relationships whose RelatedApprovals list is present and contains this
        /// id, whereas Relates below matches those whose RelatingApproval is this id.
        /// </summary>
        public IEnumerable<IfcApprovalRelationship> IsRelatedWith => Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalRelationship).Select(x => (IfcApprovalRelationship)x).Where(x => x.RelatedApprovals.Data == DataEntry.Value && x.RelatedApprovals.Value != null && x.RelatedApprovals.Value.Contains(IfcId));
        public IEnumerable<IfcApprovalRelationship> Relates => Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalRelationship).Select(x => (IfcApprovalRelationship)x).Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == IfcId);

    }
}
