/*
 * Defines one entity kind of an object database: a process type with an enumerated predefined type
 * and a work-method reference, on top of the attributes that IfcTypeProcess stores. Objects come
 * into being in four ways: parsed from a list of attribute strings, created fresh with Spawn,
 * copied by AddCopyTo, or deep-copied into another database by SpawnDeepCopyTo. The last merges
 * with an equal object that already exists there. A CRC content hash, built from every attribute
 * except GlobalId and OwnerHistory, is computed at construction and passed to the base class.
 * SameContent, DeepHash and DeepEquals test equality over that same set of attributes, and the
 * deep forms also take in the object's add-on list. The public constructor registers the object
 * with its database through AddToDatabase. The private one does not, so it can build unregistered
 * probe objects for duplicate lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;
using ColIfcId = System.Collections.Generic.IEnumerable<NotIfc.IfcId>;
using ColListIfcId = System.Collections.Generic.IEnumerable<System.Collections.Generic.List<NotIfc.IfcId>>;
using HashIfcId = System.Collections.Generic.HashSet<NotIfc.IfcId>;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed, so the is-IfcTaskType checks in the comparison methods only match objects of exactly
    /// this kind.
    /// </summary>
    public sealed class IfcTaskType : IfcTypeProcess
    {
        /// <summary>
        /// Enumerated attribute stored by value. It is never resolved through the database, so it
        /// is compared and hashed directly.
        /// </summary>
        public readonly Entry<IfcTaskTypeEnum> PredefinedType;
        /// <summary>
        /// Reference to another object. Of the two attributes added here, it is the only one
        /// ReferencedIfcIds yields or the copy methods remap.
        /// </summary>
        public readonly Entry<IfcId> WorkMethod;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTaskType;
        }

        /// <summary>
        /// Computes the content hash from the attribute entries, then registers the finished
        /// object. Every path through it, including parsing and AddCopyTo, therefore adds the
        /// object to the given database.
        /// </summary>
        public IfcTaskType(
            IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<IfcId> identification_7, Entry<IfcId> longDescription_8,
            Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11)
            : this(database, id,
            globalId_1, ownerHistory_2,
            name_3, description_4,
            applicableOccurrence_5, hasPropertySets_6,
            identification_7, longDescription_8,
            processType_9, predefinedType_10, workMethod_11,
            ComputeContentHash(name_3,
            description_4, applicableOccurrence_5,
            hasPropertySets_6, identification_7,
            longDescription_8, processType_9,
            predefinedType_10, workMethod_11))
        {
            // Runs only after the private constructor has assigned both fields, so the object is
            // registered with complete data.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register. SpawnDeepCopyTo relies on this to build
        /// a probe with a null database, and to build the real copy before calling AddToDatabase
        /// itself.
        /// </summary>
        private IfcTaskType(
            IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<IfcId> identification_7, Entry<IfcId> longDescription_8,
            Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11,
            uint contentHash)
            : base(database, id,
            globalId_1, ownerHistory_2,
            name_3, description_4,
            applicableOccurrence_5, hasPropertySets_6,
            identification_7, longDescription_8,
            processType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
            WorkMethod = workMethod_11;
        }

        /// <summary>
        /// Refuses a duplicate guid by throwing, then takes the next free id. For example, when
        /// MaxIfcId returns 41, the new object gets id 42.
        /// </summary>
        public static IfcTaskType Spawn(
            IfcDatabase db,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<IfcId> identification_7, Entry<IfcId> longDescription_8,
            Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcTaskType.Spawn : database already contains guid "
                    + globalId_1.IfcGuid);
            }
            // The id is computed before construction, so two spawns are not interleaved here, and
            // each one sees the previous object's id through MaxIfcId.
            return new IfcTaskType(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2,
                name_3, description_4,
                applicableOccurrence_5, hasPropertySets_6,
                identification_7, longDescription_8,
                processType_9, predefinedType_10, workMethod_11);
        }

        /// <summary>
        /// Reads attributes from data indices 1 to 10. Index 0 is not read, because the guid
        /// arrives already parsed as globalId_1. Each index past the end of the list is treated as
        /// "$". A value that fails to parse is logged as a warning and replaced by a Null entry.
        /// Parsing then goes on, so the object is always built and registered, and the flag only
        /// reports whether every attribute parsed. For example, a list of 9 items sends "$" for
        /// both the predefined type and the work method.
        /// </summary>
        public static (bool, IfcBase) TryTaskTypeFromIfcString(
          IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string item;
            bool success = true;
            item = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
                // A collection attribute gets an empty id collection in place of IfcId.Null, so
                // code that enumerates it never meets a missing list.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            item = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> identification_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> longDescription_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> processType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                processType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcTaskTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<Ifc4.IfcTaskTypeEnum> from " + item);
                // The enum fallback uses its own NULL member paired with DataEntry.Null.
                predefinedType_10 = new Entry<IfcTaskTypeEnum>(DataEntry.Null, IfcTaskTypeEnum.NULL);
            }
            item = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> workMethod_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcTaskType " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + item);
                workMethod_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Goes through the public constructor, so even a partly failed parse adds the object
            // to the database.
            return (success, new IfcTaskType(database, id, globalId_1,
                ownerHistory_2,
                name_3, description_4, applicableOccurrence_5, hasPropertySets_6,
                identification_7, longDescription_8, processType_9,
                predefinedType_10, workMethod_11
            ));
        }

        /// <summary>
        /// Writes one record with the eleven attributes in constructor order. Select-typed
        /// references are formatted with the database, while the guid, owner history, property-set
        /// list and enum are formatted on their own.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId)
              + "= IFCTASKTYPE(" + global::ImportIO.ToIfcString(GlobalId)
              + "," + ImportIO.ToIfcString(OwnerHistory)
              + "," + ImportIO.SelectToIfcString(Name, Database)
              + "," + ImportIO.SelectToIfcString(Description, Database)
              + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database)
              + "," + ImportIO.ToIfcString(HasPropertySets)
              + "," + ImportIO.SelectToIfcString(Identification, Database)
              + "," + ImportIO.SelectToIfcString(LongDescription, Database)
              + "," + ImportIO.SelectToIfcString(ProcessType, Database)
              + "," + ImportIO.ToIfcString(PredefinedType)
              + "," + ImportIO.SelectToIfcString(WorkMethod, Database)
              + ");";
        }

        /// <summary>
        /// Reports referenced ids. It adds only WorkMethod to the base class list, because
        /// PredefinedType holds a value, not a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            // The id is yielded only when the entry is marked as holding a value and that value is
            // not the null id. Unset or derived entries add nothing.
            if (WorkMethod.Data == DataEntry.Value)
            {
                IfcId value = WorkMethod.Value;
                if (!value.IsNull)
                {
                    yield return WorkMethod.Value;
                }
            }
        }

        /// <summary>
        /// Rebuilds the object in another database with every reference translated through map.
        /// GlobalId and PredefinedType hold no ids, so they are passed on unchanged. The public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map); // new id for copy
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<IfcId> identification_7 = Identification.IfcIdCopy(map);
            Entry<IfcId> longDescription_8 = LongDescription.IfcIdCopy(map);
            Entry<IfcId> processType_9 = ProcessType.IfcIdCopy(map);
            Entry<IfcId> workMethod_11 = WorkMethod.IfcIdCopy(map);
            new IfcTaskType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, PredefinedType, workMethod_11);
        }

        /// <summary>
        /// Copies this object into target with all its dependencies, or reuses an equal object
        /// already there, and records the result in map. The map check at the top makes a second
        /// call for the same object do nothing, which also stops shared or cyclic references from
        /// being copied twice.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Each referenced object is copied first, so the entries used below already hold
                // target ids when the hash is computed and the probe is built.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_7 = Identification.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> longDescription_8 = LongDescription.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> processType_9 = ProcessType.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> workMethod_11 = WorkMethod.IfcIdSpawn(
                    Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless target already uses it, in which case a new guid is
                // taken so that guids stay unique in target.
                QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue
                    ? target.SpawnGuid() : GlobalId;
                uint contenthash = ComputeContentHash(name_3,
                    description_4, applicableOccurrence_5,
                    hasPropertySets_6, identification_7,
                    longDescription_8, processType_9,
                    PredefinedType, workMethod_11);
                // The probe has a null database and no id. It is built only so target can look up
                // stored objects with matching content, and it is never registered.
                var doubles = target.ExistingIfcId(
                    new IfcTaskType(null, IfcId.Null,
                        globalId_1, ownerHistory_2,
                        name_3, description_4, applicableOccurrence_5,
                        hasPropertySets_6, identification_7,
                        longDescription_8, processType_9,
                        PredefinedType, workMethod_11, contenthash));
                if (doubles != null)
                {
                    // Candidates are tried in ascending id order, so when several qualify, the
                    // lowest id is the one reused. DeepEquals is called on this object, and it
                    // compares attributes through each side's own database.
                    foreach (IfcId id in doubles.OrderBy(x => x.Id))
                    {
                        IfcTaskType candidate = (IfcTaskType)target.GetObject(id);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            // Reuse path: this id is mapped to the existing object, no new object
                            // is created and no add-ons are copied.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No equal object exists, so the copy takes the next id after target's current
                // maximum.
                IfcTaskType ifc4IfcTaskType = new IfcTaskType(target, new IfcId(target.MaxIfcId() + 1),
                    globalId_1, ownerHistory_2,
                    name_3, description_4, applicableOccurrence_5,
                    hasPropertySets_6, identification_7,
                    longDescription_8, processType_9,
                    PredefinedType, workMethod_11, contenthash);
                ifc4IfcTaskType.AddToDatabase();
                // The mapping is recorded before the add-ons are copied, so their lookups of this
                // object in map hit the top check and don't copy it again.
                map.Add(IfcId, ifc4IfcTaskType.IfcId);
                // Add-ons of this object are copied and hooked to the new id. Ids that GetObject
                // does not resolve are skipped, and a null list is treated as empty.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                {
                    if (addOns != null)
                    {
                        foreach (IfcBase x in addOns.Select(id => Database.GetObject(id))
                          .Where(x => x != null))
                        {
                            x.SpawnAddOnTo(map, thisAddOns, target,
                                targetAddOns, ifc4IfcTaskType.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty body: this kind does nothing when asked to attach itself as an add-on. This
        /// matches AddOnTo returning no ids.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }
        /// <summary>
        /// Full equality: same guid and owner history, plus all the attributes SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcTaskType o
                  && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory
                )
                {
                    return SameContent(o);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the hashed attributes by entry equality, so references match only when the ids
        /// are identical. The property-set list is compared through ContentEqualsExpressSet rather
        /// than ==, matching AddExpressSet in the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcTaskType o
                    && Name == o.Name && Description == o.Description
                    && ApplicableOccurrence == o.ApplicableOccurrence
                    && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, o.HasPropertySets)
                    && Identification == o.Identification
                    && LongDescription == o.LongDescription
                    && ProcessType == o.ProcessType
                    && PredefinedType == o.PredefinedType
                    && WorkMethod == o.WorkMethod
                )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Feeds the same nine attributes that SameContent compares, in constructor order. Equal
        /// content therefore always gives an equal hash, while different content may still collide.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7,
            Entry<IfcId> longDescription_8, Entry<IfcId> processType_9,
            Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            ImportIO.Add(crc, identification_7);
            ImportIO.Add(crc, longDescription_8);
            ImportIO.Add(crc, processType_9);
            // The entry state is always hashed, and the enum byte only when a value is present. A
            // Null entry adds one byte and a set value adds two, so Null and a set value hash
            // apart.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_10.Value);
            }
            ImportIO.Add(crc, workMethod_11);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this object is never treated as an add-on attached to another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the content attributes with references followed through Database rather than
        /// taken as raw ids. Equal structures held under different ids in different databases can
        /// therefore hash alike. The add-on list of this object is included last.
        /// </summary>
        public override uint DeepHash(
          Dictionary<IfcId, List<IfcId>> addOns,
          bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ProcessType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            ImportDeepComparison.AddDeepHash(crc, Database, WorkMethod, addOns);
            // The type-pattern check also covers a null addOns, which leaves typeDecl null just as
            // a missing entry does.
            List<IfcId> typeDecl =
              addOns is Dictionary<IfcId, List<IfcId>> dct
                && dct.TryGetValue(this.IfcId, out List<IfcId> atd)
                ? atd : null;
            // The add-on list is hashed as an unordered set, and the final argument is true,
            // unlike the false given to DeepEquals in SpawnDeepCopyTo.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, typeDecl, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Structural equality in the same order as DeepHash, returning false at the first
        /// mismatch. References are resolved in each side's own database, so the two objects may
        /// live in different databases.
        /// </summary>
        public override bool DeepEquals(
          Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
          Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcTaskType o))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns,
              o.Database, o.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns,
              o.Database, o.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns,
              o.Database, o.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns,
              o.Database, o.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns,
              o.Database, o.Identification, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns,
              o.Database, o.LongDescription, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ProcessType, thisAddOns,
              o.Database, o.ProcessType, itemAddOns))
            {
                return false;
            }
            // The enum entry holds no reference, so plain entry equality is enough here.
            if (PredefinedType != o.PredefinedType)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, WorkMethod, thisAddOns,
              o.Database, o.WorkMethod, itemAddOns))
            {
                return false;
            }
            // A null dictionary or a missing entry both give a null list. Two objects without
            // add-ons are then compared as two null lists.
            List<IfcId> thisTypeDecl = thisAddOns is Dictionary<IfcId, List<IfcId>> thisDct
                && thisDct.TryGetValue(this.IfcId, out List<IfcId> thisAtd)
                ? thisAtd : null;
            List<IfcId> itemTypeDecl = itemAddOns is Dictionary<IfcId, List<IfcId>> itemDct
                && itemDct.TryGetValue(o.IfcId, out List<IfcId> itemAtd)
                ? itemAtd : null;
            // Add-on lists are compared as sets after all attributes match, so this potentially
            // deeper comparison runs only for otherwise equal objects.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisTypeDecl, thisAddOns,
                o.Database, itemTypeDecl, itemAddOns, true);
        }
    }
}
