/*
 * Holds one outlet-type record of an IfcDatabase, with ten positional attributes. The last of
 * these is a predefined-type enum. Each instance carries a CRC32 content hash over every attribute
 * except GlobalId and OwnerHistory, and it is computed before the base constructor runs.
 * TryOutletTypeFromIfcString builds an instance from split text fields, and ToString writes the
 * attributes back in the same order. AddCopyTo and SpawnDeepCopyTo move a record into another
 * database, rewriting references through an old-to-new id map that the caller shares across
 * records. SameData and SameContent compare attributes directly, while DeepHash and DeepEquals
 * follow referenced records and attached add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
    public sealed class IfcOutletType : IfcFlowTerminalType
    {
        /// <summary>
        /// The only attribute this type adds to its base. It goes into the content hash, both
        /// equality checks and the deep hash, and it is written last by ToString.
        /// </summary>
        public readonly Entry<IfcOutletTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOutletType;
        }

        /// <summary>
        /// Public entry point for building a record. It hashes the eight content arguments (name
        /// through predefined type) and hands the hash to the private constructor. Records that
        /// differ only in GlobalId or OwnerHistory therefore get the same hash.
        /// </summary>
        public IfcOutletType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, IfcOutletType.ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration runs only after the private constructor has assigned PredefinedType, so
            // the database never receives a half-built record.
            base.AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. This lets SpawnDeepCopyTo
        /// build a throwaway probe with a null database, and lets it add a real copy explicitly
        /// later.
        /// </summary>
        private IfcOutletType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new record in db with the next free id. For example, if MaxIfcId() returns 41,
        /// the record gets id 42.
        /// </summary>
        public new static IfcOutletType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10)
        {
            // A GlobalId may appear only once per database, so a guid that is already known aborts
            // the creation with an exception instead of adding a duplicate.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcOutletType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcOutletType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// The fields in data are read by position from index 1 to index 9; index 0 is not read
        /// here, because the GlobalId arrives separately. Any index beyond the end of data is
        /// treated as the text "$". A field that fails to parse is logged and replaced by a null
        /// entry, and it sets the returned flag to false. Even so, the record is still built and
        /// registered. For example, with data.Count == 5, indices 5 to 9 are all read as "$".
        /// </summary>
        public new static ValueTuple<bool, IfcBase> TryOutletTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool has_1 = true;
            // Index 1 holds OwnerHistory. Indices 2 to 8 follow the constructor's parameter order,
            // and index 9 is the predefined type.
            string text = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> tmp;
            if (!ImportIO.TryFromIfcString(text, out tmp))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((2 < data.Count) ? data[2] : "$");
            Entry<IfcId> tmp_1;
            if (!ImportIO.TryFromIfcString(text, out tmp_1))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                tmp_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((3 < data.Count) ? data[3] : "$");
            Entry<IfcId> tmp_2;
            if (!ImportIO.TryFromIfcString(text, out tmp_2))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                tmp_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((4 < data.Count) ? data[4] : "$");
            Entry<IfcId> tmp_3;
            if (!ImportIO.TryFromIfcString(text, out tmp_3))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                tmp_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((5 < data.Count) ? data[5] : "$");
            Entry<ReadOnlyCollection<IfcId>> tmp_4;
            if (!ImportIO.TryFromIfcString(text, out tmp_4))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                // A collection field that fails to parse falls back to an empty collection rather
                // than a null value, though its entry is still marked Null.
                tmp_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            text = ((6 < data.Count) ? data[6] : "$");
            Entry<ReadOnlyCollection<IfcId>> tmp_5;
            if (!ImportIO.TryFromIfcString(text, out tmp_5))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                tmp_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            text = ((7 < data.Count) ? data[7] : "$");
            Entry<IfcId> tmp_6;
            if (!ImportIO.TryFromIfcString(text, out tmp_6))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                tmp_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((8 < data.Count) ? data[8] : "$");
            Entry<IfcId> tmp_7;
            if (!ImportIO.TryFromIfcString(text, out tmp_7))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
                tmp_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((9 < data.Count) ? data[9] : "$");
            Entry<IfcOutletTypeEnum> tmp_8;
            if (!ImportIO.TryFromIfcString(text, out tmp_8))
            {
                has_1 = false;
                Messages.Handle(Messages.Type.Error, "IfcOutletType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcOutletTypeEnum> from " + text);
                // An enum field that fails to parse falls back to the NULL enum member with a Null
                // entry state.
                tmp_8 = new Entry<IfcOutletTypeEnum>(DataEntry.Null, IfcOutletTypeEnum.NULL);
            }
            // The public constructor is used, so the record is added to the database whatever the
            // value of has_1.
            return new ValueTuple<bool, IfcBase>(has_1, new IfcOutletType(database, id, globalId_1, tmp, tmp_1, tmp_2, tmp_3, tmp_4, tmp_5, tmp_6, tmp_7, tmp_8));
        }

        /// <summary>
        /// Writes the attributes in the order the parser reads them, each followed by a comma, and
        /// closes with ");". Name, Description, ApplicableOccurrence, Tag and ElementType go
        /// through SelectToIfcString with the owning database. The other attributes are formatted
        /// from their value alone.
        /// </summary>
        public override string ToString()
        {
            string text = this.IfcId.ToIfcString() + "= IFCOUTLETTYPE(";
            string text2 = global::ImportIO.ToIfcString(this.GlobalId);
            string text3 = text + text2 + ",";
            string text4 = ImportIO.ToIfcString(this.OwnerHistory);
            string text5 = text3 + text4 + ",";
            string text6 = ImportIO.SelectToIfcString(this.Name, this.Database);
            string text7 = text5 + text6 + ",";
            string text8 = ImportIO.SelectToIfcString(this.Description, this.Database);
            string text9 = text7 + text8 + ",";
            string text10 = ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database);
            string text11 = text9 + text10 + ",";
            string text12 = ImportIO.ToIfcString(this.HasPropertySets);
            string text13 = text11 + text12 + ",";
            string text14 = ImportIO.ToIfcString(this.RepresentationMaps);
            string text15 = text13 + text14 + ",";
            string text16 = ImportIO.SelectToIfcString(this.Tag, this.Database);
            string text17 = text15 + text16 + ",";
            string text18 = ImportIO.SelectToIfcString(this.ElementType, this.Database);
            string text19 = text17 + text18 + ",";
            string text20 = ImportIO.ToIfcString(this.PredefinedType);
            return text19 + text20 + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and refers to no record, so the base list of references is
        /// returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            IEnumerable<IfcId> result = base.ReferencedIfcIds();
            return result;
        }

        /// <summary>
        /// Every reference and the record's own id are rewritten through map, while GlobalId and
        /// PredefinedType are carried over as they are. The new object registers itself in other
        /// through the public constructor, so the local variable is not needed afterwards.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(this.Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(this.Description, map);
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(this.Tag, map);
            Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(this.ElementType, map);
            Entry<IfcOutletTypeEnum> predefinedType_10 = this.PredefinedType;
            IfcOutletType ifcOutletType = new IfcOutletType(other, ifcId, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Does nothing if this record is already mapped. Otherwise it first spawns every
        /// referenced record into target, which fills map with their new ids. It then looks for an
        /// existing target record that is deeply equal and reuses the first one found. Only when
        /// none matches does it create a new record and copy this record's add-ons onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> owner_history_to_be_used = ImportExtensions.IfcIdSpawn(this.OwnerHistory, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> entry = ImportExtensions.IfcIdSpawn(this.Name, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> entry2 = ImportExtensions.IfcIdSpawn(this.Description, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> entry3 = ImportExtensions.IfcIdSpawn(this.ApplicableOccurrence, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> entry4 = ImportExtensions.IfcIdSpawn(this.HasPropertySets, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> entry5 = ImportExtensions.IfcIdSpawn(this.RepresentationMaps, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> entry6 = ImportExtensions.IfcIdSpawn(this.Tag, this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> entry7 = ImportExtensions.IfcIdSpawn(this.ElementType, this.Database, thisAddOns, target, targetAddOns, map);
                // The source GlobalId is kept when target does not use it yet. Otherwise a fresh
                // guid is drawn, so the target keeps one record per guid.
                QGuid qGuid = (!target.GetIfcIdForGuid(this.GlobalId).HasValue) ? this.GlobalId : target.SpawnGuid();
                Entry<IfcOutletTypeEnum> predefinedType_ = this.PredefinedType;
                // The hash is taken over the spawned target-side references, so it can match the
                // hashes of records already stored in target.
                uint newChangeKey = IfcOutletType.ComputeContentHash(entry, entry2, entry3, entry4, entry5, entry6, entry7, predefinedType_);
                // The probe has a null database and IfcId.Null and is never registered. It serves
                // only as the lookup key for candidates with the same content.
                IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcOutletType(null, IfcId.Null, qGuid, owner_history_to_be_used, entry, entry2, entry3, entry4, entry5, entry6, entry7, predefinedType_, newChangeKey));
                IfcOutletType ifcOutletType;
                if (enumerable != null)
                {
                    // Candidates are tried in ascending id order, so when several are equal the
                    // lowest id is the one reused.
                    foreach (IfcId item in from x in enumerable
                                           orderby x.Id
                                           select x)
                    {
                        ifcOutletType = (IfcOutletType)target.GetObject(item);
                        // Compares this source record and its add-ons against a target candidate
                        // and its add-ons. A match is recorded in map and the method returns
                        // without creating anything or copying add-ons.
                        if (this.DeepEquals(thisAddOns, ifcOutletType, targetAddOns, false))
                        {
                            map.Add(this.IfcId, item);
                            return;
                        }
                    }
                }
                // Built through the private constructor with the hash already computed, which is
                // why it must be added explicitly on the next line.
                ifcOutletType = new IfcOutletType(target, new IfcId(target.MaxIfcId() + 1), qGuid, owner_history_to_be_used, entry, entry2, entry3, entry4, entry5, entry6, entry7, predefinedType_, newChangeKey);
                ifcOutletType.AddToDatabase();
                // The mapping is stored before add-ons are spawned, so during that step any lookup
                // of this id in map already finds the new record.
                map.Add(this.IfcId, ifcOutletType.IfcId);
                // A missing or null add-on list means nothing to copy. Add-on ids whose objects
                // cannot be found in this database are filtered out before each is attached to the
                // new record's id.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value) && value != null)
                {
                    foreach (IfcBase item2 in from x in value.Select(delegate (IfcId id)
                    {
                        IfcDatabase database = base.Database;
                        return database.GetObject(id);
                    })
                                              where x != null
                                              select x)
                    {
                        item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcOutletType.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Outlet types do nothing when asked to attach as an add-on, which matches AddOnTo
        /// reporting no hook.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Two records hold the same data only if they share GlobalId and OwnerHistory and also
        /// pass SameContent. A null item or an object of another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcOutletType ifcOutletType = item as IfcOutletType;
                if (ifcOutletType != null && this.GlobalId == ifcOutletType.GlobalId && this.OwnerHistory == ifcOutletType.OwnerHistory)
                {
                    return this.SameContent(ifcOutletType);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares exactly the eight attributes that go into the content hash, so records with
        /// equal content also have equal hashes. HasPropertySets uses the set comparison and
        /// RepresentationMaps the plain one, the same split the hash uses.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcOutletType ifcOutletType = item as IfcOutletType;
                if (ifcOutletType != null && this.Name == ifcOutletType.Name && this.Description == ifcOutletType.Description && this.ApplicableOccurrence == ifcOutletType.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, ifcOutletType.HasPropertySets) && ImportExtensions.ContentEquals(this.RepresentationMaps, ifcOutletType.RepresentationMaps) && this.Tag == ifcOutletType.Tag && this.ElementType == ifcOutletType.ElementType)
                {
                    return this.PredefinedType == ifcOutletType.PredefinedType;
                }
            }
            return false;
        }

        /// <summary>
        /// Feeds the same eight attributes as SameContent into a CRC32 and returns crc.Inverse. For
        /// the enum, the entry's state byte is always added, and the value byte is added only when
        /// the state is DataEntry.Value. As a result, two unset entries hash alike whatever enum
        /// value they hold.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            byte value = (byte)predefinedType_10.Data;
            crc.Add(value);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                byte value2 = (byte)predefinedType_10.Value;
                crc.Add(value2);
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Outlet types are never add-ons of another record, so there is no hook id to report.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Works like the content hash, but each reference is resolved through the database so that
        /// referenced content counts. The deep hash of this record's add-on list comes last. If
        /// there is no addOns dictionary, or it has no entry for this id, a null list is hashed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)base.Database, this.Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)base.Database, this.Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)base.Database, this.ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, base.Database, this.HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)base.Database, this.RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)base.Database, this.Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)base.Database, this.ElementType, addOns);
            byte value = (byte)this.PredefinedType.Data;
            crc.Add(value);
            if (this.PredefinedType.Data == DataEntry.Value)
            {
                byte value2 = (byte)this.PredefinedType.Value;
                crc.Add(value2);
            }
            List<IfcId> value3 = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value4))
            {
                value3 = value4;
            }
            // The add-on list is hashed with the set helper and callAsAddOn set to true.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(base.Database, value3, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// The two records may belong to different databases, for example a source record and a
        /// target candidate, so each side is resolved against its own database and add-on
        /// dictionary. The checks run in attribute order and stop at the first difference, and the
        /// add-on lists are compared as a set at the end.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            IfcOutletType ifcOutletType = item as IfcOutletType;
            if (ifcOutletType == null)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Name, thisAddOns, (IfcDataStorage)ifcOutletType.Database, ifcOutletType.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Description, thisAddOns, (IfcDataStorage)ifcOutletType.Database, ifcOutletType.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)ifcOutletType.Database, ifcOutletType.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, ifcOutletType.Database, ifcOutletType.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.RepresentationMaps, thisAddOns, (IfcDataStorage)ifcOutletType.Database, ifcOutletType.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Tag, thisAddOns, (IfcDataStorage)ifcOutletType.Database, ifcOutletType.Tag, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ElementType, thisAddOns, (IfcDataStorage)ifcOutletType.Database, ifcOutletType.ElementType, itemAddOns))
            {
                return false;
            }
            // PredefinedType holds no reference, so it is compared by its entry value rather than
            // resolved.
            if (this.PredefinedType != ifcOutletType.PredefinedType)
            {
                return false;
            }

            // A missing dictionary or a missing entry leaves the list null, and the two lists,
            // null ones included, are then compared by the final set check.
            List<IfcId> value = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value2))
            {
                value = value2;
            }
            List<IfcId> value3 = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(ifcOutletType.IfcId, out List<IfcId> value4))
            {
                value3 = value4;
            }
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, value, thisAddOns, ifcOutletType.Database, value3, itemAddOns, true);
        }
    }
}
