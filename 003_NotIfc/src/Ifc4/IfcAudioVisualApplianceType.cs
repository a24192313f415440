/*
 * Represents one audio-visual appliance type record inside an IfcDatabase, and supports parsing
 * it, writing it as STEP text, copying it and comparing it. Records enter a database through the
 * public constructor, which computes a content hash and registers the object, through Spawn for
 * fresh records, or through the STEP parser TryAudioVisualApplianceTypeFromIfcString. The content
 * hash and SameContent form one pair of checks, and DeepHash and DeepEquals form another. The
 * cheap hash finds candidate records with matching attributes, and the deep checks confirm
 * equality across two databases, including any add-on records attached to each. SpawnDeepCopyTo
 * relies on this to copy a record into another database while reusing an equal record already
 * there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Entity IfcAudioVisualApplianceType 4.3.2.9 (IFC2X3 TC1, added)
    /// IfcAudioVisualApplianceType defines a broad range of electronic systems for detection and display.&#xA;&#xA;Attributes:&#xA;-	ApplianceType&#xA;Predefined generic types for a audiovisual appliance that are specifically named. If CUSTOM or USERDEFINED is selected, the enumeration item shall be given in ObjectType.
    /// Reference: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcAudioVisualApplianceType.htm
    /// </summary>
    public sealed class IfcAudioVisualApplianceType : IfcFlowTerminalType
    {
        /// <summary>
        /// Stored with its DataEntry tag, so an unset or null value stays distinct from a real
        /// enumeration member; it is written last and hashed as a tag byte plus, for real values, a
        /// value byte.
        /// </summary>
        public readonly Entry<IfcAudioVisualApplianceTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAudioVisualApplianceType;
        }

        /// <summary>
        /// Computes the content hash from every attribute except the global id and owner history,
        /// then registers the finished object with its database; parsed, copied and spawned records
        /// built through this constructor are all added this way.
        /// </summary>
        public IfcAudioVisualApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after the chained constructor has set PredefinedType, so the object is complete
            // when the database receives it.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which lets SpawnDeepCopyTo build a throwaway probe with a
        /// null database for lookup, and a clone whose hash was already computed before it is added
        /// explicitly.
        /// </summary>
        private IfcAudioVisualApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10, UInt32 contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        public static IfcAudioVisualApplianceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10)
        {
            // A global id already present in db makes Spawn throw instead of creating a second
            // record with the same guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAudioVisualApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, e.g. 41 when the highest id is 40; the
            // public constructor then adds the record.
            return new IfcAudioVisualApplianceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// The caller supplies the global id separately, so data[1] through data[9] map in order to
        /// owner history through predefined type. A constructed and registered object is returned
        /// even when parsing fails; the flag is false if any argument failed, leaving the caller to
        /// decide what to do with a partly null record.
        /// </summary>
        public static (bool, IfcBase) TryAudioVisualApplianceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
        {
            #region parse arguments
            bool success = true;

            // A list too short for an argument falls back to "$", the STEP token for an unset
            // value, instead of indexing past the end.
            String argdefault = "$";
            String arg = 1 < data.Count ? data[1] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
            {
                // Every argument below follows this pattern: log an error naming the record and
                // the bad text, clear the flag, and substitute a Null entry so parsing carries on
                // with the rest.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 2 < data.Count ? data[2] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 3 < data.Count ? data[3] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 4 < data.Count ? data[4] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 5 < data.Count ? data[5] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
                // The collection attributes fall back to an empty id collection under a Null tag
                // rather than to a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            arg = 6 < data.Count ? data[6] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            arg = 7 < data.Count ? data[7] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 8 < data.Count ? data[8] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 9 < data.Count ? data[9] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAudioVisualApplianceType " + id.ToIfcString() + " : " + "Cannot parse Entry<Ifc4.IfcAudioVisualApplianceTypeEnum> from " + arg);
                // The enumeration falls back to its NULL member under a Null tag.
                predefinedType_10 = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, IfcAudioVisualApplianceTypeEnum.NULL);
            }

            #endregion parse arguments
            return (success, new IfcAudioVisualApplianceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the record as one STEP data line, id first, with the attributes in the same
            // order the parser reads them; the attributes written with SelectToIfcString receive
            // the database so they can produce their written form.
            return this.IfcId.ToIfcString() + "= IFCAUDIOVISUALAPPLIANCETYPE(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ApplicableOccurrence.SelectToIfcString(Database) + "," +
                HasPropertySets.ToIfcString() + "," +
                RepresentationMaps.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                ElementType.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// Adds nothing to the base references, because PredefinedType is an enumeration rather
        /// than a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds())
                yield return item;
        }


        /// <summary>
        /// Copies the record into another database, translating its own id and every referenced id
        /// through map; GlobalId and PredefinedType carry over unchanged, and the public
        /// constructor registers the copy in other. Unlike SpawnDeepCopyTo, it neither copies
        /// referenced records nor looks for an equal one.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId IfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> OwnerHistory = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> Name = this.Name.IfcIdCopy(map);
            Entry<IfcId> Description = this.Description.IfcIdCopy(map);
            Entry<IfcId> ApplicableOccurrence = this.ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> HasPropertySets = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> RepresentationMaps = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> Tag = this.Tag.IfcIdCopy(map);
            Entry<IfcId> ElementType = this.ElementType.IfcIdCopy(map);
            new IfcAudioVisualApplianceType(other, IfcId, GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType);
        }

        /// <summary>
        /// Copies this record into target, after first copying everything it references, and
        /// records source-to-target ids in map. The map also acts as a visited set: a record
        /// already mapped is skipped, so a record referenced from several places is copied once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced records are spawned before this one, so their target ids exist for
                // the hash and for the new record's attributes.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the global id unless target already uses it, in which case a fresh guid is
                // drawn so ids stay unique in target.
                QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                UInt32 contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
                // The probe has a null database and a Null id and is never registered; it only
                // carries the hash and attributes that ExistingIfcId uses to find candidates.
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcAudioVisualApplianceType(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));

                if (existing != null)
                {
                    // Candidates are tried in ascending id order, and each must pass DeepEquals,
                    // which also compares add-ons, so a hash match alone never causes reuse; the
                    // lowest-id record that passes wins.
                    foreach (IfcId item in existing.OrderBy(x => x.Id))
                    {
                        IfcAudioVisualApplianceType co = (IfcAudioVisualApplianceType)target.GetObject(item);
                        if (DeepEquals(thisAddOns, co, targetAddOns, false))
                        {
                            // Reusing an equal record ends the copy here, so no clone is built and
                            // no add-ons are spawned.
                            map.Add(this.IfcId, item);
                            return;
                        }
                    }
                }

                // No equal record was found, so a clone is built with the next free id, the
                // remapped attributes and the hash already computed.
                IfcAudioVisualApplianceType clone = new IfcAudioVisualApplianceType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
                clone.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, and each add-on receives
                // the clone's id as its hook.
                map.Add(this.IfcId, clone.IfcId);

                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that do not resolve to an object in the source database are
                        // skipped.
                        foreach (IfcBase item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, clone.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for this type; AddOnTo likewise reports no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Full equality: the global id and owner history must match, in addition to everything
        /// SameContent compares.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcAudioVisualApplianceType other)
            {
                if (GlobalId != other.GlobalId) return false;
                if (OwnerHistory != other.OwnerHistory) return false;
                return SameContent(other);
            }
            return false;
        }

        /// <summary>
        /// Compares the same attributes that feed ComputeContentHash; HasPropertySets uses the
        /// EXPRESS-set comparison and RepresentationMaps the plain one, the same split the hash
        /// uses.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAudioVisualApplianceType other)
            {
                if (Name != other.Name) return false;
                if (Description != other.Description) return false;
                if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
                if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
                if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
                if (Tag != other.Tag) return false;
                if (ElementType != other.ElementType) return false;
                return PredefinedType == other.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// CRC-32 over the content attributes only, leaving out GlobalId and OwnerHistory, so
        /// records that differ only in those two attributes hash alike and can be found as
        /// duplicates.
        /// </summary>
        static private UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_10)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // The tag byte goes in first and the value byte only for a real value, so a Null or
            // unset entry hashes the same whatever placeholder member it holds.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Works like ComputeContentHash but follows references into Database, so the hash depends
        /// on the content of referenced records rather than their ids; it also folds in this
        /// record's add-on list from addOns.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hash.Add((byte)PredefinedType.Value);

            // With no add-on map, or no entry for this id, v is null, and it is passed on as is.
            List<IfcId> v = addOns != null && addOns.TryGetValue(IfcId, out v) ? v : null;
            hash.Add(Database.DeepHashExpressSet(v, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Structural equality that may span two databases: each reference is compared by the
        /// content it points to, PredefinedType by value, and finally the add-on lists of both
        /// records as sets. GlobalId and OwnerHistory are not compared.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAudioVisualApplianceType other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;

            // Each record's add-on list is looked up by its own id in its own map; a missing map
            // or missing entry gives null.
            List<IfcId> p1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out p1) ? p1 : null;
            List<IfcId> p2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out p2) ? p2 : null;
            return Database.DeepEqualsExpressSet(p1, thisAddOns, other.Database, p2, itemAddOns, true);
        }
    }
}
