/*
 * Represents one representation-map entity as two references, an origin placement and a mapped
 * representation, plus a CRC32 content hash over both. The hash lets callers find entities with
 * matching content: Spawn and SpawnDeepCopyTo build an unregistered probe instance, ask the
 * database for candidate ids, and reuse a match before creating a new entity at the database's
 * highest id plus one. Instances can also come from parsed import tokens, be copied into another
 * database through an id map, and be compared or hashed deeply together with their add-on
 * entities. The inverse properties scan every entity of a type on each access.
 */
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Allows the use of shape representations to be shared by the application of a transformation operator (IfcCartesianTransformationOperator).
    /// </summary>
    public sealed class IfcRepresentationMap : IfcBase, IIfcProductRepresentationSelect
    {
        // ---------- Partial-1 - EntityId & Level ----------

        public override IfcClassId ClassId() { return IfcClassId.IfcRepresentationMap; }

        // ---------- Partial-2 - ATTRIBUTES - Declarations ----------

		public readonly Entry<IfcId> MappingOrigin;

		// The placement of the shape's origin (location and coordinate base vectors) relative to the mapping source's coordinate system
		public readonly Entry<IfcId> MappedRepresentation;

        // ---------- Partial-3 - ATTRIBUTES - Assignment ----------

        /// <summary>
        /// IFC instance constructor; the new instance is added to the given database.
        /// </summary>
        public IfcRepresentationMap(IfcDatabase database, IfcId id, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
			: this(database, id, mappingOrigin_1, mappedRepresentation_2, ComputeContentHash(mappingOrigin_1, mappedRepresentation_2))
        { 
			// Registration comes after the chained constructor has assigned both attributes, so
			// the database receives a fully populated instance.
			AddToDatabase();
        }

		/// <summary>
		/// Takes an already computed hash and never registers the instance, so the same constructor
		/// can build throwaway probes with a null database.
		/// </summary>
		private IfcRepresentationMap(IfcDatabase database, IfcId id, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2, uint contentHash)
		    : base(database, id, contentHash)
		{			
			MappingOrigin = mappingOrigin_1;
			MappedRepresentation = mappedRepresentation_2;
		}

        /// <summary>
        /// Returns an existing entity with matching content when the database reports candidates,
        /// choosing the smallest id, so ids 12 and 7 give entity 7; otherwise it creates and
        /// registers a new one.
        /// </summary>
        public static IfcRepresentationMap Spawn(IfcDatabase db, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
        {
            var contentHash = ComputeContentHash(mappingOrigin_1, mappedRepresentation_2);
            // The probe has no database and IfcId.Null; it exists only to carry the attributes and
            // hash into the lookup.
            var ids = db.ExistingIfcId(new IfcRepresentationMap(null, IfcId.Null, mappingOrigin_1, mappedRepresentation_2, contentHash));
            if (ids != null) {
                var id = new IfcId(ids.Select(x => x.Id).Min());
                return (IfcRepresentationMap)db.GetObject(id);
            }

            // The new id is one past the current maximum, so a maximum of 41 gives 42;
            // registration is explicit because the private constructor does not do it.
            var instance = new IfcRepresentationMap(db, new IfcId(db.MaxIfcId() + 1), mappingOrigin_1, mappedRepresentation_2, contentHash);
			instance.AddToDatabase();
			return instance;
        }

        /// <summary>
        /// Tokens are positional: index 0 is the origin and index 1 is the mapped representation.
        /// </summary>
        public static (bool, IfcBase) TryRepresentationMapFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool ok = true;

            // A missing token is read as "$", so a list with one element still parses, and its
            // second attribute comes from "$".
            string token = 0 < data.Count ? data[0] : "$";

            // The origin is parsed as a select value with database access, while the
            // representation is parsed as a plain id reference.
            if (!ImportIO.TrySelectFromIfcString(token, database, out Entry<IfcId> mappingOrigin_1))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRepresentationMap {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {token}");
                // After a parse failure, the error is logged, ok becomes false and a Null entry is
                // substituted, so construction still goes ahead.
                mappingOrigin_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			token = 1 < data.Count ? data[1] : "$";

            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> mappedRepresentation_2))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRepresentationMap {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}");
                mappedRepresentation_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor registers the instance in the database even when ok is false.
            return (ok, new IfcRepresentationMap(database, id, mappingOrigin_1, mappedRepresentation_2));
        }

        public override string ToString()
		{
			// Writes the origin in select form and the representation as a plain reference, in the
			// same order the import parser expects.
			return ImportIO.ToIfcString(IfcId) + $"= IFCREPRESENTATIONMAP({ImportIO.SelectToIfcString(MappingOrigin,Database)},{ImportIO.ToIfcString(MappedRepresentation)});";
		}

        // ---------- Partial-4 - DEPENDENCIES ----------

        public override IEnumerable<IfcId> ReferencedIfcIds()
		{

            // An entry is yielded only when it holds a value and that id is not null; the origin
            // comes before the representation.
            if (MappingOrigin.Data == DataEntry.Value)
            {
                var data = MappingOrigin.Value;
                if (!data.IsNull)
                    yield return MappingOrigin.Value;
            }


			if (MappedRepresentation.Data == DataEntry.Value)
			{
				var data = MappedRepresentation.Value;
				if (!data.IsNull)
					yield return MappedRepresentation.Value;
			}


		}

        // ---------- Partial-5 - SPAWN custom utility methods ---------

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the entity's own id and its attribute ids are translated through map before the
            // copy is built in the other database.
            var id = IfcId.IfcIdCopy(map);

            var mappingOrigin_1 = MappingOrigin.IfcIdCopy(map);

			var mappedRepresentation_2 = MappedRepresentation.IfcIdCopy(map);

            // The public constructor registers the copy in other, so the reference is not kept.
            new IfcRepresentationMap(other,id,mappingOrigin_1,mappedRepresentation_2);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // When this id is already in map, nothing happens, so an entity reached through
            // several references is copied only once.
            if (!map.ContainsKey(IfcId))
            {
                // Map, if not already included in buildup of attributes
                var mappingOrigin_1 = MappingOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				// Both attributes are spawned first, so the hash and the probe use ids in the
				// target database.
				var mappedRepresentation_2 = MappedRepresentation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                var contentHash = ComputeContentHash(mappingOrigin_1, mappedRepresentation_2);
                var candidateIds = target.ExistingIfcId(new IfcRepresentationMap(null, IfcId.Null, mappingOrigin_1, mappedRepresentation_2, contentHash));
                if (candidateIds != null)
                {
                    // Look for equality by exact type
                    foreach (var candidateId in candidateIds.OrderBy(x => x.Id))
                    {
                        // Candidates are tried in ascending id order, so the lowest id that passes
                        // the deep comparison, add-ons included, is the one reused.
                        var candidate = (IfcRepresentationMap)target.GetObject(candidateId);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            // A match is recorded in map and the method returns without creating
                            // anything or spawning add-ons.
                            map.Add(IfcId, candidateId);
                            return;
                        }                        
                    }
                }

                // With no deep match, a new entity is created at the target's highest id plus one.
                var t = new IfcRepresentationMap(target, new IfcId(target.MaxIfcId() + 1), mappingOrigin_1, mappedRepresentation_2, contentHash);
                t.AddToDatabase();
                // The mapping is added before any add-ons are spawned.
                map.Add(IfcId, t.IfcId);

                // Add-ons are looked up by this entity's source id; ids that resolve to no object
                // are skipped, and each remaining add-on is spawned with the new id as its hook.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null)
                {
                    var addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null);
                    foreach (var addOn in addOns)
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, t.IfcId);
                }
            }
        }
        /// <summary>
        /// This entity is never itself an add-on, as the empty AddOnTo also shows, so spawning it
        /// as one does nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        // ---------- Partial-6 - INSERT custom utility methods ---------

        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Both entries are compared with ==; a null item or one of another type is never
            // equal.
            if (item != null && item is IfcRepresentationMap x) {
                return this.MappingOrigin == x.MappingOrigin
                    && this.MappedRepresentation == x.MappedRepresentation;
            }

            return false;
        }

        /// <summary>
        /// Hashes the origin first and then the representation, so the same pair in swapped order
        /// is hashed differently.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
        {
            var crc32 = new Obtevia.Crc32();

			ImportIO.Add(crc32, mappingOrigin_1);

			ImportIO.Add(crc32, mappedRepresentation_2);

            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced entities deeply through the add-on table rather than by raw id,
        /// then hashes in this entity's add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();

            ImportDeepComparison.AddDeepHash(crc32, Database, MappingOrigin, addOns);

            ImportDeepComparison.AddDeepHash(crc32, Database, MappedRepresentation, addOns);

            // A missing table or an entity without add-ons gives null, which is passed on as the
            // add-on set.
            var entityAddOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> gotAddOnIds) ? gotAddOnIds : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, entityAddOnIds, addOns, true));

            return crc32.Inverse;
        }

        /// <summary>
        /// Returns false at the first difference: type, then origin, then representation, each
        /// resolved in its own database, then the two add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            if (!(item is IfcRepresentationMap x)) { return false; }

            if (!ImportDeepComparison.DeepEquals(Database, MappingOrigin, thisAddOns, x.Database, x.MappingOrigin, itemAddOns)) { return false; }

			 if (!ImportDeepComparison.DeepEquals(Database, MappedRepresentation, thisAddOns, x.Database, x.MappedRepresentation, itemAddOns)) { return false; }
            
            var entityAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> gotAddOnIds) ? gotAddOnIds : null;
            var otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> gotAddOnIds2) ? gotAddOnIds2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, entityAddOnIds, thisAddOns, x.Database, otherAddOnIds, itemAddOns, true);
        }

        // ---------- Partial-7 - SELECT - IfcProductRepresentationSelect ----------

        /// <summary>
        /// Inverse of IfcShapeAspect
        /// </summary>
        public IEnumerable<IfcShapeAspect> HasShapeAspects =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect)x)
            .Where(x => x.PartOfProductDefinitionShape.Data == DataEntry.Value && x.PartOfProductDefinitionShape.Value == IfcId);

        /// <summary>
        /// Inverse of IfcMappedItem
        /// </summary>
        public IEnumerable<IfcMappedItem> MapUsage =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcMappedItem).Select(x => (IfcMappedItem)x)
            .Where(x => x.MappingSource.Data == DataEntry.Value && x.MappingSource.Value == IfcId);
    }
}
