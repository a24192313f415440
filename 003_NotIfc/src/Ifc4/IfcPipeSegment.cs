using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{  
    /// <summary>
    /// Data class for IFCPipeSegment in IFC file.
    /// </summary>
    public sealed class IfcPipeSegment : IfcFlowSegment
    {
        /// <summary>
        /// INDEX 9 : Enum data.
        /// </summary>
        public readonly Entry<IfcPipeSegmentTypeEnum> PredefinedType;

        /// <summary>
        /// Supplies data for IfcClassId property. Should be overriden in derived classes.
        /// </summary>
        /// <returns>Derived classes returns it's static ClassId property.</returns>
        public override IfcClassId ClassId()
        {
            // Derived classes rely on this id to identify the element type.
            return IfcClassId.IfcPipeSegment;
        }

        /// <summary>
        /// Constructor used when working directly with database.
        /// Exists only to simplify generated code.
        /// </summary>
        /// <param name="database">The database to work with.</param>
        /// <param name="id">The Id of the object to reconstruct.</param>
		/// <param name="globalId_1">Base class data, see INDEX above</param>
		/// <param name="ownerHistory_2">Base class data, see INDEX above</param>
		/// <param name="name_3">Base class data, see INDEX above</param>
		/// <param name="description_4">Base class data, see INDEX above</param>
		/// <param name="objectType_5">Base class data, see INDEX above</param>
		/// <param name="objectPlacement_6">Base class data, see INDEX above</param>
		/// <param name="representation_7">Base class data, see INDEX above</param>
		/// <param name="tag_8">Base class data, see INDEX above</param>
		/// <param name="predefinedType_9">INDEX 9 : Enum data.</param>
		public IfcPipeSegment(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9)
            :this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Only this public constructor registers the instance. The private one leaves that out
            // so that lookup probes and deferred inserts stay out of the database.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor used when working directly with database.
        /// Exists only to simplify generated code.
        /// </summary>
        /// <param name="database">The database to work with.</param>
        /// <param name="id">The Id of the object to reconstruct.</param>
		/// <param name="globalId_1">Base class data, see INDEX above</param>
		/// <param name="ownerHistory_2">Base class data, see INDEX above</param>
		/// <param name="name_3">Base class data, see INDEX above</param>
		/// <param name="description_4">Base class data, see INDEX above</param>
		/// <param name="objectType_5">Base class data, see INDEX above</param>
		/// <param name="objectPlacement_6">Base class data, see INDEX above</param>
		/// <param name="representation_7">Base class data, see INDEX above</param>
		/// <param name="tag_8">Base class data, see INDEX above</param>
		/// <param name="predefinedType_9">INDEX 9 : Enum data.</param>
		/// <param name="contentHash">Computed content hash.</param>
		private IfcPipeSegment(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9, uint contentHash)
            :base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Makes a new instance of the class and adds it to a database. 
        /// Throws exception if the database already contains the IfcGuid
        /// </summary>
        /// <param name="db">The database to work with</param>
		/// <param name="globalId_1">Base class data, see INDEX above</param>
		/// <param name="ownerHistory_2">Base class data, see INDEX above</param>
		/// <param name="name_3">Base class data, see INDEX above</param>
		/// <param name="description_4">Base class data, see INDEX above</param>
		/// <param name="objectType_5">Base class data, see INDEX above</param>
		/// <param name="objectPlacement_6">Base class data, see INDEX above</param>
		/// <param name="representation_7">Base class data, see INDEX above</param>
		/// <param name="tag_8">Base class data, see INDEX above</param>
		/// <param name="predefinedType_9">INDEX 9 : Enum data.</param>
		/// <returns></returns>
		public static IfcPipeSegment Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9)
        {
            // Throws for a duplicate guid rather than creating a second element with the same
            // GlobalId.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception("IfcPipeSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new element takes the next id after the current maximum.
            return new IfcPipeSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Create an instance from a valid IFC string.
        /// Creation doesn't require the complete string, but it must include the parameters for the base class.
        /// Any superflous parameters will cause an exception.
        /// Any missing parameters will cause an exception if they are mandatory, otherwise they will be set to null.
        /// If any parameter is null, the database must have a default value defined for that type, otherwise an exception occurs.
        /// </summary>
        /// <param name="database">The database to work with.</param>
        /// <param name="id">The Id of the object to reconstruct.</param>
        /// <param name="globalId_1">The global id of the object.</param>
        /// <param name="data">Data string containing attributes separated by commas</param>
        /// <returns>Instance of the class. isParsed is true if successful (used by subclasses of known subtypes to know when unknown types must be read in differently).</returns>
        public static (bool isParsed, IfcBase result) TryPipeSegmentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;

            // 1 : OwnerHistory
            string s1 = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s1, out ownerHistory_2))
            {
                // On a parse failure the error is logged, a null entry is substituted and parsing
                // goes on, so every bad attribute is reported in one pass.
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 2 : Name
            string s2 = (2 < data.Count ? data[2] : "$");
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s2, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 3 : Description
            string s3 = (3 < data.Count ? data[3] : "$");
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s3, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 4 : ObjectType
            string s4 = (4 < data.Count ? data[4] : "$");
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(s4, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s4);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 5 : ObjectPlacement
            string s5 = (5 < data.Count ? data[5] : "$");
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(s5, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s5);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 6 : Representation
            string s6 = (6 < data.Count ? data[6] : "$");
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(s6, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s6);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 7 : Tag
            string s7 = (7 < data.Count ? data[7] : "$");
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(s7, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s7);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // 8 : PredefinedType
            string s8 = (8 < data.Count ? data[8] : "$");
            Entry<IfcPipeSegmentTypeEnum> predefinedType_9;
            // PredefinedType parses into the enum entry; an unparseable value falls back to the
            // NULL member with a null entry.
            if (!ImportIO.TryFromIfcString(s8, out predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPipeSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPipeSegmentTypeEnum> from " + s8);
                predefinedType_9 = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL);
            }

			// The instance is built and added to the database even when success is false; callers
			// use the flag to decide how to treat it.
			return (success, new IfcPipeSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Serializes this instance back to an IFC string
        /// </summary>
		/// <returns>This instance serialized to an IFC string</returns>
        public override string ToString()
        {
            // Select-typed attributes are serialized with the database so their referenced values
            // can be resolved. Attribute order follows the parse order.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCPIPESEGMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// Updates the instance with new geometry data. Used to spawn new object with fix for failed triangulation.
        /// </summary>
        /// <param name="representationId">Id of new geometry.</param>
        /// <param name="objectPlacementId">Id of new placement.</param>
        /// <returns>Spawned instance with new geometry data.</returns>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Builds a new instance with the same IfcId and GlobalId. A null id becomes a null
            // entry instead of a value entry holding IfcId.Null, and the public constructor
            // registers the result.
            return new IfcPipeSegment(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }
        /// <summary>
        /// IDs of all other IFC objects referenced by this one.
        /// </summary>
        /// <returns>IDs of all other IFC objects referenced by this one.</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and holds no reference, so only the base class references
            // apply.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// To be used on new IfcBase when data is based on data from this.
        /// </summary>
        /// <param name="map">Map built from ReferencedIfcIds of this pointing to new base instance.</param>
        /// <param name="other">Database containing the new base instance.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id is translated through the map, so the copy refers only to objects in the
            // other database.
            IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            // The copy registers itself in the other database through the public constructor.
            var copy = new IfcPipeSegment(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        /// <summary>
        /// Deep copy instance to target. DeepCopy doesn't copy addOns. Instead use SpawnAddOn.
        /// </summary>
        /// <param name="map">Map from old to new instances to avoid duplication and properly map intraconnections in model.</param>
        /// <param name="thisAddOns">Dictionary containing all addOns</param>
        /// <param name="target">Target database (cannnot be this one)</param>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skip if already copied
            if (map.ContainsKey(IfcId))
                return;
            // Referenced objects are spawned first, so their target ids exist and are in the map
            // before this instance's hash and lookup are computed.
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GlobalId unless the target already holds it, in which case a fresh
            // guid is drawn so the copy cannot clash with an existing element.
            QGuid newGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
            // The hash is taken over the remapped target ids rather than this instance's own
            // fields, so it can match instances already stored in the target.
            uint newHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
            // A probe instance with no database and a null id, used only to look up target
            // instances whose content hash and content match. It goes through the private
            // constructor, so it is never added to any database.
            var equalInstances = target.ExistingIfcId(new IfcPipeSegment(null, IfcId.Null, newGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, newHash));
            if (equalInstances != null)
            {
                // Candidates are tried in ascending id order, so when several equal instances
                // exist the lowest id is always the one reused, which keeps merges repeatable.
                foreach (var idCandidate in equalInstances.OrderBy((x) => x.Id))
                {
                    // ExistingIfcId matches on hash and shallow content; the deep comparison below
                    // confirms the match, including add-ons, before anything is merged.
                    IfcPipeSegment candidate = (IfcPipeSegment)target.GetObject(idCandidate);
                    // Ensure that the deep content is identical
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false) == true)
                    {
                        // Reusing an existing instance records the mapping and returns early, so
                        // this element's add-ons are not spawned again onto the reused target.
                        map.Add(IfcId, idCandidate);
                        return;
                    }
                }
            }
            var newInstance = new IfcPipeSegment(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, newHash);
            // The private constructor does not register the instance, so it is added here
            // explicitly, once the duplicate search has found nothing.
            newInstance.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so add-ons that refer back
            // to this element resolve to the new id.
            map.Add(IfcId, newInstance.IfcId);
            // Spawn addOns
            if (thisAddOns.TryGetValue(IfcId, out var listOfIds) &&
                listOfIds != null)
            {
                // Add-on ids that no longer resolve to an object in this database are skipped.
                foreach (var addOn in listOfIds.Select((id) => Database.GetObject(id)).Where((x) => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
                }
            }
        }

        /// <summary>
        /// Spawn new addOn to add to other Ifc.
        /// </summary>
        /// <param name="map">Map containing old Id's that has been mapped to new Id's while spawning DeepCopy.</param>
        /// <param name="thisAddOns">Database containing AddOn Lists.</param>
        /// <param name="target">Target database. Must exist already. Must be different from database.</param>
        /// <param name="targetAddOns">AddOn lists of the target database.</param>
        /// <param name="hookId">Id of the object that this AddOn should be spawned upon.</param>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Data comparison - no references.
        /// </summary>
        /// <param name="item">Instance to compare against.</param>
        /// <returns>True if data the same.</returns>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            var b = item as IfcPipeSegment;
            if (b == null)
                return false;
            // GlobalId and OwnerHistory are left out of SameContent and the content hash, so
            // elements that differ only in identity can still count as equal content. SameData
            // adds those two checks.
            if (GlobalId != b.GlobalId) 
                return false;
            if (OwnerHistory != b.OwnerHistory) 
                return false;
            // The cast cannot fail here, because the type was already checked above.
            return SameContent((IfcPipeSegment)item);
        }
        /// <summary>
        /// Data Comparison - only values, not references
        /// </summary>
        /// <param name="item">Instance to compare against.</param>
        /// <returns>True if data the same.</returns>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var b = item as IfcPipeSegment;
            if (b == null)
                return false;
            if (Name != b.Name) 
                return false;
            if (Description != b.Description) 
                return false;
            if (ObjectType != b.ObjectType) 
                return false;
            if (ObjectPlacement != b.ObjectPlacement) 
                return false;
            if (Representation != b.Representation) 
                return false;
            if (Tag != b.Tag) 
                return false;
            if (PredefinedType != b.PredefinedType) 
                return false;
            return true;
        }
        /// <summary>
        /// The order in which fields are fed into the hash matters. It must stay in step with
        /// DeepHash and with the fields compared in SameContent, otherwise equal instances stop
        /// matching.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			// The entry state is hashed before the value, so a null entry and a present value
			// never feed the same bytes. The value byte is added only when the entry holds a
			// value.
			hash.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) 
                hash.Add((byte)predefinedType_9.Value);
			return hash.Inverse;
        }
        /// <summary>
        /// Some Entity's are designed to be referenced by other entities, and for those references cannot be replaced by duplictates at read-errors. This can help resolve in write-errors.
        /// </summary>
        /// <returns>IDs of all other IFC objects that this instance is designed to be referenced by.</returns>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A pipe segment is never an add-on to another element.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Computes hash for object. Called on target to optimize speed for deep comparison.
        /// </summary>
        /// <param name="addOns"></param>
        /// <param name="callAsAddOn"></param>
        /// <returns></returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Referenced fields are hashed through what they point to rather than their raw ids,
            // so equal structures in different databases can give the same hash.
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			// Mirrors ComputeContentHash for the enum: the state first, then the value only when
			// one is present.
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) 
                hash.Add((byte)PredefinedType.Value);
            List<IfcId> list;
            // A null add-on dictionary, or an element with no entry in it, is hashed as having no
            // add-ons.
            List<IfcId> addOnList = addOns != null && addOns.TryGetValue(IfcId, out list) ? list : null;
            // The add-on set is folded into the hash, so elements that differ only in their
            // add-ons hash differently.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Deep comparison - data + references
        /// </summary>
        /// <param name="thisAddOns"></param>
        /// <param name="item"></param>
        /// <param name="itemAddOns"></param>
        /// <param name="callAsAddOn"></param>
        /// <returns></returns>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var b = item as IfcPipeSegment;
            if (b == null)
                return false;
            // Each reference is compared by following it into its own database, which lets
            // elements in two different models be compared.
            if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, b.Database, b.Name, itemAddOns) != true)
                return false;
            if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, b.Database, b.Description, itemAddOns) != true)
                return false;
            if (ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, b.Database, b.ObjectType, itemAddOns) != true)
                return false;
            if (ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, b.Database, b.ObjectPlacement, itemAddOns) != true)
                return false;
            if (ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, b.Database, b.Representation, itemAddOns) != true)
                return false;
            if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, b.Database, b.Tag, itemAddOns) != true)
                return false;
            // The enum has no references, so plain equality is enough.
            if (PredefinedType != b.PredefinedType) 
                return false;
            List<IfcId> thisList;
            // Missing dictionaries or missing entries are treated as having no add-ons, on both
            // sides.
            List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisList) ? thisList : null;
            List<IfcId> itemList;
            List<IfcId> itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out itemList) ? itemList : null;
            // The add-on sets are compared last, after the cheaper field checks have passed.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, b.Database, itemAddOnList, itemAddOns, true);
        }
	}
}
