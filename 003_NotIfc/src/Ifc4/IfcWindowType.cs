/*
 * Models the window type entity of an IFC model. It holds four attributes of its own on top of the
 * inherited building element type ones, parses them from STEP attribute strings and writes them
 * back as a STEP line. It also copies, hashes and compares instances across databases. Instances
 * enter a database through Spawn, the parser or AddCopyTo, which use the public constructor, or
 * through SpawnDeepCopyTo, which uses the private constructor followed by AddToDatabase. A content
 * hash over every attribute except GlobalId and OwnerHistory is fixed at construction, and
 * SpawnDeepCopyTo uses it with DeepEquals to reuse an equal instance in the target before making a
 * new one. The parser, ToString, both hashes and the equality checks all walk the attributes in
 * one order, so a change to one should be mirrored in the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Type class of IfcWindowType.
    /// </summary>
    public sealed class IfcWindowType : IfcBuildingElementType
    {
        /// <summary>
        /// Predefined kind of window; an enum entry with no id references, so copies keep it as is
        /// and the hashes add it as a state byte plus, when it holds a value, a value byte.
        /// </summary>
        public readonly Entry<IfcWindowTypeEnum> PredefinedType;
        /// <summary>
        /// Partitioning kind; handled the same way as PredefinedType in hashing, copying and
        /// comparison.
        /// </summary>
        public readonly Entry<IfcWindowTypePartitioningEnum> PartitioningType;
        /// <summary>
        /// Boolean flag with no references, so copies keep it unchanged and equality compares it
        /// directly.
        /// </summary>
        public readonly Entry<bool> ParameterTakesPrecedence;
        /// <summary>
        /// Reference to another instance by id; unlike the other three fields it is remapped on
        /// copy, spawned recursively on deep copy and reported by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedPartitioningType;

        /// <summary>
        /// Returns the ClassId of this instance for the current IFC model.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcWindowType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">Database to add instance to.</param>
        /// <param name="globalId_1">Attribute {0}</param>
        /// <param name="ownerHistory_2">Attribute {1}</param>
        /// <param name="name_3">Attribute {2}</param>
        /// <param name="description_4">Attribute {3}</param>
        /// <param name="applicableOccurrence_5">Attribute {4}</param>
        /// <param name="hasPropertySets_6">Attribute {5}</param>
        /// <param name="representationMaps_7">Attribute {6}</param>
        /// <param name="tag_8">Attribute {7}</param>
        /// <param name="elementType_9">Attribute {8}</param>
        /// <param name="predefinedType_10">Attribute {9}</param>
        /// <param name="partitioningType_11">Attribute {10}</param>
        /// <param name="parameterTakesPrecedence_12">Attribute {11}</param>
        /// <param name="userDefinedPartitioningType_13">Attribute {12}</param>
        public IfcWindowType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13))
        {
            // Registers the new instance. The private constructor skips this step, which lets
            // SpawnDeepCopyTo build a lookup probe with no database and add the real copy only
            // after the reuse search fails.
            AddToDatabase();
        }

        /// <summary>
        /// Stores the four own attributes and passes the rest, with the content hash, to the base.
        /// The caller supplies the hash so a deep copy can compute it once and use it for both the
        /// probe and the real copy.
        /// </summary>
        private IfcWindowType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
            this.PartitioningType = partitioningType_11;
            this.ParameterTakesPrecedence = parameterTakesPrecedence_12;
            this.UserDefinedPartitioningType = userDefinedPartitioningType_13;
        }

        /// <summary>
        /// Creates a new instance in the provided database and assigns all
        /// attributes with the respective values.
        /// </summary>
        /// <param name="db">Database to add this instance to.</param>
        /// <param name="globalId_1">Attribute {0}</param>
        /// <param name="ownerHistory_2">Attribute {1}</param>
        /// <param name="name_3">Attribute {2}</param>
        /// <param name="description_4">Attribute {3}</param>
        /// <param name="applicableOccurrence_5">Attribute {4}</param>
        /// <param name="hasPropertySets_6">Attribute {5}</param>
        /// <param name="representationMaps_7">Attribute {6}</param>
        /// <param name="tag_8">Attribute {7}</param>
        /// <param name="elementType_9">Attribute {8}</param>
        /// <param name="predefinedType_10">Attribute {9}</param>
        /// <param name="partitioningType_11">Attribute {10}</param>
        /// <param name="parameterTakesPrecedence_12">Attribute {11}</param>
        /// <param name="userDefinedPartitioningType_13">Attribute {12}</param>
        public static IfcWindowType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13)
        {
            // A GlobalId may appear only once per database, so a duplicate throws before any id is
            // taken.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
				throw new Exception("IfcWindowType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
            // The new id is one past the current maximum, so a maximum of 41 gives 42; the public
            // constructor then adds the instance to db.
            return new IfcWindowType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13);
        }

        /// <summary>
        /// Creates a new instance and assigns values from list.
        /// </summary>
        /// <param name="database">Database to add this instance to.</param>
        /// <param name="id">Id of the instance.</param>
        /// <param name="globalId_1">Attribute {0}</param>
        /// <param name="data">List of Attributes</param>
        public static (bool, IfcBase) TryWindowTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string i_1;
            // Starts true and is cleared by any attribute that fails to parse; parsing carries on
            // regardless, so one pass reports every bad attribute.
            bool ret = true;
            // Slot 0 of data is not read, since the GlobalId arrives already parsed; slots 1 to 12
            // map in order to the remaining attributes. A missing slot becomes the STEP unset
            // marker $, so a list of 10 items leaves slots 10, 11 and 12 as $.
            i_1 = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            // On failure a warning names the instance and the raw text, and a Null entry is used
            // instead so construction can still go ahead.
            if (!ImportIO.TryFromIfcString(i_1, out ownerHistory_2))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            i_1 = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(i_1, out name_3))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            i_1 = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(i_1, out description_4))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            i_1 = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(i_1, out applicableOccurrence_5))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            i_1 = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(i_1, out hasPropertySets_6))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i_1);
                // Collections fall back to a Null entry holding the empty id collection rather
                // than a null reference, so code that walks the collection still has something to
                // iterate.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            i_1 = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(i_1, out representationMaps_7))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i_1);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            i_1 = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(i_1, out tag_8))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            i_1 = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(i_1, out elementType_9))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            i_1 = 9 < data.Count ? data[9] : "$";
            Entry<IfcWindowTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(i_1, out predefinedType_10))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcWindowTypeEnum> from " + i_1);
                // Enums fall back to their NULL member inside a Null entry.
                predefinedType_10 = new Entry<IfcWindowTypeEnum>(DataEntry.Null, IfcWindowTypeEnum.NULL);
            }
            i_1 = 10 < data.Count ? data[10] : "$";
            Entry<IfcWindowTypePartitioningEnum> partitioningType_11;
            if (!ImportIO.TryFromIfcString(i_1, out partitioningType_11))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcWindowTypePartitioningEnum> from " + i_1);
                partitioningType_11 = new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Null, IfcWindowTypePartitioningEnum.NULL);
            }
            i_1 = 11 < data.Count ? data[11] : "$";
            Entry<bool> parameterTakesPrecedence_12;
            if (!ImportIO.TryFromIfcString(i_1, out parameterTakesPrecedence_12))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + i_1);
                // The bool fallback is default(bool), which is false, wrapped in a Null entry.
                parameterTakesPrecedence_12 = new Entry<bool>(DataEntry.Null, default(bool));
            }
            i_1 = 12 < data.Count ? data[12] : "$";
            Entry<IfcId> userDefinedPartitioningType_13;
            if (!ImportIO.TryFromIfcString(i_1, out userDefinedPartitioningType_13))
            {
                ret = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_1);
                userDefinedPartitioningType_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The instance is built and added to the database even when ret is false, so callers
            // get an object either way and must check the flag to learn that some attributes were
            // replaced by Null entries.
            return (ret, new IfcWindowType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13));
        }

        public override string ToString()
        {
            // Writes the attributes in the order the parser reads them, slot 1 onward after the
            // GlobalId. Id entries such as Name go through SelectToIfcString with the database,
            // while OwnerHistory, the two collections, the enums and the bool use plain
            // ToIfcString.
            string ret = IfcId.ToIfcString() + "= IFCWINDOWTYPE(";
            ret += GlobalId.ToIfcString() + ",";
            ret += OwnerHistory.ToIfcString() + ",";
            ret += this.Name.SelectToIfcString(Database) + ",";
            ret += this.Description.SelectToIfcString(Database) + ",";
            ret += this.ApplicableOccurrence.SelectToIfcString(Database) + ",";
            ret += HasPropertySets.ToIfcString() + ",";
            ret += RepresentationMaps.ToIfcString() + ",";
            ret += this.Tag.SelectToIfcString(Database) + ",";
            ret += this.ElementType.SelectToIfcString(Database) + ",";
            ret += this.PredefinedType.ToIfcString() + ",";
            ret += this.PartitioningType.ToIfcString() + ",";
            ret += this.ParameterTakesPrecedence.ToIfcString() + ",";
            // The last attribute closes both the attribute list and the statement.
            ret += this.UserDefinedPartitioningType.SelectToIfcString(Database) + ");";
            return ret;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // References from the base come first, then the one id this class adds.
            IEnumerable<IfcId> enu = base.ReferencedIfcIds();
            foreach (IfcId i in enu)
            {
                yield return i;
            }

            // Only a present, non-null id is reported, so an unset or Null attribute adds nothing
            // to the sequence.
            if (UserDefinedPartitioningType.Data == DataEntry.Value && !UserDefinedPartitioningType.Value.IsNull)
            {
                yield return UserDefinedPartitioningType.Value;
            }
            yield break;
        }

        /// <summary>
        /// Copies this instance into other with ids remapped through map; unlike SpawnDeepCopyTo,
        /// it does not search for an existing equal instance.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The instance's own id and every attribute that holds ids are translated through map,
            // so the copy in other points at the mapped ids rather than the source ones.
            IfcId id_ = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> OwnerHistory_1 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> Name_2 = this.Name.IfcIdCopy(map);
            Entry<IfcId> Description_3 = this.Description.IfcIdCopy(map);
            Entry<IfcId> ApplicableOccurrence_4 = this.ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> HasPropertySets_5 = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_6 = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> Tag_7 = this.Tag.IfcIdCopy(map);
            Entry<IfcId> ElementType_8 = this.ElementType.IfcIdCopy(map);
            Entry<IfcId> UserDefinedPartitioningType_12 = this.UserDefinedPartitioningType.IfcIdCopy(map);
            // GlobalId, the two enums and the bool carry no ids and are passed unchanged. The
            // public constructor recomputes the content hash and adds the copy to other.
            new IfcWindowType(other, id_, GlobalId, OwnerHistory_1, Name_2, Description_3, ApplicableOccurrence_4, HasPropertySets_5, RepresentationMaps_6, Tag_7, ElementType_8, PredefinedType, PartitioningType, ParameterTakesPrecedence, UserDefinedPartitioningType_12);
        }

        /// <summary>
        /// Copies this instance and everything it references into target, reusing an equal instance
        /// already there when one is found.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An instance already in map was copied or matched earlier in this run, so it is
            // skipped; this also stops repeated work when several instances reach the same one.
            if (!map.ContainsKey(this.IfcId))
            {
                // Each referenced instance is spawned into target first, so the entries below hold
                // target ids and the hash and equality search that follow work in target terms.
                Entry<IfcId> OwnerHistory_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Name_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> ApplicableOccurrence_4 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> HasPropertySets_5 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_6 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> Tag_7 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> ElementType_8 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> UserDefinedPartitioningType_12 = UserDefinedPartitioningType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The source GlobalId is kept unless target already uses it, in which case a fresh
                // one is taken, so a GlobalId still belongs to one instance in target.
                QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // Computed once and shared by the probe and the real copy.
                uint contentHash = ComputeContentHash(Name_2, Description_3, ApplicableOccurrence_4, HasPropertySets_5, RepresentationMaps_6, Tag_7, ElementType_8, PredefinedType, PartitioningType, ParameterTakesPrecedence, UserDefinedPartitioningType_12);
                // The probe is built through the private constructor with no database and a Null
                // id, so it is never registered; it only serves ExistingIfcId's candidate lookup
                // in target, and the null check below covers the case of no result.
                IEnumerable<IfcId> others = target.ExistingIfcId(new IfcWindowType(null, IfcId.Null, guid, OwnerHistory_1, Name_2, Description_3, ApplicableOccurrence_4, HasPropertySets_5, RepresentationMaps_6, Tag_7, ElementType_8, PredefinedType, PartitioningType, ParameterTakesPrecedence, UserDefinedPartitioningType_12, contentHash));
                if (others != null)
                {
                    // Candidates are tried in ascending id order, so with several equal matches
                    // the same one is picked each run. A candidate is accepted only if DeepEquals
                    // agrees, which also compares referenced objects and add-ons.
                    foreach (IfcId oid in others.OrderBy(x => x.Id))
                    {
                        IfcWindowType other = (IfcWindowType)target.GetObject(oid);
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            // A match reuses the existing instance: only the mapping is recorded,
                            // and no add-ons are spawned for it.
                            map.Add(this.IfcId, oid);
                            return;
                        }
                    }
                }
                // No equal instance exists, so a new one takes the next id, for example 57 when
                // the maximum is 56.
                IfcWindowType copy = new IfcWindowType(target, new IfcId(target.MaxIfcId() + 1), guid, OwnerHistory_1, Name_2, Description_3, ApplicableOccurrence_4, HasPropertySets_5, RepresentationMaps_6, Tag_7, ElementType_8, PredefinedType, PartitioningType, ParameterTakesPrecedence, UserDefinedPartitioningType_12, contentHash);
                // Needed here because the private constructor does not register the instance.
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so an add-on whose spawn
                // leads back to this instance hits the ContainsKey check instead of copying it
                // twice.
                map.Add(this.IfcId, copy.IfcId);
                // Add-ons are the instances listed under this id in thisAddOns. Each one found in
                // the source database is spawned into target with the copy's id as the hook, and
                // ids that resolve to no object are dropped by the Where filter.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ids) && ids != null)
                {
                    foreach (IfcBase ib in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        ib.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Empty, matching AddOnTo, which names no instance this type hangs from.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            // Full equality: GlobalId and OwnerHistory must match as well as everything
            // SameContent checks, and null or any other type gives false.
            if (item != null && item is IfcWindowType other)
            {
                return (GlobalId == other.GlobalId) && (OwnerHistory == other.OwnerHistory) && SameContent(other);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcWindowType other)
            {
                // Compares exactly the attributes fed into ComputeContentHash. HasPropertySets
                // goes through the ExpressSet variant, as it does in the hash with AddExpressSet,
                // while RepresentationMaps uses the plain one in both places.
                return
                Name == other.Name &&
                Description == other.Description &&
                ApplicableOccurrence == other.ApplicableOccurrence &&
                HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
                RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
                Tag == other.Tag &&
                ElementType == other.ElementType &&
                PredefinedType == other.PredefinedType &&
                PartitioningType == other.PartitioningType &&
                ParameterTakesPrecedence == other.ParameterTakesPrecedence &&
                UserDefinedPartitioningType == other.UserDefinedPartitioningType;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13)
{
         // Hashes the same attributes SameContent compares and leaves out GlobalId and
         // OwnerHistory, so instances that differ only in identity or ownership share a hash.
         Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
// Each enum adds its state byte, then its value byte only when a value is present. An unset
// PredefinedType adds one byte and a set one adds two, so a Null entry's hash never depends on the
// enum member stored with it.
crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_10.Value);
            }
crc.Add((byte)partitioningType_11.Data);
            if (partitioningType_11.Data == DataEntry.Value)
            {
                crc.Add((byte)partitioningType_11.Value);
            }
            crc.Add(parameterTakesPrecedence_12);
            crc.Add(userDefinedPartitioningType_13);
            // The Inverse property gives the value returned as the content hash.
            return crc.Inverse;
        }

         public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, because this type does not hang from another instance as an add-on.
            return Enumerable.Empty<IfcId>();
        }

       public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Follows the layout of ComputeContentHash, but each attribute holding ids goes
            // through AddDeepHash with the database and the add-on map rather than being added as
            // a raw id.
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            crc.Add((byte)PartitioningType.Data);
            if (PartitioningType.Data == DataEntry.Value)
            {
                crc.Add((byte)PartitioningType.Value);
            }
            crc.Add(ParameterTakesPrecedence);
            crc.AddDeepHash(Database, UserDefinedPartitioningType, addOns);
            // Add-ons hooked to this instance are folded in last; with no map, or no entry for
            // this id, ids is null and is passed on as is.
            List<IfcId> ids = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> hooks) ? hooks : null;
            crc.Add(Database.DeepHashExpressSet(ids, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null or a different type is never deeply equal.
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcWindowType other))
            {
                return false;
            }

            // Checks run in the same order as DeepHash and stop at the first difference;
            // attributes holding ids are compared through each side's database and add-on map
            // rather than by raw id.
            if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }

            if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }

            if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }

            if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
            {
                return false;
            }

            if(!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
            {
                return false;
            }

            if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }

            if(!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
            {
                return false;
            }

            // Enums and the bool hold no ids, so they are compared directly.
            if(this.PredefinedType != other.PredefinedType)
            {
                return false;
            }

            if(this.PartitioningType != other.PartitioningType)
            {
                return false;
            }

            if(this.ParameterTakesPrecedence != other.ParameterTakesPrecedence)
            {
                return false;
            }

            if(!Database.DeepEquals(UserDefinedPartitioningType, thisAddOns, other.Database, other.UserDefinedPartitioningType, itemAddOns))
            {
                return false;
            }

            // Finally the add-on lists of both sides, each null when absent, are compared through
            // the same set routine DeepHash uses.
            List<IfcId> ids = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> hooks) ? hooks : null;
            List<IfcId> itemIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemHooks) ? itemHooks : null;
            return Database.DeepEqualsExpressSet(ids, thisAddOns, other.Database, itemIds, itemAddOns, true);
        }
    }
}
