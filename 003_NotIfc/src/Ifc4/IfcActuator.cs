/*
 * Holds an actuator entity: a predefined-type enum plus the inherited root, object, product and
 * element references. The code moves it between text, databases and copies. The public constructor
 * computes a content hash over every field except GlobalId and OwnerHistory and then calls
 * AddToDatabase, while the private constructor leaves adding to the caller.
 * TryActuatorFromIfcString reads a text line field by field and ToString writes the fields back in
 * the same order. AddCopyTo copies by plain id remapping, while SpawnDeepCopyTo first spawns
 * referenced entities, then reuses a target entity whose content hash matches and that passes
 * DeepEquals. DeepHash and DeepEquals walk the same fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    ///     An actuator is a device that is primarily used for controlling a medium such as air other fluids or electrical
    ///     power. The control is exercised by consuming mechanical, pneumatic, hydraulic or electrical energy. Controlling a
    ///     medium may range from switching a flow in an on- or off-manner to continuous control in which intermmediate
    ///     values of a medium (typically the flowrate) are required to be established. The actuator consumes energy to
    ///     control the medium and thus has a power consumption. Therefore an actuator is considered to be a distribution
    ///     element. The representation of shape of an actuator as a feature is not common.
    /// </summary>
    public sealed class IfcActuator : IfcDistributionControlElement
    {
        /// <summary>
        ///     Identifies the predefined types of an actuator from which the type required may be set.
        /// </summary>
        public readonly Entry<IfcActuatorTypeEnum> PredefinedType;

        /// <summary />
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcActuator;
        }

        /// <param name="database">The database for this instance</param>
        /// <param name="id">The IfcId for this IfcActuator</param>
        /// <param name="globalId_1">
        ///     <see cref="IfcRoot.GlobalId" />
        /// </param>
        /// <param name="ownerHistory_2">
        ///     <see cref="IfcRoot.OwnerHistory" />
        /// </param>
        /// <param name="name_3">
        ///     <see cref="IfcRoot.Name" />
        /// </param>
        /// <param name="description_4">
        ///     <see cref="IfcRoot.Description" />
        /// </param>
        /// <param name="objectType_5">
        ///     <see cref="IfcObject.ObjectType" />
        /// </param>
        /// <param name="objectPlacement_6">
        ///     <see cref="IfcProduct.ObjectPlacement" />
        /// </param>
        /// <param name="representation_7">
        ///     <see cref="IfcProduct.Representation" />
        /// </param>
        /// <param name="tag_8">
        ///     <see cref="IfcElement.Tag" />
        /// </param>
        /// <param name="predefinedType_9">
        ///     <see cref="PredefinedType" />
        /// </param>
        public IfcActuator(IfcDatabase database, IfcId id, QGuid globalId_1,
            Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcId> tag_8, Entry<IfcActuatorTypeEnum> predefinedType_9) : this(database, id, globalId_1,
            ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
            predefinedType_9,
            ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
                predefinedType_9))
        {
            // Only the public constructor adds itself, so parsing, Spawn, AddCopyTo and
            // UpdateWithGeometry all leave the new instance added to their database.
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without adding to any database. It is used with a null database and
        /// IfcId.Null to build lookup probes for ExistingIfcId, and for spawned copies whose
        /// AddToDatabase call the caller makes afterwards. The contentHash must come from
        /// ComputeContentHash over the same arguments, since nothing here recomputes it.
        /// </summary>
        private IfcActuator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcActuatorTypeEnum> predefinedType_9,
            uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
            objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Spawning of IfcActuator
        /// </summary>
        /// <param name="db">The database for which to spawn</param>
        /// <param name="globalId_1">
        ///     <see cref="IfcRoot.GlobalId" />
        /// </param>
        /// <param name="ownerHistory_2">
        ///     <see cref="IfcRoot.OwnerHistory" />
        /// </param>
        /// <param name="name_3">
        ///     <see cref="IfcRoot.Name" />
        /// </param>
        /// <param name="description_4">
        ///     <see cref="IfcRoot.Description" />
        /// </param>
        /// <param name="objectType_5">
        ///     <see cref="IfcObject.ObjectType" />
        /// </param>
        /// <param name="objectPlacement_6">
        ///     <see cref="IfcProduct.ObjectPlacement" />
        /// </param>
        /// <param name="representation_7">
        ///     <see cref="IfcProduct.Representation" />
        /// </param>
        /// <param name="tag_8">
        ///     <see cref="IfcElement.Tag" />
        /// </param>
        /// <param name="predefinedType_9">
        ///     <see cref="PredefinedType" />
        /// </param>
        /// <returns>
        /// The item we spawned. If this is not added to a database, then do so using
        /// <see cref="AddToDatabase" />
        /// </returns>
        public static IfcActuator Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcActuatorTypeEnum> predefinedType_9)
        {
            // A GlobalId may map to only one entity per database: if it already has an IfcId, the
            // call throws instead of returning the existing entity.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcActuator.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one above the current maximum, for example 41 when MaxIfcId() returns
            // 40. The public constructor adds the object, so the returned instance is already in
            // db.
            return new IfcActuator(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4,
                objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Try parse an IfcActuator from text
        /// </summary>
        /// <param name="database">The database for this instance</param>
        /// <param name="id">The IfcId for this IfcActuator</param>
        /// <param name="globalId_1"> The global id to potentially parse and/or ignore</param>
        /// <param name="data"> The complete line that was read from the Ifc file</param>
        /// <returns>
        /// If true, the out IfcBase is an instance, otherwise it is just a set with default values
        /// </returns>
        public static (bool, IfcBase) TryActuatorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1,
            List<string> data)
        {
            // Stays true only if every field parses. Any failure turns it false, but the method
            // still builds and returns an instance, with Null entries in the failed fields.
            var success = true;
            string datum;
            // Index 0 is not read here, because the global id arrives as globalId_1, so reading
            // starts at 1. Missing fields read as the STEP unset marker "$": for example, data
            // with 5 items gives "$" for indices 5 to 8.
            datum = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                // The Null fallback lets construction go ahead. Each field below repeats this
                // pattern and reports its own error with the text it failed on.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 8 < data.Count ? data[8] : "$";
            // The enum field falls back to IfcActuatorTypeEnum.NULL with DataEntry.Null, which
            // ComputeContentHash hashes by its Data byte alone.
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcActuatorTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<Ifc4.IfcActuatorTypeEnum>" +
                    " from " + datum);
                predefinedType_9 = new Entry<IfcActuatorTypeEnum>(DataEntry.Null, IfcActuatorTypeEnum.NULL);
            }

            // Goes through the public constructor, so even a partly failed parse is added to the
            // database under id. The bool is the only sign of failure.
            return (success, new IfcActuator(database, id, globalId_1, ownerHistory_2, name_3, description_4,
                objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary />
        public override string ToString()
        {
            // Writes the fields in the order the parser reads them (global id, then indices 1 to
            // 8), so a written line parses back into the same positions. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while
            // OwnerHistory, ObjectPlacement and Representation are written as plain ids.
            return ImportIO.ToIfcString(IfcId) + "= IFCACTUATOR(" + global::ImportIO.ToIfcString(GlobalId) + "," +
                   ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," +
                   ImportIO.SelectToIfcString(Description, Database) + "," +
                   ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                   ImportIO.ToIfcString(ObjectPlacement) + "," +
                   ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," +
                   ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary />
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Builds a replacement with the same IfcId and GlobalId, because the fields are
            // readonly, and the public constructor calls AddToDatabase under that IfcId. The
            // parameters arrive as representation then placement, but the constructor takes
            // placement first. An IsNull id becomes a DataEntry.Null entry: for example,
            // IfcId.Null as representationId leaves Representation unset.
            return new IfcActuator(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag, PredefinedType);
        }

        /// <summary />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so it adds nothing to the base list.
            return base.ReferencedIfcIds();
        }

        /// <summary />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each reference, and this entity's own id, is remapped through map, while GlobalId
            // and PredefinedType carry over unchanged. The public constructor adds the object to
            // other, so the result is not kept.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcActuator(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5,
                objectPlacement_6,
                representation_7, tag_8, PredefinedType);
        }

        /// <summary />
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entry in map means this entity was already copied or matched in this run, so a
            // repeat call does nothing.
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so that the hash and the probe below use
                // target-database ids.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If target already has this guid, a fresh one from SpawnGuid is used, so the copy
                // never takes a guid already present in target.
                var globalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                // GlobalId and OwnerHistory stay out of the hash, so a target entity that differs
                // only in those fields can still match.
                var hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6,
                    representation_7, tag_8, PredefinedType);
                // The probe has a null database and IfcId.Null and is never added. It serves only
                // to find entities with the same content hash.
                var matching = target.ExistingIfcId(new IfcActuator(null, IfcId.Null, globalId, ownerHistory_2, name_3,
                    description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
                // Candidates are tried by ascending id, so the lowest-id entity that also passes
                // DeepEquals wins. An equal hash alone never makes a match.
                if (matching != null)
                    foreach (var match in matching.OrderBy(x => x.Id).Select(id => (IfcActuator) target.GetObject(id)))
                        if (DeepEquals(thisAddOns, match, targetAddOns, false))
                        {
                            // On reuse, add-ons are not spawned, because the matched entity
                            // already passed DeepEquals, which includes the add-on sets.
                            map.Add(IfcId, match.IfcId);
                            return;
                        }

                // With no match, the copy takes id MaxIfcId()+1 and is built with the private
                // constructor, so AddToDatabase has to follow explicitly.
                var spawned = new IfcActuator(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2, name_3,
                    description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
                spawned.AddToDatabase();
                map.Add(IfcId, spawned.IfcId);
                // Add-ons listed under this id in the source are spawned after map holds the new
                // id, and each is hooked to spawned.IfcId.
                if (thisAddOns.TryGetValue(IfcId, out var add) && add != null)
                    foreach (var x in add.Select(id => Database.GetObject(id)).Where(x => x != null))
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
            }
        }

        /// <summary />
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary />
        public override bool SameData(IIfcBase item)
        {
            // Full equality: compares GlobalId and OwnerHistory on top of everything SameContent
            // compares.
            return item != null
                   && item is IfcActuator x
                   && GlobalId == x.GlobalId
                   && OwnerHistory == x.OwnerHistory
                   && SameContent(x);
        }

        /// <summary />
        public override bool SameContent(IIfcBase item)
        {
            // Compares exactly the fields ComputeContentHash uses, leaving out GlobalId and
            // OwnerHistory.
            return item != null
                   && item is IfcActuator x
                   && Name == x.Name
                   && Description == x.Description
                   && ObjectType == x.ObjectType
                   && ObjectPlacement == x.ObjectPlacement
                   && Representation == x.Representation
                   && Tag == x.Tag
                   && PredefinedType == x.PredefinedType;
        }

        /// <summary>
        /// Adds Name through Tag as entries, then the Data byte of PredefinedType, plus its value
        /// byte only when Data is Value. For example, a Null PredefinedType contributes a single
        /// byte whatever enum it stores, so two Null entries hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcActuatorTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add((byte) predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte) predefinedType_9.Value);

            return crc.Inverse;
        }

        /// <summary />
        public override IEnumerable<IfcId> AddOnTo()
        {
            // An actuator hooks onto nothing, which matches the empty SpawnAddOnTo.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Same field order as ComputeContentHash, but each reference goes through AddDeepHash
            // with Database and addOns instead of crc.Add.
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte) PredefinedType.Value);

            // Add-ons registered under this id are folded in as a set through DeepHashExpressSet.
            // If there is no dictionary or no entry, null is passed.
            var add = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
            crc.Add(Database.DeepHashExpressSet(add, addOns, true));
            return crc.Inverse;
        }

        /// <summary />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks the same fields in the same order as DeepHash. GlobalId and OwnerHistory are
            // not compared, which matches the hash.
            if (!(item is IfcActuator x)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;

            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;

            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;

            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
                return false;

            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
                return false;

            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;

            if (PredefinedType != x.PredefinedType) return false;

            // Each side looks up its add-on list under its own id, since the two entities may sit
            // in different databases under different ids.
            var thisAdd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
            var itemAdd = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var itemFound) ? itemFound : null;
            return Database.DeepEqualsExpressSet(thisAdd, thisAddOns, x.Database, itemAdd, itemAddOns, true);
        }
    }
}
