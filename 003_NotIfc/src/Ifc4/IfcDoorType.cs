/*
 * Holds one IFC4 door type record in an IfcDatabase, adding four door-specific entries to the
 * building element type attributes handled by the base class. The public constructor computes a
 * CRC32 content hash over every attribute except the guid and owner history, then registers the
 * object. The private constructor only assigns fields, which lets SpawnDeepCopyTo build an
 * unregistered probe. TryDoorTypeFromIfcString reads attribute tokens by position and ToString
 * writes them back in the same order. AddCopyTo remaps ids through a caller's map, while
 * SpawnDeepCopyTo first copies referenced objects into another database and reuses a target door
 * type that DeepEquals accepts.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcDoorType : IfcBuildingElementType
    {
        /// <summary>
        /// Like the other Entry fields, this pairs a DataEntry state with a value. The hashes mix
        /// the state byte and add the enum byte only when the state is Value, so two null entries
        /// hash alike whatever value they carry.
        /// </summary>
        public readonly Entry<IfcDoorTypeEnum> PredefinedType;
        public readonly Entry<IfcDoorTypeOperationEnum> OperationType;
        public readonly Entry<bool> ParameterTakesPrecedence;
        /// <summary>
        /// Unlike the other three door-specific fields, this one is an id reference. It is written
        /// with SelectToIfcString, reported by ReferencedIfcIds and remapped or spawned during
        /// copies, while the enums and the bool are reused as they stand.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedOperationType;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDoorType;
        }
        /// <summary>
        /// Chains to the private constructor with a hash built from parameters 3 to 13 only. Two
        /// door types that differ only in guid or owner history therefore get the same hash.
        /// AddToDatabase runs after the chained constructors have set every field, so the object is
        /// registered fully initialised.
        /// </summary>
        public IfcDoorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, operationType_11, parameterTakesPrecedence_12, userDefinedOperationType_13, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, operationType_11, parameterTakesPrecedence_12, userDefinedOperationType_13))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields and passes the precomputed hash to the base, but never calls
        /// AddToDatabase. SpawnDeepCopyTo relies on this to create a probe with a null database,
        /// and it registers its real copy explicitly.
        /// </summary>
        private IfcDoorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
            this.OperationType = operationType_11;
            this.ParameterTakesPrecedence = parameterTakesPrecedence_12;
            this.UserDefinedOperationType = userDefinedOperationType_13;
        }
        /// <summary>
        /// Throws if the guid already maps to an id in db. Otherwise the new id is one past the
        /// current maximum, so a database whose highest id is 41 gets 42. The public constructor
        /// then registers the object.
        /// </summary>
        public static IfcDoorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13)
        {
            return (db.GetIfcIdForGuid(globalId_1).HasValue ? throw new Exception("IfcDoorType.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcDoorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, operationType_11, parameterTakesPrecedence_12, userDefinedOperationType_13));
        }
        /// <summary>
        /// Reads tokens by index: 1 to 12 map to owner history through user defined operation type,
        /// and index 0 is never read because the guid arrives already parsed. A failed token logs
        /// an error, clears success and substitutes a null entry, and parsing goes on so that every
        /// bad attribute is reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryDoorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string token;
            // A list shorter than the index is treated as the unset marker "$". With data.Count of
            // 5, indices 5 to 12 all parse from "$".
            token = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(token, out ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                // This is the fallback for a failed reference: a Null entry holding IfcId.Null.
                // The other single-reference attributes below use the same fallback.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(token, out name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(token, out description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(token, out applicableOccurrence_5))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(token, out hasPropertySets_6))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token);
                // Collection fallbacks carry ImportIO.EmptyIfcIdCollection rather than a null
                // collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            token = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(token, out representationMaps_7))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            token = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(token, out tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(token, out elementType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = 9 < data.Count ? data[9] : "$";
            Entry<IfcDoorTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(token, out predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorTypeEnum> from " + token);
                // Enum fallbacks use the enum's NULL member together with a Null state.
                predefinedType_10 = new Entry<IfcDoorTypeEnum>(DataEntry.Null, IfcDoorTypeEnum.NULL);
            }
            token = 10 < data.Count ? data[10] : "$";
            Entry<IfcDoorTypeOperationEnum> operationType_11;
            if (!ImportIO.TryFromIfcString(token, out operationType_11))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorTypeOperationEnum> from " + token);
                operationType_11 = new Entry<IfcDoorTypeOperationEnum>(DataEntry.Null, IfcDoorTypeOperationEnum.NULL);
            }
            token = 11 < data.Count ? data[11] : "$";
            Entry<bool> parameterTakesPrecedence_12;
            if (!ImportIO.TryFromIfcString(token, out parameterTakesPrecedence_12))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + token);
                // The bool fallback holds false under a Null state, so hashing and equality treat
                // it like any other null bool entry.
                parameterTakesPrecedence_12 = new Entry<bool>(DataEntry.Null, false);
            }
            token = 12 < data.Count ? data[12] : "$";
            Entry<IfcId> userDefinedOperationType_13;
            if (!ImportIO.TryFromIfcString(token, out userDefinedOperationType_13))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                userDefinedOperationType_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built through the public constructor even when success is false, so it
            // is already registered in database. The caller must inspect the flag to learn that
            // some attributes fell back to null.
            return (success, new IfcDoorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, operationType_11, parameterTakesPrecedence_12, userDefinedOperationType_13));
        }
        /// <summary>
        /// Emits the attributes in the same positional order the parser reads them, with the guid
        /// first. Reference entries go through SelectToIfcString with the database, while owner
        /// history, the two collections, the enums and the bool use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + @"= IFCDOORTYPE(" + GlobalId.ToIfcString() +
                @"," + OwnerHistory.ToIfcString() +
                @"," + Name.SelectToIfcString(Database) +
                @"," + Description.SelectToIfcString(Database) +
                @"," + ApplicableOccurrence.SelectToIfcString(Database) +
                @"," + HasPropertySets.ToIfcString() +
                @"," + RepresentationMaps.ToIfcString() +
                @"," + Tag.SelectToIfcString(Database) +
                @"," + ElementType.SelectToIfcString(Database) +
                @"," + PredefinedType.ToIfcString() +
                @"," + OperationType.ToIfcString() +
                @"," + ParameterTakesPrecedence.ToIfcString() +
                @"," + UserDefinedOperationType.SelectToIfcString(Database) +
                ");";
        }
        /// <summary>
        /// Yields the base class references first, then the user defined operation type only when
        /// it has a Value state and a non-null id. A Null or other state contributes nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId x in base.ReferencedIfcIds())
                yield return x;
            if (UserDefinedOperationType.Data == DataEntry.Value)
            {
                IfcId oref = UserDefinedOperationType.Value ;
                if (!oref.IsNull)
                   yield return  UserDefinedOperationType.Value;
            }
        }
        /// <summary>
        /// Translates this object's id and every reference entry through map, while the guid, both
        /// enums and the bool are passed through unchanged. The public constructor registers the
        /// copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_1 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_2 = Name.IfcIdCopy(map);
            Entry<IfcId> description_3 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_4 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_5 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_6 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_7 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_8 = ElementType.IfcIdCopy(map);
            Entry<IfcId> userDefinedOperationType_13 = UserDefinedOperationType.IfcIdCopy(map);
            new IfcDoorType(other, newId, this.GlobalId, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8, this.PredefinedType, this.OperationType, this.ParameterTakesPrecedence, userDefinedOperationType_13);
        }
        /// <summary>
        /// The map check at the top copies each source object at most once per map. A door type
        /// reached along several paths therefore resolves to a single target object.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced objects are spawned into target first, so the entries built here
                // already hold target-side ids for the hash and the equality search below.
                Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> userDefinedOperationType = UserDefinedOperationType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless target already uses it, in which case target
                // supplies a fresh one.
                QGuid globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash uses the target-side reference entries, so it matches what the public
                // constructor would compute for the same data in target.
                uint contentHash = IfcDoorType.ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, OperationType, ParameterTakesPrecedence, userDefinedOperationType);
                // This throwaway instance has a null database and IfcId.Null. It exists only so
                // target can look up candidates with matching content, and it is never registered.
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcDoorType(null, IfcId.Null, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, OperationType, ParameterTakesPrecedence, userDefinedOperationType, contentHash));
                if (existing != null)
                {
                    {
                        // Candidates are tried in ascending id order, so when several match, the
                        // lowest id is always chosen.
                        foreach (IfcId y in existing.OrderBy(x => x.Id))
                        {
                            IfcDoorType x = (IfcDoorType)target.GetObject(y);
                            // Compares this source object, using thisAddOns, against the candidate
                            // in target, using targetAddOns. Guid and owner history are not part
                            // of the comparison, so a record with a different guid can still be
                            // reused.
                            if (DeepEquals(thisAddOns, x, targetAddOns, false))
                            {
                                // On a match the source id maps to the existing object and nothing
                                // new is created, so this object's add-ons are not copied in this
                                // branch.
                                map.Add(this.IfcId, y);
                                return;
                            }
                        }
                    }
                }
                IfcId newId = new IfcId(target.MaxIfcId() + 1);
                IfcDoorType spawn = new IfcDoorType(target, newId, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, OperationType, ParameterTakesPrecedence, userDefinedOperationType, contentHash);
                // Registration is explicit here because the private constructor does not register.
                spawn.AddToDatabase();
                // The mapping is recorded before add-ons are copied. If copying an add-on reaches
                // this door type again through SpawnDeepCopyTo, the check at the top finds it and
                // no second copy is made.
                map.Add(this.IfcId, spawn.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
                {
                    // Ids that GetObject cannot resolve are skipped. Each remaining add-on is
                    // hooked onto the new target id.
                    foreach (IfcBase x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                }
            }
        }
        /// <summary>
        /// Copying a door type as an add-on does nothing, which matches AddOnTo reporting that it
        /// attaches to nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Requires the same concrete type plus equal guid and owner history, then defers to
        /// SameContent for the remaining attributes.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcDoorType x)
                {
                    if (this.GlobalId == x.GlobalId && this.OwnerHistory == x.OwnerHistory)
                    {
                        return SameContent(x);
                    }
                }
            }
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcDoorType x)
                {
                    // HasPropertySets uses the ExpressSet comparison while RepresentationMaps uses
                    // ContentEquals. ComputeContentHash, DeepHash and DeepEquals apply the same
                    // split, so changing one means changing all of them to keep equal objects
                    // hashing equally.
                    if (this.Name == x.Name && this.Description == x.Description && this.ApplicableOccurrence == x.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) && this.RepresentationMaps.ContentEquals(x.RepresentationMaps) && this.Tag == x.Tag && this.ElementType == x.ElementType && this.PredefinedType == x.PredefinedType && this.OperationType == x.OperationType && this.ParameterTakesPrecedence == x.ParameterTakesPrecedence && this.UserDefinedOperationType == x.UserDefinedOperationType)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Covers exactly the attributes SameContent compares, in a fixed order. Reordering or
        /// adding mixes changes every stored hash and the candidate lookup in SpawnDeepCopyTo.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDoorTypeEnum> predefinedType_10, Entry<IfcDoorTypeOperationEnum> operationType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedOperationType_13)
        {
            Obtevia.Crc32 mix = new Obtevia.Crc32();
            mix.Add(name_3);
            mix.Add(description_4);
            mix.Add(applicableOccurrence_5);
            mix.AddExpressSet(hasPropertySets_6);
            mix.Add(representationMaps_7);
            mix.Add(tag_8);
            mix.Add(elementType_9);
            // An enum with a Value state contributes two bytes, its state and then the value. A
            // Null enum contributes only the state byte.
            mix.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                mix.Add((byte)predefinedType_10.Value);
            mix.Add((byte)operationType_11.Data);
            if (operationType_11.Data == DataEntry.Value)
                mix.Add((byte)operationType_11.Value);
            mix.Add(parameterTakesPrecedence_12);
            mix.Add(userDefinedOperationType_13);
            return mix.Inverse;
        }
        /// <summary>
        /// A door type never hangs off another object as an add-on, so no hook ids are reported.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Mixes the same attributes in the same order as ComputeContentHash. References are hashed
        /// through the referenced objects' deep hashes in this database rather than by raw id, so
        /// copies in different databases can hash alike. The hash of this object's add-on list
        /// comes last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 mix = new Obtevia.Crc32();
            mix.AddDeepHash(Database, Name, addOns);
            mix.AddDeepHash(Database, Description, addOns);
            mix.AddDeepHash(Database, ApplicableOccurrence, addOns);
            mix.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            mix.AddDeepHash(Database, RepresentationMaps, addOns);
            mix.AddDeepHash(Database, Tag, addOns);
            mix.AddDeepHash(Database, ElementType, addOns);
            mix.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                mix.Add((byte)PredefinedType.Value);
            mix.Add((byte)OperationType.Data);
            if (OperationType.Data == DataEntry.Value)
                mix.Add((byte)OperationType.Value);
            mix.Add(ParameterTakesPrecedence);
            mix.AddDeepHash(Database, UserDefinedOperationType, addOns);
            // The add-on list is null either when no dictionary is given or when it has no entry
            // for this id, and both cases are handed on the same way.
            List<IfcId> adds = null != addOns && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
            mix.Add(SharedDeepComparison.DeepHashExpressSet(Database, adds, addOns, true));
            return mix.Inverse;
        }
        /// <summary>
        /// Stops at the first attribute that differs. References are resolved and compared across
        /// the two databases with each side's add-on dictionary, while the enums and the bool are
        /// compared directly. Guid and owner history are not checked, matching the content hashes.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcDoorType t))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, t.Database, t.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, t.Database, t.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, t.Database, t.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, t.Database, t.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, t.Database, t.ElementType, itemAddOns))
                return false;
            // Entry equality here takes in both the state and the value, so a Null entry differs
            // from any entry with a Value state.
            if (PredefinedType != t.PredefinedType)
                return false;
            if (OperationType != t.OperationType)
                return false;
            if (ParameterTakesPrecedence != t.ParameterTakesPrecedence)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedOperationType, thisAddOns, t.Database, t.UserDefinedOperationType, itemAddOns))
                return false;
            // Each side's add-on list is looked up by its own id in its own dictionary. The final
            // set comparison runs even when both lists are null.
            List<IfcId> thisAdds = null != thisAddOns && thisAddOns.TryGetValue(this.IfcId, out var a) ? a : null;
            List<IfcId> thatAdds = null != itemAddOns && itemAddOns.TryGetValue(t.IfcId, out var b) ? b : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdds, thisAddOns, t.Database, thatAdds, itemAddOns, true);
        }
    }
}
