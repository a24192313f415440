/*
 * Holds one IFC4 window style record inside an IfcDatabase. It reads the record from parsed STEP
 * attribute strings, writes it back as a STEP line, copies it into another database, and compares
 * it with other records. The public constructor computes a content hash over every attribute
 * except GlobalId and OwnerHistory, and then registers the object with its database. The private
 * constructor takes a ready hash and does not register, so SpawnDeepCopyTo can build an
 * unregistered probe for duplicate lookup. There are three levels of equality: SameData adds
 * GlobalId and OwnerHistory to SameContent, which compares stored ids directly, while DeepHash and
 * DeepEquals follow the referenced records and add-ons across databases.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcWindowStyle : IfcTypeProduct
    {
        /// <summary>
        /// Each Entry carries a DataEntry state plus a value. The hash code reads the value of the
        /// two enum entries only when the state is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcWindowStyleConstructionEnum> ConstructionType;
        public readonly Entry<IfcWindowStyleOperationEnum> OperationType;
        public readonly Entry<bool> ParameterTakesPrecedence;
        public readonly Entry<bool> Sizeable;

        public override IfcClassId ClassId() => IfcClassId.IfcWindowStyle;

        /// <summary>
        /// Chains to the private constructor with a hash of attributes 3 to 12, then registers the
        /// new object. Any change to the attribute list must be made in ComputeContentHash,
        /// SameContent, DeepHash and DeepEquals as well.
        /// </summary>
        public IfcWindowStyle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12))
        {
            // Runs after the chained constructor has assigned all four fields, so the database
            // only ever receives a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. Callers either use it as a lookup probe or call
        /// AddToDatabase themselves, as SpawnDeepCopyTo does.
        /// </summary>
        private IfcWindowStyle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash)
        {
            ConstructionType = constructionType_9;
            OperationType = operationType_10;
            ParameterTakesPrecedence = parameterTakesPrecedence_11;
            Sizeable = sizeable_12;
        }

        /// <summary>
        /// Creates and registers a new window style whose id is one above the database's current
        /// maximum; for example, a maximum of 41 gives the new object 42.
        /// </summary>
        public static IfcWindowStyle Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12)
        {
            // A GUID that is already present is rejected with an exception, so no object is built
            // and the id counter is left untouched.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception($"IfcWindowStyle.Spawn : database already contains guid {globalId_1.IfcGuid}");
            return new IfcWindowStyle(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12);
        }

        /// <summary>
        /// Parses attribute positions 1 to 11 of data in STEP order. Position 0 is not read because
        /// the GlobalId arrives already parsed. An object is always returned, and it is registered
        /// through the public constructor. The flag is false if any attribute failed to parse.
        /// </summary>
        public static (bool, IfcBase) TryWindowStyleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool r = true;
            string s;
            // A position beyond the end of data is read as "$", the STEP unset marker. For
            // example, with only 9 strings, positions 9, 10 and 11 all take this path.
            s = 1 < data.Count ? data[1] : "$";
            // When parsing fails, the error is logged, the flag is cleared, and a null entry with
            // a neutral default is substituted, so the later attributes are still parsed.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            // The collection attributes fall back to the shared empty id collection instead of
            // null, which keeps the later hashing and comparison code free of null values.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}"); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}"); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 8 < data.Count ? data[8] : "$";
            // A failed enum falls back to the enum's NULL member with a null state.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcWindowStyleConstructionEnum> constructionType_9)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcWindowStyleConstructionEnum> from {s}"); constructionType_9 = new Entry<IfcWindowStyleConstructionEnum>(DataEntry.Null, IfcWindowStyleConstructionEnum.NULL); }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcWindowStyleOperationEnum> operationType_10)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcWindowStyleOperationEnum> from {s}"); operationType_10 = new Entry<IfcWindowStyleOperationEnum>(DataEntry.Null, IfcWindowStyleOperationEnum.NULL); }
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> parameterTakesPrecedence_11)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {s}"); parameterTakesPrecedence_11 = new Entry<bool>(DataEntry.Null, false); }
            s = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> sizeable_12)) { r = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcWindowStyle)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {s}"); sizeable_12 = new Entry<bool>(DataEntry.Null, false); }
            // The object is built and registered even when r is false, so a caller that rejects
            // failed records must handle the already registered object.
            return (r, new IfcWindowStyle(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, constructionType_9, operationType_10, parameterTakesPrecedence_11, sizeable_12));
        }

        /// <summary>
        /// Writes the attributes in the same order that TryWindowStyleFromIfcString reads them.
        /// Name, Description, ApplicableOccurrence and Tag hold ids, so they are rendered through
        /// SelectToIfcString with the database that owns those records.
        /// </summary>
        public override string ToString() =>
            $"{ImportIO.ToIfcString(IfcId)}= IFCWINDOWSTYLE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(ConstructionType)},{ImportIO.ToIfcString(OperationType)},{ImportIO.ToIfcString(ParameterTakesPrecedence)},{ImportIO.ToIfcString(Sizeable)});";

        /// <summary>
        /// The four attributes added at this level are enums and bools, so there are no references
        /// beyond those the base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies this record into other with every id attribute remapped through map. GlobalId,
        /// the enums and the bools are passed as they are. The public constructor registers the
        /// copy in other, so nothing else is done with the new object.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            var newVar = new IfcWindowStyle(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ConstructionType, OperationType, ParameterTakesPrecedence, Sizeable);
        }

        /// <summary>
        /// Copies this record and everything it references into target. Before creating anything,
        /// it reuses a deeply equal record that already exists in target. map records source ids
        /// against target ids and also stops repeated work when the graph is shared.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A record that is already mapped has been copied or matched before, so the call does
            // nothing.
            if (!map.ContainsKey(IfcId))
            {
                // The referenced records are spawned first, so that the remapped ids used below
                // already exist in target and are present in map.
                Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                // Keeps the GUID unless target already uses it, in which case target issues a
                // fresh one.
                QGuid globalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                var newContentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ConstructionType, OperationType, ParameterTakesPrecedence, Sizeable);
                // The probe is built with the private constructor, a null database and IfcId.Null,
                // so it is never registered. It only lets target look up ids of records that may
                // hold the same content, or null if there are none.
                var existingIfcId = target.ExistingIfcId(new IfcWindowStyle(null!, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ConstructionType, OperationType, ParameterTakesPrecedence, Sizeable, newContentHash));
                if (existingIfcId != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the one
                    // with the lowest id is reused.
                    foreach (var y in from x in existingIfcId orderby x.Id select x)
                    {
                        var z = (IfcWindowStyle)target.GetObject(y);
                        // A deep match maps this id onto the existing record and returns, so no
                        // duplicate is created and no add-ons are spawned for it.
                        if (DeepEquals(thisAddOns, z, targetAddOns, false))
                        {
                            map.Add(IfcId, y);
                            return;
                        }
                    }
                }
                // Reuses the hash computed for the probe, since the attributes are identical.
                var spawn = new IfcWindowStyle(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ConstructionType, OperationType, ParameterTakesPrecedence, Sizeable, newContentHash);
                // An explicit registration is needed because the private constructor does not
                // register.
                spawn.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so they can resolve the
                // new id through map.
                map.Add(IfcId, spawn.IfcId);
                // Add-ons attached to this record in the source database are spawned into target
                // and hooked to the new id. Ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var x2) && x2 != null)
                    foreach (var y in from id in x2 select Database.GetObject(id) into x where x != null select x)
                        y.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
            }
        }

        /// <summary>
        /// Does nothing, which matches AddOnTo returning no hooks: a window style is never attached
        /// to another record as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Identity check: GlobalId and OwnerHistory must match before content is compared. Null or
        /// any other type gives false.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (item is IfcWindowStyle x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
                return SameContent(x);
            return false;
        }

        /// <summary>
        /// Compares the same attributes that ComputeContentHash covers. References count as equal
        /// only when they hold the same id, so the check is shallow and only meaningful within one
        /// database. HasPropertySets uses the ExpressSet helper, while RepresentationMaps uses the
        /// plain one.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
        {
            if (item is IfcWindowStyle x && Name == x.Name && Description == x.Description && ApplicableOccurrence == x.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, x.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, x.RepresentationMaps) && Tag == x.Tag && ConstructionType == x.ConstructionType && OperationType == x.OperationType && ParameterTakesPrecedence == x.ParameterTakesPrecedence && Sizeable == x.Sizeable)
                return true;
            return false;
        }

        /// <summary>
        /// Builds the hash stored with the object, from everything except GlobalId and
        /// OwnerHistory. Objects that SameContent calls equal therefore get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcWindowStyleConstructionEnum> constructionType_9, Entry<IfcWindowStyleOperationEnum> operationType_10, Entry<bool> parameterTakesPrecedence_11, Entry<bool> sizeable_12)
        {
            Crc32 crc = new();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            // The state byte is hashed first and the enum byte only for DataEntry.Value, so a null
            // or unset entry hashes the same whatever value it carries.
            crc.Add((byte)constructionType_9.Data);
            if (constructionType_9.Data == DataEntry.Value)
                crc.Add((byte)constructionType_9.Value!);
            crc.Add((byte)operationType_10.Data);
            if (operationType_10.Data == DataEntry.Value)
                crc.Add((byte)operationType_10.Value!);
            crc.Add(parameterTakesPrecedence_11);
            crc.Add(sizeable_12);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no hook ids, so this record never hangs off another record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        #region Deep Comparison Functionality
        /// <summary>
        /// Hashes the referenced records' own deep hashes in place of their ids. Equal structures
        /// in different databases therefore hash alike. The attribute order matches DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Crc32 crc = new();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)ConstructionType.Data);
            if (ConstructionType.Data == DataEntry.Value)
                crc.Add((byte)ConstructionType.Value!);
            crc.Add((byte)OperationType.Data);
            if (OperationType.Data == DataEntry.Value)
                crc.Add((byte)OperationType.Value!);
            crc.Add(ParameterTakesPrecedence);
            crc.Add(Sizeable);
            // With no add-on table or no entry for this id, sub stays null and the set hash is
            // taken over nothing.
            List<IfcId>? sub = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? x))
                sub = x;
            // The attached add-ons are hashed as one set with callAsAddOn true, so their order in
            // the list does not matter.
            crc.Add(Database.DeepHashExpressSet(sub, addOns, callAsAddOn:true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares field by field and stops at the first difference. References are resolved in
        /// each object's own database, so the two objects may live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcWindowStyle y) 
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, y.Database, y.Name, itemAddOns)) 
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, y.Database, y.Description, itemAddOns)) 
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, y.Database, y.ApplicableOccurrence, itemAddOns)) 
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, y.Database, y.HasPropertySets, itemAddOns)) 
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, y.Database, y.RepresentationMaps, itemAddOns)) 
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, y.Database, y.Tag, itemAddOns)) 
                return false;
            // The enums and bools are compared by their Entry values, which include the DataEntry
            // state.
            if (ConstructionType != y.ConstructionType) 
                return false;
            if (OperationType != y.OperationType) 
                return false;
            if (ParameterTakesPrecedence != y.ParameterTakesPrecedence) 
                return false;
            if (Sizeable != y.Sizeable) 
                return false;
            // Each side looks up its own add-ons by its own id. A missing table or entry leaves
            // that side null.
            List<IfcId>? subA = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? a))
                subA = a;
            List<IfcId>? subB = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(y.IfcId, out List<IfcId>? x))
                subB = x;
            // The add-ons are compared as sets in the same way that DeepHash hashes them, so
            // objects that are deeply equal also get equal deep hashes.
            return Database.DeepEqualsExpressSet(subA, thisAddOns, y.Database, subB, itemAddOns, callAsAddOn:true);
        }
        #endregion Deep Comparison Functionality
    }
}
