/*
 * Models one space-program entity: a list of requirement fields that it can build, register in a
 * database, read from text and write back out, copy, hash and compare. The public constructor
 * computes a content hash from every field except GlobalId and OwnerHistory, then registers the
 * instance. Spawn and TrySpaceProgramFromIfcString both create instances through that constructor.
 * AddCopyTo rebuilds an instance in another database with its ids remapped. SameContent and
 * ComputeContentHash cover the same eight fields, and DeepHash and DeepEquals walk those fields in
 * one shared order, following referenced entities and add-on lists.
 */
namespace NotIfc.Ifc2x3 {

    using System;
    using System.Collections.Generic;
    using Obtevia;
    using System.Linq;

    /// <summary>An Ifc Space Program SpaceProgram, usually derived from an IfcControl, that contains all initial design requirements for <see cref="IfcSpace"/> (s).</summary>
    /// <remarks><para>IfcSpaceProgram may be only used inside an instance of <see cref="IfcProject"/></para><para>Relationships:</para><list type="bullet"><item><term>  </term><description> <see cref="IfcControl.Controls" />: provides one or more resource data to a product,  group or other object that may be assigned to a project or project element.</description></item><item><term>  </term><description> <see cref="IfcObjectDefinition.IsDecomposedBy" />: an IfcRelAggregates object, breaking down a complex object into its parts forming the decomposition of the object.</description></item><item><term>  </term><description> <see cref="IfcObjectDefinition.Decomposes" />: an IfcRelAggregates object, relating a complex object with its parts, if the object is part of a complex object.</description></item><item><term>  </term><description> <see cref="IfcRoot.HasAssociations" />: the associations of an object with external IfcExternalReference and IfcMaterialDefinition.</description></item><item><term>  </term><description> <see cref="IfcObject.IsDefinedBy" />: the relationship between the object and either an object type or individual property definitions defining standard and user defined properties, via one of the IfcRelDefines subtypes.</description></item></list></remarks>
    public sealed class IfcSpaceProgram : IfcControl {
        /// <summary>
        /// Holds the id of another entity, not inline text. ToString writes it with
        /// SelectToIfcString, ReferencedIfcIds reports it, and AddCopyTo remaps it.
        /// </summary>
        public readonly Entry<IfcId> SpaceProgramIdentifier;
        /// <summary>
        /// The three area fields are plain numbers. Copies keep them unchanged, and the hashes and
        /// comparisons use their values directly, not referenced entities.
        /// </summary>
        public readonly Entry<double> MaxRequiredArea;
        public readonly Entry<double> MinRequiredArea;
        /// <summary>
        /// Like SpaceProgramIdentifier, this is a reference: ReferencedIfcIds reports it and
        /// AddCopyTo remaps it. ToString, however, writes it with plain ToIfcString instead of
        /// SelectToIfcString.
        /// </summary>
        public readonly Entry<IfcId> RequestedLocation;
        public readonly Entry<double> StandardRequiredArea;

        /// <summary>
        /// The class tag for this type; the inverse properties below also select entities by an
        /// IfcClassId tag.
        /// </summary>
        public override IfcClassId ClassId() {
            return IfcClassId.IfcSpaceProgram;
        }

        /// <summary>
        /// Every public build path ends here: the content hash is computed from the field values
        /// first and passed down. AddToDatabase runs only after the private constructor has
        /// assigned all fields, so registration sees a fully built entity.
        /// </summary>
        public IfcSpaceProgram(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> spaceProgramIdentifier_6, Entry<double> maxRequiredArea_7, Entry<double> minRequiredArea_8, Entry<IfcId> requestedLocation_9, Entry<double> standardRequiredArea_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, spaceProgramIdentifier_6, maxRequiredArea_7, minRequiredArea_8, requestedLocation_9, standardRequiredArea_10, ComputeContentHash(name_3, description_4, objectType_5, spaceProgramIdentifier_6, maxRequiredArea_7, minRequiredArea_8, requestedLocation_9, standardRequiredArea_10)) {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores the values and hands the precomputed hash to the base. This constructor does
        /// not register the instance; that is left to the public constructor.
        /// </summary>
        private IfcSpaceProgram(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> spaceProgramIdentifier_6, Entry<double> maxRequiredArea_7, Entry<double> minRequiredArea_8, Entry<IfcId> requestedLocation_9, Entry<double> standardRequiredArea_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
            SpaceProgramIdentifier = spaceProgramIdentifier_6;
            MaxRequiredArea = maxRequiredArea_7;
            MinRequiredArea = minRequiredArea_8;
            RequestedLocation = requestedLocation_9;
            StandardRequiredArea = standardRequiredArea_10;
        }

        /// <summary>
        /// Builds a new instance in db with a fresh id. A GlobalId already present in db raises an
        /// exception instead of creating a duplicate.
        /// </summary>
        public static IfcSpaceProgram Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> spaceProgramIdentifier_6, Entry<double> maxRequiredArea_7, Entry<double> minRequiredArea_8, Entry<IfcId> requestedLocation_9, Entry<double> standardRequiredArea_10) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcSpaceProgram.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the largest id in db; for example, a database whose highest
            // id is 41 gives this entity 42.
            return new IfcSpaceProgram(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, spaceProgramIdentifier_6, maxRequiredArea_7, minRequiredArea_8, requestedLocation_9, standardRequiredArea_10);
        }

