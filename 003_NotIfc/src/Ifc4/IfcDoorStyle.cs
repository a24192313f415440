/*
 * Represents one IFC4 door style record held in an IfcDatabase: it is parsed from a STEP argument
 * list, written back as a STEP line, copied into other databases and compared by content.
 * Arguments 1–8 go to IfcTypeProduct, and this class adds four value fields: two enums and two
 * booleans. A content hash over every argument except GlobalId and OwnerHistory is computed at
 * construction and passed to the base. When an object is deep-copied, it first looks for a
 * matching object in the target (same hash, then DeepHash/DeepEquals, including attached add-ons)
 * and reuses it. It creates a new object only when no match is found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
    public sealed class IfcDoorStyle : IfcTypeProduct {
        #region Constructors

        /// <summary>
        /// Computes the content hash from arguments 3–12, leaving out the guid and owner history,
        /// then chains to the private constructor. That way the hash always matches the stored
        /// fields.
        /// </summary>
        public IfcDoorStyle(IfcDatabase database, IfcId id,
                            QGuid globalId_1 /* Argument #1 IfcGloballyUniqueId */,
                            Entry<IfcId> ownerHistory_2 /* Argument #2 IfcOwnerHistory */,
                            Entry<IfcId> name_3 /* Argument #3 IfcLabel */,
                            Entry<IfcId> description_4 /* Argument #4 IfcText */,
                            Entry<IfcId> applicableOccurrence_5 /* Argument #5 IfcLabel */,
                            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 /* Argument #6 SET [0:?] OF IfcPropertySetDefinition */,
                            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 /* Argument #7 LIST [1:?] OF IfcRepresentationMap */,
                            Entry<IfcId> tag_8 /* Argument #8 IfcLabel */,
                            Entry<IfcDoorStyleOperationEnum> operationType_9 /* Argument #9 IfcDoorStyleOperationEnum */,
                            Entry<IfcDoorStyleConstructionEnum> constructionType_10 /* Argument #10 IfcDoorStyleConstructionEnum */,
                            Entry<bool> parameterTakesPrecedence_11 /* Argument #11 IfcBoolean */,
                            Entry<bool> sizeable_12 /* Argument #12 IfcBoolean */)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, operationType_9, constructionType_10, parameterTakesPrecedence_11, sizeable_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, operationType_9, constructionType_10, parameterTakesPrecedence_11, sizeable_12))
        {
            // Runs only after the chained constructor has set all four fields, so the database
            // registers a complete object. The private constructor never registers, so any object
            // built through it must be added separately.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a hash the caller has already computed and does not add the object to the
        /// database. SpawnDeepCopyTo uses it in two ways: to build a throwaway probe with a null
        /// database, and to build the real copy, which it then registers itself.
        /// </summary>
        private IfcDoorStyle(IfcDatabase database, IfcId id,
                             QGuid globalId_1 /* Argument #1 IfcGloballyUniqueId */,
                             Entry<IfcId> ownerHistory_2 /* Argument #2 IfcOwnerHistory */,
                             Entry<IfcId> name_3 /* Argument #3 IfcLabel */,
                             Entry<IfcId> description_4 /* Argument #4 IfcText */,
                             Entry<IfcId> applicableOccurrence_5 /* Argument #5 IfcLabel */,
                             Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 /* Argument #6 SET [0:?] OF IfcPropertySetDefinition */,
                             Entry<ReadOnlyCollection<IfcId>> representationMaps_7 /* Argument #7 LIST [1:?] OF IfcRepresentationMap */,
                             Entry<IfcId> tag_8 /* Argument #8 IfcLabel */,
                             Entry<IfcDoorStyleOperationEnum> operationType_9 /* Argument #9 IfcDoorStyleOperationEnum */,
                             Entry<IfcDoorStyleConstructionEnum> constructionType_10 /* Argument #10 IfcDoorStyleConstructionEnum */,
                             Entry<bool> parameterTakesPrecedence_11 /* Argument #11 IfcBoolean */,
                             Entry<bool> sizeable_12 /* Argument #12 IfcBoolean */,
                             uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash)
        {
            OperationType = operationType_9;
            ConstructionType = constructionType_10;
            ParameterTakesPrecedence = parameterTakesPrecedence_11;
            Sizeable = sizeable_12;
        }

        public static IfcDoorStyle Spawn(IfcDatabase db,
                                         QGuid globalId_1 /* Argument #1 IfcGloballyUniqueId */,
                                         Entry<IfcId> ownerHistory_2 /* Argument #2 IfcOwnerHistory */,
                                         Entry<IfcId> name_3 /* Argument #3 IfcLabel */,
                                         Entry<IfcId> description_4 /* Argument #4 IfcText */,
                                         Entry<IfcId> applicableOccurrence_5 /* Argument #5 IfcLabel */,
                                         Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 /* Argument #6 SET [0:?] OF IfcPropertySetDefinition */,
                                         Entry<ReadOnlyCollection<IfcId>> representationMaps_7 /* Argument #7 LIST [1:?] OF IfcRepresentationMap */,
                                         Entry<IfcId> tag_8 /* Argument #8 IfcLabel */,
                                         Entry<IfcDoorStyleOperationEnum> operationType_9 /* Argument #9 IfcDoorStyleOperationEnum */,
                                         Entry<IfcDoorStyleConstructionEnum> constructionType_10 /* Argument #10 IfcDoorStyleConstructionEnum */,
                                         Entry<bool> parameterTakesPrecedence_11 /* Argument #11 IfcBoolean */,
                                         Entry<bool> sizeable_12 /* Argument #12 IfcBoolean */)
        {
            // A non-null id for the guid means another object in this database already uses it.
            // Spawn refuses to create a duplicate instead of assigning a fresh guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcDoorStyle.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum. If the highest id is 41, the door style
            // gets 42. The public constructor then registers it.
            return new IfcDoorStyle(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, operationType_9, constructionType_10, parameterTakesPrecedence_11, sizeable_12);
        }

        /// <summary>
        /// Parses STEP arguments 2–12 from data. Any field that fails to parse is logged as a
        /// warning, sets ok to false and is replaced with a Null entry, so an object is still
        /// built.
        /// </summary>
        public static (bool Ok, IfcBase Item) TryDoorStyleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string str;
            // data[0] holds the guid, which the caller has already parsed into globalId_1, so
            // argument n is read from data[n-1]. A field beyond the end of the list is read as
            // "$", the STEP unset marker. For example, with 4 items, arguments 5–12 are all parsed
            // from "$".
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2 /* Argument #2 IfcOwnerHistory */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                // This is the fallback value after a failed parse: a Null entry with a null id.
                // Parsing then continues, so one bad field does not hide warnings for later ones.
                ownerHistory_2 = /* default */ new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3 /* Argument #3 IfcLabel */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = /* default */ new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4 /* Argument #4 IfcText */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = /* default */ new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5 /* Argument #5 IfcLabel */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                applicableOccurrence_5 = /* default */ new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 /* Argument #6 SET [0:?] OF IfcPropertySetDefinition */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // For collection arguments, the fallback keeps an empty collection inside the Null
                // entry instead of no collection.
                hasPropertySets_6 = /* default */ new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 /* Argument #7 LIST [1:?] OF IfcRepresentationMap */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                representationMaps_7 = /* default */ new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8 /* Argument #8 IfcLabel */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = /* default */ new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcDoorStyleOperationEnum> operationType_9 /* Argument #9 IfcDoorStyleOperationEnum */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDoorStyleOperationEnum> from " + str);
                // Enum fields fall back to the enum's NULL member with a Null data flag. The
                // content hash then adds only the flag byte for this field.
                operationType_9 = /* default */ new Entry<IfcDoorStyleOperationEnum>(DataEntry.Null, IfcDoorStyleOperationEnum.NULL);
            }
            str = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcDoorStyleConstructionEnum> constructionType_10 /* Argument #10 IfcDoorStyleConstructionEnum */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDoorStyleConstructionEnum> from " + str);
                constructionType_10 = /* default */ new Entry<IfcDoorStyleConstructionEnum>(DataEntry.Null, IfcDoorStyleConstructionEnum.NULL);
            }
            str = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<bool> parameterTakesPrecedence_11 /* Argument #11 IfcBoolean */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str);
                parameterTakesPrecedence_11 = /* default */ new Entry<bool>(DataEntry.Null, false);
            }
            str = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<bool> sizeable_12 /* Argument #12 IfcBoolean */)) {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcDoorStyle " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str);
                sizeable_12 = /* default */ new Entry<bool>(DataEntry.Null, false);
            }
            // The public constructor is used here, so the object is added to the database even
            // when ok is false. Callers have to check ok to tell whether any fields were replaced
            // by defaults.
            return (ok, new IfcDoorStyle(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, operationType_9, constructionType_10, parameterTakesPrecedence_11, sizeable_12));
        }

        #endregion Constructors

        #region Non-inverse Arguments

        /// <summary>
        /// The enumeration that identifies whether this door style represents a single, double, etc. leafed door.
        /// </summary>
        public readonly Entry<IfcDoorStyleOperationEnum> OperationType /* IfcDoorStyleOperationEnum */;

        /// <summary>
        /// The enumeration that identifies the kind of construction of the door style.
        /// </summary>
        public readonly Entry<IfcDoorStyleConstructionEnum> ConstructionType /* IfcDoorStyleConstructionEnum */;

        /// <summary>
        /// Indicates whether parametric properties derived from the type take precedence over those set at the occurrence.
        /// </summary>
        public readonly Entry<bool> ParameterTakesPrecedence /* IfcBoolean */;

        /// <summary>
        /// Identifies whether or not the door style is sizeable.
        /// </summary>
        public readonly Entry<bool> Sizeable /* IfcBoolean */;

        #endregion Non-inverse Arguments

        #region Base Functions

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDoorStyle;
        }

        public sealed override string ToString()
        {
            // Writes the arguments in the same order as the constructor. Name, Description,
            // ApplicableOccurrence and Tag are stored as ids and written through SelectToIfcString
            // with the database. The other arguments are written from their own entries.
            return this.IfcId.ToIfcString() + "= IFCDOORSTYLE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + OperationType.ToIfcString() + "," + ConstructionType.ToIfcString() + "," + ParameterTakesPrecedence.ToIfcString() + "," + Sizeable.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no ids beyond those from the base, because the four fields added here are enums
            // and booleans, not references.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-valued field is translated through map into the ids of the other database.
            // Those referenced objects must already be in map before this call.
            IfcId id1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            // The enum and boolean fields are passed on unchanged. The new object is not kept here
            // because the public constructor recomputes the hash and registers the object in
            // other.
            new IfcDoorStyle(other, id1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, OperationType, ConstructionType, ParameterTakesPrecedence, Sizeable);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Returns at once if this object has already been copied. That avoids a duplicate copy
            // when several objects refer to it.
            if (!map.ContainsKey(this.IfcId)) {
                // Referenced objects are spawned first, so each returned entry already holds
                // target ids. The hash and the look-up below then work in the target's id space.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless the target already uses it. In that case a new guid
                // is generated, so two objects in the target never share a guid.
                QGuid globalId1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, OperationType, ConstructionType, ParameterTakesPrecedence, Sizeable);
                // The probe has no database and a null id, and is never registered. It is only
                // used to ask the target for existing objects whose content matches.
                IEnumerable<IfcId> alike = target.ExistingIfcId(new IfcDoorStyle(null, IfcId.Null, globalId1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, OperationType, ConstructionType, ParameterTakesPrecedence, Sizeable, contentHash));
                if (alike != null)
                    foreach (IfcId itemId in alike.OrderBy((x) => x.Id)) {
                        IfcDoorStyle itemDoorStyle = (IfcDoorStyle) target.GetObject(itemId);
                        // Passes false for callAsAddOn because this object is being copied in its
                        // own right, not as an add-on of another object.
                        if (DeepEquals(thisAddOns, itemDoorStyle, targetAddOns, false))
                        {
                            // Maps to the existing object and returns before anything is created
                            // or any add-ons are copied.
                            map.Add(this.IfcId, itemId);
                            return;
                        }
                    }
                // No match was found, so a real copy gets the next free id in the target. It
                // reuses the hash already computed for the probe.
                IfcDoorStyle ifcDoorStyle = new IfcDoorStyle(target, new IfcId(target.MaxIfcId() + 1), globalId1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, OperationType, ConstructionType, ParameterTakesPrecedence, Sizeable, contentHash);
                ifcDoorStyle.AddToDatabase();
                // Recorded before the add-ons are spawned, so add-ons that look up this object in
                // map find the new id.
                map.Add(this.IfcId, ifcDoorStyle.IfcId);
                // Add-ons attached to this object in the source are copied and hooked onto the new
                // target id. Ids that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnList))
                    if (addOnList != null)
                        foreach (IfcBase addOnItem in addOnList.Select((id) => Database.GetObject(id)).Where((x) => x != null))
                        addOnItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcDoorStyle.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Objects count as the same data only if GlobalId and OwnerHistory also match. SameContent
        /// deliberately leaves out those two fields, as the content hash does.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcDoorStyle ifcDoorStyle)
                    if (this.GlobalId == ifcDoorStyle.GlobalId)
                        if(this.OwnerHistory == ifcDoorStyle.OwnerHistory)
                            return SameContent(ifcDoorStyle);
            return false;
        }

        /// <summary>
        /// Compares the same fields, in the same order, that ComputeContentHash hashes.
        /// HasPropertySets, declared as a SET, uses the ExpressSet helper, and RepresentationMaps,
        /// a LIST, uses ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcDoorStyle ifcDoorStyle)
                    if (this.Name == ifcDoorStyle.Name)
                        if (this.Description == ifcDoorStyle.Description)
                            if (this.ApplicableOccurrence == ifcDoorStyle.ApplicableOccurrence)
                                if (ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, ifcDoorStyle.HasPropertySets))
                                    if (this.RepresentationMaps.ContentEquals(ifcDoorStyle.RepresentationMaps))
                                        if (this.Tag == ifcDoorStyle.Tag)
                                            if (this.OperationType == ifcDoorStyle.OperationType)
                                                if (this.ConstructionType == ifcDoorStyle.ConstructionType)
                                                    if (this.ParameterTakesPrecedence == ifcDoorStyle.ParameterTakesPrecedence)
                                                        if (this.Sizeable == ifcDoorStyle.Sizeable)
                                                            return true;
            return false;
        }

        #endregion Base Functions

        #region Content Hash

        /// <summary>
        /// Covers arguments 3–12 only. Two door styles that differ only in guid or owner history
        /// get the same hash, so the look-up in SpawnDeepCopyTo can find them as candidates.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcDoorStyleOperationEnum> operationType_9, Entry<IfcDoorStyleConstructionEnum> constructionType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            // The data flag is always added, and the enum value only when the flag is Value. So a
            // Null entry adds one byte and a set entry adds two, which keeps the two cases apart.
            crc.Add((byte) operationType_9.Data);
            if (operationType_9.Data == DataEntry.Value)
                crc.Add((byte)operationType_9.Value);
            crc.Add((byte) constructionType_10.Data);
            if (constructionType_10.Data == DataEntry.Value)
                crc.Add((byte)constructionType_10.Value);
            ImportIO.Add(crc, parameterTakesPrecedence_11);
            ImportIO.Add(crc, sizeable_12);
            return crc.Inverse;
        }

        #endregion Content Hash

        #region Deep Functions

        /// <summary>
        /// A door style is not itself attached to any other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows referenced objects through the database and adds a
        /// hash of the add-ons attached to this object. As a result, two door styles whose
        /// referenced objects or add-ons differ hash differently.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte) OperationType.Data);
            if (OperationType.Data == DataEntry.Value)
                crc.Add((byte)OperationType.Value);
            crc.Add((byte) ConstructionType.Data);
            if (ConstructionType.Data == DataEntry.Value)
                crc.Add((byte)ConstructionType.Value);
            ImportIO.Add(crc, ParameterTakesPrecedence);
            ImportIO.Add(crc, Sizeable);
            List<IfcId> relVoidsElement;
            // If addOns is null or has no entry for this id, the list is null. It is passed on as
            // such to the shared set hash.
            relVoidsElement = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> searchVoidsElement) ? searchVoidsElement : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, relVoidsElement, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the referenced fields deeply and the enum and boolean fields by entry equality.
        /// It returns false at the first difference, and compares the attached add-ons last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (item is IfcDoorStyle ifcDoorStyle)
            {
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcDoorStyle.Database, ifcDoorStyle.Name, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcDoorStyle.Database, ifcDoorStyle.Description, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, ifcDoorStyle.Database, ifcDoorStyle.ApplicableOccurrence, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, ifcDoorStyle.Database, ifcDoorStyle.HasPropertySets, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, ifcDoorStyle.Database, ifcDoorStyle.RepresentationMaps, itemAddOns))
                    return false;
                if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcDoorStyle.Database, ifcDoorStyle.Tag, itemAddOns))
                    return false;
                // Entry equality covers both the data flag and the value, so a Null entry never
                // equals a set one.
                if (OperationType != ifcDoorStyle.OperationType)
                    return false;
                if (ConstructionType != ifcDoorStyle.ConstructionType)
                    return false;
                if (ParameterTakesPrecedence != ifcDoorStyle.ParameterTakesPrecedence)
                    return false;
                if (Sizeable != ifcDoorStyle.Sizeable)
                    return false;
                List<IfcId> thisReferencedByVoidsElement;
                List<IfcId> itemReferencedByVoidsElement;
                // Each side looks up its own add-ons in its own dictionary and under its own id,
                // because the two objects may be in different databases.
                thisReferencedByVoidsElement = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> searchObject) ? searchObject : null;
                itemReferencedByVoidsElement = itemAddOns != null && itemAddOns.TryGetValue(ifcDoorStyle.IfcId, out List<IfcId> searchItem) ? searchItem : null;
                // The add-on lists are compared as sets, with true passed for the add-on flag. A
                // null list stands for no add-ons on that side.
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisReferencedByVoidsElement, thisAddOns, ifcDoorStyle.Database, itemReferencedByVoidsElement, itemAddOns, true);
            }
            return false;
        }

        #endregion Deep Functions
    }
}
