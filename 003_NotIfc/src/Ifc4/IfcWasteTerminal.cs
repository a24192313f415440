/*
 * Represents one waste terminal record in an IfcDatabase: the attributes it inherits from
 * IfcFlowTerminal plus a predefined type enum entry, with a content hash over every attribute
 * except GlobalId and OwnerHistory. Records enter a database by parsing a list of raw field
 * strings, through Spawn, through the public constructor, or as copies from another database, and
 * every path except the private constructor registers the new record at once. Copies translate
 * each referenced IfcId through a source-to-target map. The deep-copy path first spawns what the
 * record references, then either reuses an existing target record that is deep-equal or creates a
 * new one and spawns its add-ons. Equality comes in three strengths: SameData, SameContent, and
 * DeepEquals with its matching DeepHash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Sealed subclass of IfcFlowTerminal whose only extra attribute is PredefinedType; all other
	/// attributes and the stored content hash come from the base.
	/// </summary>
	public sealed class IfcWasteTerminal : IfcFlowTerminal
	{
        #region Fields
        /// <summary>
        /// An Entry carries a Data flag and a Value; the hash and comparison code only reads Value
        /// when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcWasteTerminalTypeEnum> PredefinedType;
        #endregion

        // Necessary to override
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcWasteTerminal;
        }

        #region Constructors
        /// <summary>
        /// Computes the content hash from the seven content arguments, then chains to the private
        /// constructor. AddToDatabase runs only after the base and PredefinedType are set, so the
        /// database never receives a half-built record.
        /// </summary>
        public IfcWasteTerminal(IfcDatabase database,
                                IfcId id,
                                QGuid globalId_1,
                                Entry<IfcId> ownerHistory_2,
                                Entry<IfcId> name_3,
                                Entry<IfcId> description_4,
                                Entry<IfcId> objectType_5,
                                Entry<IfcId> objectPlacement_6,
                                Entry<IfcId> representation_7,
                                Entry<IfcId> tag_8,
                                Entry<IfcWasteTerminalTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Builds a record without registering it, so callers can pass an already computed hash.
        /// SpawnDeepCopyTo relies on this both for an unregistered lookup probe with a null
        /// database and for a copy it registers itself.
        /// </summary>
        private IfcWasteTerminal(IfcDatabase database,
                                IfcId id,
                                QGuid globalId_1,
                                Entry<IfcId> ownerHistory_2,
                                Entry<IfcId> name_3,
                                Entry<IfcId> description_4,
                                Entry<IfcId> objectType_5,
                                Entry<IfcId> objectPlacement_6,
                                Entry<IfcId> representation_7,
                                Entry<IfcId> tag_8,
                                Entry<IfcWasteTerminalTypeEnum> predefinedType_9,
                                uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Throws if the database already maps the guid, so each guid belongs to at most one
        /// record. The new id is one past the current maximum: with MaxIfcId() at 41 the record
        /// gets 42. The public constructor then registers it.
        /// </summary>
        public static IfcWasteTerminal Spawn(IfcDatabase db,
                                QGuid globalId_1,
                                Entry<IfcId> ownerHistory_2,
                                Entry<IfcId> name_3,
                                Entry<IfcId> description_4,
                                Entry<IfcId> objectType_5,
                                Entry<IfcId> objectPlacement_6,
                                Entry<IfcId> representation_7,
                                Entry<IfcId> tag_8,
                                Entry<IfcWasteTerminalTypeEnum> predefinedType_9)
        {
            var globalIfcId = db.GetIfcIdForGuid(globalId_1);
            if (globalIfcId.HasValue) throw new Exception("IfcWasteTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcWasteTerminal(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        #endregion

        /// <summary>
        /// Parses the raw attribute strings of one record. The caller has already turned data[0]
        /// into globalId_1, so parsing starts at index 1, matching the positions written by
        /// ToString. A field that fails to parse logs an error, becomes a null entry and clears
        /// wellCreated, but parsing goes on, so every bad field is reported. A record is built and
        /// registered even when wellCreated is false.
        /// </summary>
        public static (bool wellCreated, IfcBase value) TryWasteTerminalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var wellCreated = true;

            // Fields past the end of data are read as "$", the STEP unset marker. With five
            // strings in data, indices 5 to 8 fall back to "$" and go to the parser like any other
            // value.
            var value1 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value1, out Entry<IfcId> ownerHistory_2))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value2 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(value2, out Entry<IfcId> name_3))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value2);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value3 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(value3, out Entry<IfcId> description_4))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value4 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(value4, out Entry<IfcId> objectType_5))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value4);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value5 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(value5, out Entry<IfcId> objectPlacement_6))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value5);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value6 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(value6, out Entry<IfcId> representation_7))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value6);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value7 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(value7, out Entry<IfcId> tag_8))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value7);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var value8 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(value8, out Entry<IfcWasteTerminalTypeEnum> predefinedType_9))
            {
                wellCreated = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminal " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcWasteTerminalTypeEnum> from " + value8);
                // The enum field's fallback uses the NULL member together with DataEntry.Null,
                // unlike the IfcId fields, which fall back to IfcId.Null.
                predefinedType_9 = new Entry<Ifc4.IfcWasteTerminalTypeEnum>(DataEntry.Null, Ifc4.IfcWasteTerminalTypeEnum.NULL);
            }

            // The public constructor is used, so the parsed record is added to the database under
            // the id the caller supplied.
            return (wellCreated, new IfcWasteTerminal(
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
                predefinedType_9));
        }

        #region ToString
        /// <summary>
        /// Writes the record as a STEP line, "#id= IFCWASTETERMINAL(...);". The positional markers
        /// 0 to 8 match the data indices read by TryWasteTerminalFromIfcString, so a written line
        /// parses back into the same attribute order. Name, Description, ObjectType and Tag are
        /// written through SelectToIfcString with the database; the other entries use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCWASTETERMINAL("
                + global::ImportIO.ToIfcString(GlobalId) + "," //0 
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + "," //2 
                + Description.SelectToIfcString(Database) + ","  //3
                + ObjectType.SelectToIfcString(Database) + "," //4 
                + ObjectPlacement.ToIfcString() + "," //5 
                + Representation.ToIfcString() + "," //6 
                + Tag.SelectToIfcString(Database) + "," //7 
                + PredefinedType.ToIfcString() + ");"; //8 
        }
        #endregion

        #region Property setters
        /// <summary>
        /// Returns a new record under the same IfcId and GlobalId with placement and representation
        /// replaced and every other attribute carried over. Each id becomes a null entry when
        /// IsNull holds and a value entry otherwise. The public constructor recomputes the hash and
        /// passes the new record to AddToDatabase; this instance itself is not changed.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcWasteTerminal(
                Database,
                IfcId,
                GlobalId,
                OwnerHistory,
                Name,
                Description,
                ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag,
                PredefinedType);
        }
        #endregion

        #region Read properties
        /// <summary>
        /// PredefinedType is an enum and holds no reference, so the referenced ids are exactly
        /// those the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        #endregion

        #region Copying objects
        /// <summary>
        /// Translates this record's id and each referenced entry through map, then registers the
        /// result in other through the public constructor, which recomputes the hash from the
        /// translated ids. GlobalId and PredefinedType are carried over unchanged. Nothing is
        /// returned, so the copy is reachable only through other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy(map);
            var OwnerHistory_copy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var Name_copy = ImportExtensions.IfcIdCopy(Name, map);
            var Description_copy = ImportExtensions.IfcIdCopy(Description, map);
            var ObjectType_copy = ImportExtensions.IfcIdCopy(ObjectType, map);
            var ObjectPlacement_copy = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            var Representation_copy = ImportExtensions.IfcIdCopy(Representation, map);
            var Tag_copy = ImportExtensions.IfcIdCopy(Tag, map);

            new IfcWasteTerminal(other,
                             idCopy,
                             GlobalId,
                             OwnerHistory_copy,
                             Name_copy,
                             Description_copy,
                             ObjectType_copy,
                             ObjectPlacement_copy,
                             Representation_copy,
                             Tag_copy,
                             PredefinedType);
        }
        #endregion

        #region Database deep copy
        /// <summary>
        /// The map check makes repeated calls for the same source record do nothing, so a record
        /// shared by several referrers is copied or matched only once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned before this record so their target ids are known before
                // the hash and the similarity lookup are computed.
                var OwnerHistory_copy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                var Name_copy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var Description_copy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var ObjectType_copy = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                var ObjectPlacement_copy = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
                var Representation_copy = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
                var Tag_copy = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);

                // If the target already maps this guid, the copy gets a fresh guid from the target
                // instead.
                var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

                uint contentHash = ComputeContentHash(Name_copy, Description_copy, ObjectType_copy, ObjectPlacement_copy, Representation_copy, Tag_copy, PredefinedType);

                // The probe is built through the private constructor with a null database and
                // IfcId.Null, so it is never registered; it only carries the content and hash used
                // to find candidate records in the target.
                var similarEntries = target.ExistingIfcId(new IfcWasteTerminal(null, IfcId.Null, globalId,
                            OwnerHistory_copy,
                            Name_copy,
                            Description_copy,
                            ObjectType_copy,
                            ObjectPlacement_copy,
                            Representation_copy,
                            Tag_copy,
                            PredefinedType,
                            contentHash));

                if (similarEntries != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused.
                    foreach (var existingId in similarEntries.OrderBy(x => x.Id))
                    {
                        var existing = (IfcWasteTerminal)target.GetObject(existingId);
                        // A deep-equal existing record is mapped to and returned at once: no new
                        // record is created and this record's add-ons are not spawned.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }

                // The new record takes the id one past the target's current maximum and reuses the
                // hash already computed, then is registered explicitly.
                var copy = new IfcWasteTerminal(target,
                             new IfcId(target.MaxIfcId() + 1),
                             globalId,
                             OwnerHistory_copy,
                             Name_copy,
                             Description_copy,
                             ObjectType_copy,
                             ObjectPlacement_copy,
                             Representation_copy,
                             Tag_copy,
                             PredefinedType, contentHash);
                copy.AddToDatabase();
                // The map entry is added before the add-ons are spawned, so a later lookup of this
                // source record in map finds the copy.
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addOnIdsCopy)){
                    // Null add-on lists and add-on ids that resolve to no object are skipped; each
                    // remaining add-on is attached to the copy's id.
                    if (addOnIdsCopy!=null) foreach (var item in addOnIdsCopy.Select(id => Database.GetObject(id)).Where(x => x != null)) item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                }
            }
        }

        /// <summary>
        /// Nothing to do here: this type reports no AddOnTo targets, so it is never spawned as
        /// another record's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        #endregion

        #region Comparison
        /// <summary>
        /// Extends SameContent with GlobalId and OwnerHistory, the two attributes left out of the
        /// content hash. A null item or one of another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcWasteTerminal other)
                {
                    return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the same attributes as the content hash, entry against entry, so the ids are
        /// compared rather than the records they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcWasteTerminal other)
                {
                    return Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType;
                }
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the six IfcId entries, then the predefined type's Data flag byte, then its
        /// Value byte only when Data is DataEntry.Value. A null predefined type adds one byte and a
        /// set one adds two, so a null entry's leftover Value never affects the hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcWasteTerminalTypeEnum> predefinedType_9)
        {
            var hashBuilder = new Crc32();
            hashBuilder.Add(name_3);
            hashBuilder.Add(description_4);
            hashBuilder.Add(objectType_5);
            hashBuilder.Add(objectPlacement_6);
            hashBuilder.Add(representation_7);
            hashBuilder.Add(tag_8);
            hashBuilder.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) hashBuilder.Add((byte)predefinedType_9.Value);
            return hashBuilder.Inverse;
        }
        #endregion

        #region Deep comparison

        /// <summary>
        /// This record is never an add-on to any other record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each reference is hashed through the database with the add-on
        /// table, not by raw id. GlobalId and OwnerHistory are left out, as in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hashBuilder = new Crc32();
            hashBuilder.AddDeepHash(Database, Name, addOns);
            hashBuilder.AddDeepHash(Database, Description, addOns);
            hashBuilder.AddDeepHash(Database, ObjectType, addOns);
            hashBuilder.AddDeepHash(Database, ObjectPlacement, addOns);
            hashBuilder.AddDeepHash(Database, Representation, addOns);
            hashBuilder.AddDeepHash(Database, Tag, addOns);
            hashBuilder.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hashBuilder.Add((byte)PredefinedType.Value);
            // Records with no entry in addOns, or a null table, hash their add-on set from a null
            // list.
            var addOnTo = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            // The add-on set of this record is folded in last, so two records differing only in
            // their add-ons get different deep hashes.
            hashBuilder.Add(Database.DeepHashExpressSet(addOnTo, addOns,true));
            return hashBuilder.Inverse;
        }

        /// <summary>
        /// Checks the same attributes, in the same order, as DeepHash and returns false at the
        /// first difference. References are compared through each side's own database, so the two
        /// records may live in different databases. The add-on sets of both records are compared
        /// last, with a missing list passed as null.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcWasteTerminal other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var a1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            var a2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> a3) ? a3 : null;
            return Database.DeepEqualsExpressSet( a1, thisAddOns, other.Database, a2, itemAddOns, true);
        }
        #endregion

    }
}