        /// <summary>
        /// Reads the fields from data by position: index 0 is skipped here because the GlobalId
        /// arrives separately, and indices 1 to 9 map to OwnerHistory through StandardRequiredArea.
        /// Each field is parsed on its own, so one bad value does not stop the others. The method
        /// returns success = false if any field failed to parse, but it still builds the entity.
        /// </summary>
        public static (bool success, IfcBase result) TrySpaceProgramFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            bool success = true;
            // A list that is too short is padded with "$". For example, with five items, indices 5
            // to 9 are read as "$", parsed like an explicit "$".
            var s_0 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
                // On a parse failure, the error is reported and the field becomes a Null entry
                // with IfcId.Null, so the entity can still be built.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s_1 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s_1, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_1);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s_2 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_2);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s_3 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> objectType_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s_4 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s_4, out Entry<IfcId> spaceProgramIdentifier_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_4);
                spaceProgramIdentifier_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s_5 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s_5, out Entry<double> maxRequiredArea_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s_5);
                // Numeric fields that fail to parse fall back to a Null entry that carries 0.
                maxRequiredArea_7 = new Entry<double>(DataEntry.Null, 0);
            }
            var s_6 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s_6, out Entry<double> minRequiredArea_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s_6);
                minRequiredArea_8 = new Entry<double>(DataEntry.Null, 0);
            }
            var s_7 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s_7, out Entry<IfcId> requestedLocation_9)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_7);
                requestedLocation_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s_8 = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s_8, out Entry<double> standardRequiredArea_10)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceProgram " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s_8);
                standardRequiredArea_10 = new Entry<double>(DataEntry.Null, 0);
            }
            // Construction goes through the public constructor, so the entity is added to the
            // database even when success is false.
            return (success, new IfcSpaceProgram(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, spaceProgramIdentifier_6, maxRequiredArea_7, minRequiredArea_8, requestedLocation_9, standardRequiredArea_10));
        }

        /// <summary>
        /// Writes the fields in the same positional order that TrySpaceProgramFromIfcString reads
        /// them. Changing the order in one method without the other would shift the values between
        /// fields.
        /// </summary>
        public override string ToString() {
            // Name, Description, ObjectType and SpaceProgramIdentifier are written through
            // SelectToIfcString with the database; OwnerHistory and RequestedLocation use plain
            // ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCSPACEPROGRAM(" +
                GlobalId.ToIfcString() + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.SelectToIfcString(SpaceProgramIdentifier, Database) + "," +
                ImportIO.ToIfcString(MaxRequiredArea) + "," +
                ImportIO.ToIfcString(MinRequiredArea) + "," +
                ImportIO.ToIfcString(RequestedLocation) + "," +
                ImportIO.ToIfcString(StandardRequiredArea) + ");";
        }

        /// <summary>
        /// Yields the base class's references first, then this type's two id fields.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (IfcId r in base.ReferencedIfcIds()) yield return r;
            // An id is yielded only when the entry holds a value and that value is not the null
            // id. Null or empty entries add nothing.
            if (SpaceProgramIdentifier.Data == DataEntry.Value) {
                var value = SpaceProgramIdentifier.Value;
                if (!value.IsNull)
                    yield return SpaceProgramIdentifier.Value;
            }
            if (RequestedLocation.Data == DataEntry.Value) {
                var value = RequestedLocation.Value;
                if (!value.IsNull)
                    yield return RequestedLocation.Value;
            }
        }

        /// <summary>
        /// Builds the copy in other with this entity's own id and every id field passed through
        /// map, while GlobalId and the three areas are reused as they are. The public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var idCopy = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var spaceProgramIdentifier_6 = SpaceProgramIdentifier.IfcIdCopy(map);
            var requestedLocation_9 = RequestedLocation.IfcIdCopy(map);
            new IfcSpaceProgram(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, spaceProgramIdentifier_6, MaxRequiredArea, MinRequiredArea, requestedLocation_9, StandardRequiredArea);
        }

        /// <summary>
        /// Two instances hold the same data only if GlobalId and OwnerHistory match and SameContent
        /// also holds. A null item or one of another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null && item is IfcSpaceProgram x)
                if (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
                    return SameContent(x);
            return false;
        }

        /// <summary>
        /// Compares exactly the eight fields that ComputeContentHash feeds. GlobalId and
        /// OwnerHistory are left out, so two entities that differ only in those two count as having
        /// the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcSpaceProgram x)
                if (Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && SpaceProgramIdentifier == x.SpaceProgramIdentifier && MaxRequiredArea == x.MaxRequiredArea && MinRequiredArea == x.MinRequiredArea && RequestedLocation == x.RequestedLocation && StandardRequiredArea == x.StandardRequiredArea)
                    return true;
            return false;
        }

        /// <summary>
        /// Feeds the eight content fields into a CRC32 in a fixed order and returns its Inverse.
        /// Reordering these calls would change the hash of every instance.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> spaceProgramIdentifier_6, Entry<double> maxRequiredArea_7, Entry<double> minRequiredArea_8, Entry<IfcId> requestedLocation_9, Entry<double> standardRequiredArea_10) {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, spaceProgramIdentifier_6);
            ImportIO.Add(crc, maxRequiredArea_7);
            ImportIO.Add(crc, minRequiredArea_8);
            ImportIO.Add(crc, requestedLocation_9);
            ImportIO.Add(crc, standardRequiredArea_10);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this type lists no entity that it attaches to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Array.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, id fields are hashed through AddDeepHash against Database
        /// together with addOns, while the areas are added by value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, SpaceProgramIdentifier, addOns);
            ImportIO.Add(crc, MaxRequiredArea);
            ImportIO.Add(crc, MinRequiredArea);
            ImportDeepComparison.AddDeepHash(crc, Database, RequestedLocation, addOns);
            ImportIO.Add(crc, StandardRequiredArea);
            // Looks up this entity's add-on list. A null addOns, or no entry for this IfcId,
            // leaves iadd null, and that null is passed on to DeepHashExpressSet.
            var iadd = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
            // The add-on list is hashed by DeepHashExpressSet, and that result is folded into the
            // CRC before Inverse is taken.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, iadd, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the fields in the same order as DeepHash and stops at the first mismatch. Id
        /// fields are resolved in each side's own database; the areas must be equal entries.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcSpaceProgram x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, SpaceProgramIdentifier, thisAddOns, x.Database, x.SpaceProgramIdentifier, itemAddOns)) return false;
            if (MaxRequiredArea != x.MaxRequiredArea) return false;
            if (MinRequiredArea != x.MinRequiredArea) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RequestedLocation, thisAddOns, x.Database, x.RequestedLocation, itemAddOns)) return false;
            if (StandardRequiredArea != x.StandardRequiredArea) return false;
            // Each side's add-on list is taken from its own dictionary under its own IfcId; a
            // missing dictionary or missing entry gives null.
            var thisIadd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var b0) ? b0 : null;
            var itemIadd = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var b1) ? b1 : null;
            // The two add-on lists are compared by DeepEqualsExpressSet, matching how DeepHash
            // hashes them; any difference there makes the whole result false.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisIadd, thisAddOns, x.Database, itemIadd, itemAddOns, true)) return false;
            return true;
        }

        /// <summary>An Ifc Interaction Requirements Relationship Relationship, an inverse relationship.</summary>
        public System.Collections.Generic.IEnumerable<IfcRelInteractionRequirements> HasInteractionReqsFrom => Database.GetAllEntitiesOfType(IfcClassId.IfcRelInteractionRequirements).Select(x => (IfcRelInteractionRequirements)x).Where(x => x.RelatedSpaceProgram.Data == DataEntry.Value && x.RelatedSpaceProgram.Value == IfcId);

        /// <summary>An Ifc Interaction Requirements Relationship Relationship, an inverse relationship.</summary>
        public System.Collections.Generic.IEnumerable<IfcRelInteractionRequirements> HasInteractionReqsTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelInteractionRequirements).Select(x => (IfcRelInteractionRequirements)x).Where(x => x.RelatingSpaceProgram.Data == DataEntry.Value && x.RelatingSpaceProgram.Value == IfcId);
    } // class IfcSpaceProgram

} // namespace NotIfc.Ifc2x3
