/*
 * Represents one IFC4 burner entity held in an IfcDatabase, with the six inherited reference
 * attributes plus its own PredefinedType enum. Instances come from Spawn, from parsing a STEP
 * attribute list in TryBurnerFromIfcString, or from copying between databases; each path ends in a
 * constructor that fixes a content hash. ToString writes the entity back out as an IFCBURNER line.
 * SameData and SameContent compare stored ids directly, while DeepHash and DeepEquals compare the
 * referenced entities and add-on sets, and SpawnDeepCopyTo uses them to reuse a matching entity in
 * a target database before creating a new one.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Burner
    /// </summary>  
    public sealed class IfcBurner : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Type of burner.
        /// </summary>
        public readonly Entry<IfcBurnerTypeEnum> PredefinedType;

        #region method boilerplate

        /// <summary>
        /// Lets database-wide code tell entity kinds apart without type tests.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcBurner;

        /// <summary>
        /// Public constructor: computes the content hash from the attributes and then registers the
        /// new instance with the database, so every caller using it gets an entity that is already
        /// added.
        /// </summary>
        public IfcBurner
        (
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcBurnerTypeEnum> predefinedType_9
        )
        :
            this(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9,
                contentHash: ComputeContentHash(
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    predefinedType_9
                )
            )
        {
            // Runs after the private constructor has set every field, including PredefinedType, so
            // the database sees a fully built entity.
            AddToDatabase();
        }

        /// <summary>
        /// Private constructor: takes a precomputed hash and does not call AddToDatabase.
        /// SpawnDeepCopyTo uses it to build a detached probe with a null database, and also to
        /// build a real copy that it adds itself afterwards.
        /// </summary>
        private IfcBurner
        (
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcBurnerTypeEnum> predefinedType_9,
            uint contentHash
        )
        :
            base(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                contentHash
            )
        {
            // The only field this class adds; the inherited attributes and the content hash are
            // stored by the base constructor.
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates an IfcBurner with a new id and adds it to the database.
        /// </summary>
        public static IfcBurner Spawn
        (
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcBurnerTypeEnum> predefinedType_9
        )
        {
            // Rejects a guid that is already mapped to an id, so two entities in one database
            // cannot share a GlobalId; the exception text includes the guid's IFC form.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception($"{nameof(IfcBurner)}.{nameof(Spawn)} : " + 
                    $"database already contains guid {globalId_1.IfcGuid}");

            // The new id is one past the current maximum (for example 42 when MaxIfcId returns
            // 41), and the public constructor adds the entity to db.
            return new IfcBurner
            (
                db, 
                new IfcId(db.MaxIfcId() + 1),
                globalId_1, 
                ownerHistory_2,
                name_3, 
                description_4, 
                objectType_5, 
                objectPlacement_6, 
                representation_7, 
                tag_8,
                predefinedType_9
            );
        }

        /// <summary>
        /// Builds a burner from an already split attribute list. Each parse failure is logged as a
        /// warning and replaced with a Null entry, and success is set to false. The entity is still
        /// constructed through the public constructor, so it is added to the database even when
        /// success is false.
        /// </summary>
        public static (bool success, IfcBase ifcBase) TryBurnerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;

            // Index 0 is not read here because the global id arrives already parsed as globalId_1.
            // A list shorter than needed has its missing trailing attributes read as "$".
            s = data.Count > 1 ? data[1] : "$";
            // Same pattern for each attribute: try to parse, and on failure log with the entity id
            // and the raw text, then fall back to a Null entry.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                // The fallback pairs DataEntry.Null with IfcId.Null, so later hashing and
                // comparison see a plain absent value.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = data.Count > 8 ? data[8] : "$";
            // PredefinedType is parsed as an enum entry rather than an id reference, so it has its
            // own warning text.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcBurnerTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcBurner)} {ImportIO.ToIfcString(id)} : " +
                    $"Cannot parse Entry<Ifc4.IfcBurnerTypeEnum> from " + s);
                // The enum fallback uses IfcBurnerTypeEnum.NULL as the payload next to
                // DataEntry.Null.
                predefinedType_9 = new Entry<IfcBurnerTypeEnum>(DataEntry.Null, IfcBurnerTypeEnum.NULL);
            }

            // Returns the entity whether or not parsing succeeded; the flag tells the caller
            // whether any attribute was replaced.
            return (success, new IfcBurner
            (
                database,
                id,
                globalId_1, 
                ownerHistory_2,
                name_3, 
                description_4, 
                objectType_5, 
                objectPlacement_6, 
                representation_7, 
                tag_8, 
                predefinedType_9
            ));
        }

        /// <summary>
        /// Writes the id, then IFCBURNER with the ten attributes in declaration order. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the database, which
        /// resolves what their ids point to; the other attributes are written with ToIfcString.
        /// </summary>
        public override string ToString() =>
            $"{ImportIO.ToIfcString(this.IfcId)}"
            + $"= IFCBURNER({(global::ImportIO.ToIfcString(this.GlobalId))},"
            + $"{ImportIO.ToIfcString(this.OwnerHistory)},"
            + $"{ImportIO.SelectToIfcString(this.Name, this.Database)},"
            + $"{ImportIO.SelectToIfcString(this.Description, this.Database)},"
            + $"{ImportIO.SelectToIfcString(this.ObjectType, this.Database)},"
            + $"{ImportIO.ToIfcString(this.ObjectPlacement)},"
            + $"{ImportIO.ToIfcString(this.Representation)},"
            + $"{ImportIO.SelectToIfcString(this.Tag, this.Database)},"
            + $"{ImportIO.ToIfcString(this.PredefinedType)});"
        ;


        /// <summary>
        /// Returns a new instance with the same id, guid and other attributes, swapping in the
        /// given placement and representation. A null id becomes a Null entry and any other id
        /// becomes a Value entry. The result is built with the public constructor, so it also runs
        /// AddToDatabase and gets a new content hash.
        /// </summary>
        public override IfcProduct UpdateWithGeometry
        (
            IfcId representationId,
            IfcId objectPlacementId
        ) => new IfcBurner
        (
            this.Database,
            this.IfcId,
            this.GlobalId,
            this.OwnerHistory,
            this.Name,
            this.Description,
            this.ObjectType,
            new Entry<IfcId>
            (
                objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId
            ),
            new Entry<IfcId>
            (
                representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId
            ),
            this.Tag,
            this.PredefinedType
        );

        /// <summary>
        /// PredefinedType is an enum and holds no ids, so the base list of references is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies this entity into other under ids looked up through map. GlobalId and
        /// PredefinedType are kept unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each IfcIdCopy translates one id, its own or a reference, through map, so map must
            // already cover every referenced id.
            var new_ifcId = this.IfcId.IfcIdCopy(map);
            var new_OwnerHistory = this.OwnerHistory.IfcIdCopy(map);
            var new_Name = this.Name.IfcIdCopy(map);
            var new_Description = this.Description.IfcIdCopy(map);
            var new_ObjectType = this.ObjectType.IfcIdCopy(map);
            var new_ObjectPlacement = this.ObjectPlacement.IfcIdCopy(map);
            var new_Representation = this.Representation.IfcIdCopy(map);
            var new_Tag = this.Tag.IfcIdCopy(map);
            // The result is discarded because the public constructor has already added the copy to
            // other.
            _ = new IfcBurner
            (
                other,
                new_ifcId,
                this.GlobalId,
                new_OwnerHistory,
                new_Name,
                new_Description,
                new_ObjectType,
                new_ObjectPlacement,
                new_Representation,
                new_Tag,
                this.PredefinedType
            );
        }

        /// <summary>
        /// Copies this burner and everything it references into target, recording source-to-target
        /// ids in map. An entity already in map is skipped, which also stops repeated work when
        /// several entities share a reference.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            // Everything below runs at most once per source id, because a mapping is added on both
            // exit paths.
            if (!map.ContainsKey(this.IfcId))
            {
                // References are spawned before the burner itself, so each ifcid_ value is already
                // a target id when it is used in the hash and the constructor.
                var ifcid_ownerHistory = this.OwnerHistory.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                var ifcid_name = this.Name.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                var ifcid_description = this.Description.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                var ifcid_objectType = this.ObjectType.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                var ifcid_objectPlacement = this.ObjectPlacement.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                var ifcid_representation = this.Representation.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                var ifcid_tag = this.Tag.IfcIdSpawn
                (
                    this.Database, 
                    thisAddOns,
                    target, 
                    targetAddOns, 
                    map
                );
                // Keeps the source guid unless target already uses it, in which case a fresh guid
                // is drawn, so the copy never collides in target.
                var globalId = target.GetIfcIdForGuid(this.GlobalId) != null ? target.SpawnGuid() : this.GlobalId;

                // The hash covers only the mapped content references and the enum, matching
                // ComputeContentHash, so target entities with equal content share it whatever
                // their guid or owner history.
                var contentHash = ComputeContentHash(
                    ifcid_name, 
                    ifcid_description, 
                    ifcid_objectType, 
                    ifcid_objectPlacement, 
                    ifcid_representation, 
                    ifcid_tag,
                    this.PredefinedType
                );

                // The probe uses the private constructor with a null database and id, so it is
                // never added anywhere; it only carries the hash and fields for the lookup of
                // candidates.
                var matches = target.ExistingIfcId(
                    new IfcBurner
                    (
                        null,  // db 
                        IfcId.Null,  // id <-- is the returned value (the copied value)
                        globalId, // <-- calculated above, which ensures unused globalId in target
                        ifcid_ownerHistory, // <-- copied separately
                        ifcid_name, // <-- copied separately
                        ifcid_description, // <-- copied separately
                        ifcid_objectType, // <-- copied separately
                        ifcid_objectPlacement, // <-- copied separately
                        ifcid_representation, // <-- copied separately
                        ifcid_tag, // <-- copied separately
                        this.PredefinedType,
                        contentHash // <-- pre-calculated
                    )
                );

                // find id in target, if one exist
                if (matches != null)
                    foreach (var match_id in matches.OrderBy(x=> x.Id)) // order to ensure consistent mapping
                    {
                        // The cast relies on candidates having the same content hash as a burner,
                        // so they are treated as burners here.
                        var match = (IfcBurner)target.GetObject(match_id);
                        // A hash match alone is not enough; a full deep comparison, add-ons
                        // included, decides reuse.
                        if (this.DeepEquals(thisAddOns, match, targetAddOns, false))
                        {
                            // Reusing an existing entity returns before add-ons are spawned,
                            // because the match already passed the add-on comparison.
                            map.Add(this.IfcId, match_id);
                            return;
                        }
                    }

                // spawn a new entity with mapped references
                var ifcBurner = new IfcBurner
                (
                    target,
                    new IfcId(target.MaxIfcId() + 1),
                    globalId,
                    ifcid_ownerHistory, 
                    ifcid_name, 
                    ifcid_description, 
                    ifcid_objectType, 
                    ifcid_objectPlacement, 
                    ifcid_representation, 
                    ifcid_tag, 
                    this.PredefinedType, 
                    contentHash
                );
                // Needed because the private constructor, used here to pass the precomputed hash,
                // does not add the entity itself.
                ifcBurner.AddToDatabase();
                // Recorded before add-ons are spawned, so an add-on that refers back to this
                // burner finds its target id in map.
                map.Add(this.IfcId, ifcBurner.IfcId);


                // Add-ons are looked up in the source Database by id; an id with no object is
                // skipped by the null-conditional call.
                if (thisAddOns.TryGetValue(IfcId, out var hooks))
                    if (hooks != null)
                        foreach (var ifcid in hooks)
                        {
                            // Each add-on is attached to the new burner by passing its target id
                            // as the hook.
                            Database.GetObject(ifcid)?.SpawnAddOnTo(
                                map, thisAddOns,
                                target, targetAddOns,
                                ifcBurner.IfcId
                            );
                        }
                
            }
        }

        /// <summary>
        /// Does nothing. AddOnTo returns no hooks for this type.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId
        )
        {
        }

        /// <summary>
        /// Stricter than SameContent: the guid and owner history must also match before the content
        /// is compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcBurner other))
                return false;

            // Entities from the same database with different guids are different entities even
            // when all their content matches.
            if (this.GlobalId != other.GlobalId)
                return false;

            if (this.OwnerHistory != other.OwnerHistory)
                return false;

            // The remaining fields are compared in SameContent so both methods agree on them.
            return this.SameContent(other);
        }

        /// <summary>
        /// Compares the same fields that feed ComputeContentHash, by stored value, so references
        /// are equal only when they hold the same id, not merely equivalent entities.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            if (!(item is IfcBurner other))
                return false;

            if (this.Name != other.Name)
                return false;

            if (this.Description != other.Description)
                return false;

            if (this.ObjectType != other.ObjectType)
                return false;

            if (this.ObjectPlacement != other.ObjectPlacement)
                return false;

            if (this.Representation != other.Representation)
                return false;

            if (this.Tag != other.Tag)
                return false;

            // The enum is compared as a whole Entry, so a Null entry differs from a Value entry.
            if (this.PredefinedType != other.PredefinedType)
                return false;

            return true;
        }

        /// <summary>
        /// Builds the shallow hash over the content fields, leaving out GlobalId and OwnerHistory,
        /// so copies with new guids or histories can still be found by content.
        /// </summary>
        private static uint ComputeContentHash
        (
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcBurnerTypeEnum> predefinedType_9
        )
        {
            // A fresh accumulator per call, so the result depends only on the arguments.
            var contentHash = new Crc32();

            contentHash.Add(name_3);
            contentHash.Add(description_4);
            contentHash.Add(objectType_5);
            contentHash.Add(objectPlacement_6);
            contentHash.Add(representation_7);
            contentHash.Add(tag_8);
            // The data tag byte always goes in. Then the enum byte follows only for a Value entry,
            // so a Null entry adds one byte and a Value entry adds two.
            contentHash.Add((byte)predefinedType_9.Data);
            // Skipping the payload for Null means the placeholder value of a Null entry never
            // affects the hash.
            if (predefinedType_9.Data == DataEntry.Value)
                contentHash.Add((byte)predefinedType_9.Value);

            // The CRC accumulator's Inverse is the stored hash value.
            return contentHash.Inverse;
        }

        #endregion
        #region functional methods : AddOnTo DeepHash DeepEquals

            /// <summary>
            /// A burner hooks onto no other entity, which is why SpawnAddOnTo has nothing to do.
            /// </summary>
            public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Structural hash: each reference is hashed through AddDeepHash against this.Database
        /// rather than by its raw id, then the enum is added, then the add-on set. GlobalId and
        /// OwnerHistory are left out, as in the content hash.
        /// </summary>
        public override UInt32 DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns,
            bool callAsAddOn
        )
        {
            var h = new Crc32();

            // The references are hashed in the same order as in ComputeContentHash and DeepEquals.
            h.AddDeepHash(this.Database, this.Name, addOns);
            h.AddDeepHash(this.Database, this.Description, addOns);
            h.AddDeepHash(this.Database, this.ObjectType, addOns);
            h.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
            h.AddDeepHash(this.Database, this.Representation, addOns);
            h.AddDeepHash(this.Database, this.Tag, addOns);
            // Same tag-then-value scheme as ComputeContentHash, so Null and Value entries hash
            // differently.
            h.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value)
                h.Add((byte)this.PredefinedType.Value);

            // Stays null when no add-on map is given or this id has no entry; DeepHashExpressSet
            // is then called with null.
            List<IfcId> addonData = null;
            if (addOns != null)
                addOns.TryGetValue(this.IfcId, out addonData);

            // The add-on list is hashed as a set (the true flag), so its order should not change
            // the result.
            h.Add(SharedDeepComparison.DeepHashExpressSet(
                this.Database,
                addonData,
                addOns, 
                true
            ));

            // Returns the accumulator's Inverse, as ComputeContentHash does.
            return h.Inverse;
        }

        /// <summary>
        /// Structural equality across two possibly different databases: each reference is compared
        /// by the entity it resolves to in its own database, then the enum, then the add-on sets.
        /// GlobalId and OwnerHistory are not compared, which lets SpawnDeepCopyTo reuse an entity
        /// whose guid differs.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            if (item == null)
                return false;

            if (!(item is IfcBurner other))
                return false;

            // Each comparison returns false early, so later and more costly comparisons are
            // skipped on the first difference.
            if (!ImportDeepComparison.DeepEquals(
                    Database, this.Name, thisAddOns,
                    other.Database, other.Name, itemAddOns)
                )
                return false;

            if (!ImportDeepComparison.DeepEquals(
                    Database, this.Description, thisAddOns,
                    other.Database, other.Description, itemAddOns)
                )
                return false;

            if (!ImportDeepComparison.DeepEquals(
                    Database, this.ObjectType, thisAddOns,
                    other.Database, other.ObjectType, itemAddOns)
                )
                return false;

            if (!ImportDeepComparison.DeepEquals(
                    Database, this.ObjectPlacement, thisAddOns,
                    other.Database, other.ObjectPlacement, itemAddOns)
                )
                return false;

            if (!ImportDeepComparison.DeepEquals(
                    Database, this.Representation, thisAddOns,
                    other.Database, other.Representation, itemAddOns)
                )
                return false;

            if (!ImportDeepComparison.DeepEquals(
                    Database, this.Tag, thisAddOns,
                    other.Database, other.Tag, itemAddOns)
                )
                return false;

            // The enum holds no reference, so a direct Entry comparison is enough.
            if (this.PredefinedType != other.PredefinedType)
                return false;

            // Compare add-ons
            List<IfcId> thisAddOn = null;
            // Each side looks up its add-ons in its own map and by its own id, since the ids
            // differ between databases.
            if (thisAddOns != null)
                thisAddOns.TryGetValue(this.IfcId, out thisAddOn);

            List<IfcId> itemAddOn = null;
            if (itemAddOns != null)
                itemAddOns.TryGetValue(other.IfcId, out itemAddOn);

            // Add-on lists are compared as sets across the two databases, matching the set hash in
            // DeepHash.
            return SharedDeepComparison.DeepEqualsExpressSet(
                Database, thisAddOn, thisAddOns,
                other.Database, itemAddOn, itemAddOns,
                true
            );
        }

        #endregion
    }
}
