/*
 * Represents a boiler type record held in an IfcDatabase. The class parses it from split text
 * fields, writes it back as one text line, copies it into other databases and compares it with
 * other records. Construction depends on a hash of the content attributes: the public constructor
 * computes that hash and registers the object, while the private one takes a ready hash and leaves
 * registration to the caller. Spawn, the text parser and AddCopyTo all end in the registering
 * constructor. SpawnDeepCopyTo first spawns the objects this record references, then reuses a
 * deep-equal match found by hash or registers a new copy.
 */
using System.Linq;

namespace NotIfc.Ifc4 {


    /// <summary>
    /// Definition from IFC4:
    /// <para>
    /// The type of a boiler. It has an attribute to select the type of boiler.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2x2.
    /// </para>
    /// </summary>
    public sealed class IfcBoilerType : IfcEnergyConversionDeviceType {

        /// <summary>
        /// Definition from IFC4:
        /// <para>
        /// Identifies the predefined types of a boiler type from which the type required may be set.
        /// </para>
        /// </summary>
        public readonly Entry<IfcBoilerTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcBoilerType; }
        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory, chains
        /// to the private constructor, then calls AddToDatabase, so an instance built this way is
        /// already part of database when the call returns.
        /// </summary>
        public IfcBoilerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it both
        /// for a lookup probe with a null database and for a copy it registers explicitly
        /// afterwards.
        /// </summary>
        IfcBoilerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Tries to find an existing IfcBoilerType with the given parameters in the database,
        /// if none is found a new instance is created and added to the database.
        /// </summary>
        public static IfcBoilerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10) {
            // If the guid is already mapped to an id in db, Spawn throws instead of returning an
            // object. No content lookup is done, so two calls with equal attributes but different
            // guids produce two objects.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new System.Exception("IfcBoilerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum, e.g. 42 when MaxIfcId returns 41, and
            // the registering constructor adds the object to db.
            return new IfcBoilerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }


        /// <summary>
        /// Builds a boiler type from the already split attribute strings of one record. Index 0 is
        /// not read because the guid arrives already parsed as globalId_1. Indices 1 to 9 map to
        /// OwnerHistory through PredefinedType, in the order ToString writes them. A field that
        /// fails to parse is logged as an error, sets ok to false and falls back to a Null entry,
        /// so an object is built and registered even when ok is false.
        /// </summary>
        public static (bool, IfcBase) TryBoilerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
            var ok = true;
            string arg;

            // A list shorter than the index is treated as if the field were "$" and passed to the
            // same parser. With data.Count of 5, for example, fields 5 to 9 all take this path.
            arg = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(arg, out ownerHistory_2)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(arg, out name_3)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(arg, out description_4)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(arg, out applicableOccurrence_5)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 5 < data.Count ? data[5] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(arg, out hasPropertySets_6)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
                // Collection fields fall back to a Null entry holding the shared empty id
                // collection rather than a null reference.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            arg = 6 < data.Count ? data[6] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(arg, out representationMaps_7)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            arg = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(arg, out tag_8)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(arg, out elementType_9)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            arg = 9 < data.Count ? data[9] : "$";
            Entry<IfcBoilerTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(arg, out predefinedType_10)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoilerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBoilerTypeEnum> from " + arg);
                // The enum fallback pairs the NULL member with a Null data flag.
                predefinedType_10 = new Entry<IfcBoilerTypeEnum>(DataEntry.Null, IfcBoilerTypeEnum.NULL);
            }

            // The tuple reports whether all nine fields parsed. The object in it is already
            // registered with database by the public constructor.
            return (ok, new IfcBoilerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }


        /// <summary>
        /// Writes the object's id and the entity keyword, then the attributes in the order the
        /// parser reads them. Select-typed references (Name, Description, ApplicableOccurrence,
        /// Tag, ElementType) are written with Database, while OwnerHistory, the two collections and
        /// the enum use the plain writers.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOILERTYPE(" +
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
        /// Adds nothing to the base list, because PredefinedType, the only attribute declared here,
        /// holds an enum value and not an id.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            var e = base.ReferencedIfcIds();
            return e;
        }


        /// <summary>
        /// Builds the copy in other with every reference looked up through map, while GlobalId and
        /// PredefinedType are kept as they are. The public constructor registers the copy in other,
        /// so the discarded variable exists only to run it.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);

            var _ = new IfcBoilerType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }


        /// <summary>
        /// Deep-copies this object into target at most once per source id, with map recording the
        /// copies already made. References are spawned first so that their target ids are known
        /// before hashing. An existing target object with the same content hash that also passes
        /// DeepEquals is reused; otherwise a new object is registered.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {

                // Each call may recurse into the referenced object's own SpawnDeepCopyTo and add
                // entries to map.
                var ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                var name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
                var representationMaps_7 = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                var elementType_9 = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);

                // If target already holds this guid, a fresh one from SpawnGuid is used instead,
                // so the copy does not take over a guid already present in target.
                Obtevia.QGuid globalId_1 =
            target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                // The hash leaves out GlobalId and OwnerHistory, so a target object with a
                // different guid can still be found as a match.
                var contentHash___ = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // The probe is built with a null database through the non-registering constructor,
                // so it serves only as a lookup key and is never added to target.
                var candidates = target.ExistingIfcId(new IfcBoilerType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash___));

                if (candidates != null)
                    foreach (var id in candidates.OrderBy(x => x.Id)) {
                        var db = (IfcBoilerType)target.GetObject(id);
                        // Equal hashes can come from different content, so DeepEquals confirms the
                        // match by following references in both databases with their add-on lists.
                        if (DeepEquals(thisAddOns, db, targetAddOns, false)) {
                            map.Add(IfcId, id);
                            return;
                        }
                    }

                // The new id is one past target's current maximum. The copy is registered and
                // entered in map before its add-ons are spawned, so those add-ons can hook onto
                // copy.IfcId.
                var copy = new IfcBoilerType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash___);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                // Add-on ids listed for this object in thisAddOns are resolved in the source
                // database and spawned onto the copy; ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOn) && addOn != null)
                    foreach (var child in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        child.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        /// <summary>
        /// Has an empty body, which matches AddOnTo reporting no hook targets for this type.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {

        }


        /// <summary>
        /// GlobalId and OwnerHistory must match by value before SameContent checks the rest.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is null) return false;
            var other = item as IfcBoilerType;
            if (other is null) return false;
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(other);
        }

        /// <summary>
        /// Compares exactly the attributes covered by ComputeContentHash. HasPropertySets goes
        /// through the set helper and RepresentationMaps through the plain helper, the same split
        /// the hash uses.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item is null) return false;
            var other = item as IfcBoilerType;
            if (other is null) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
            if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets)) return false;
            if (!ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps)) return false;
            if (Tag != other.Tag) return false;
            if (ElementType != other.ElementType) return false;
            return PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// Feeds the content attributes into a Crc32 accumulator in a fixed order and returns its
        /// Inverse. The enum contributes its data flag byte and, only when the flag is Value, its
        /// value byte, so a Null PredefinedType adds one byte whatever value it carries.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10) {
            var c = new Obtevia.Crc32();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportIO.Add(c, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(c, hasPropertySets_6);
            ImportExtensions.Add(c, representationMaps_7);
            ImportIO.Add(c, tag_8);
            ImportIO.Add(c, elementType_9);
            c.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) c.Add((byte)predefinedType_10.Value);
            return c.Inverse;
        }


        /// <summary>
        /// This type hooks onto no other object.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the same attributes as ComputeContentHash, but follows references through
        /// Database with AddDeepHash instead of hashing raw ids, so equal structures in different
        /// databases can hash alike. The last input is the hash of this object's add-on list from
        /// addOns, or of null when addOns is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
            var c = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(c, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ElementType, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);
            var addon = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addon, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across the two databases, resolving references on each
        /// side with its own add-on map, so ids may differ while the objects still count as equal.
        /// PredefinedType is compared directly. Last, the add-on lists stored under each object's
        /// own id are compared.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item is null) return false;
            var other = item as IfcBoilerType;
            if (other is null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var found) ? found : null;
            var otherAddon = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addon, thisAddOns, other.Database, otherAddon, itemAddOns, true);
        }
    } // class IfcBoilerType

} // NotIfc
