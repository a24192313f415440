/*
 * Represents one IFC4 junction box type record held in an IfcDatabase, and keeps it in step with
 * its STEP text form and with other databases. A record is built from typed values by Spawn, from
 * split STEP text by TryJunctionBoxTypeFromIfcString, or by copying between databases with
 * AddCopyTo and SpawnDeepCopyTo; the public constructor registers it in its database. Every path
 * goes through the private constructor, which stores a content hash taken over all attributes
 * except GlobalId and OwnerHistory. SameContent, ComputeContentHash, DeepHash and DeepEquals read
 * the same attribute list, so a change to one of them must be matched in the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// 5.5.99.2 IfcJunctionBoxType
    ///
    /// An IfcJunctionBoxType is a specific type requirement that may be required by a project and that will be used in the description of specific types, with common parameter values, of an IfcJunctionBox.
    /// </summary>
    public sealed class IfcJunctionBoxType : IfcFlowFittingType
    {
        /// <summary>
        /// Entry pairs a DataEntry state with a value; the hashing code reads Value only when Data
        /// is DataEntry.Value, so the enum is meaningful only in that state.
        /// </summary>
        public readonly Entry<IfcJunctionBoxTypeEnum> PredefinedType;

        /// <summary>
        /// Lets callers tell the entity kind apart without a type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcJunctionBoxType;
        }

        /// <summary>
        /// Computes the content hash from the attributes and then registers the new object with
        /// AddToDatabase, so any object made through this constructor, including one from a failed
        /// parse, ends up in the database.
        /// </summary>
        public IfcJunctionBoxType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which lets SpawnDeepCopyTo build an unregistered probe
        /// with a null database and decide for itself when to register a real copy.
        /// </summary>
        private IfcJunctionBoxType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }


        /// <summary>
        /// Refuses a GlobalId the database already maps to an id and throws instead, then takes the
        /// next free id: if MaxIfcId() returns 41, the new record gets 42.
        /// </summary>
        public static IfcJunctionBoxType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10)
        {
            //ensure Guid is not already present, otherwise throw
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcJunctionBoxType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            //Acquire Id, create, return
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            // The public constructor used here adds the record to db, so the next Spawn sees the
            // larger MaxIfcId.
            return new IfcJunctionBoxType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// data holds the split attribute strings, with index i carrying attribute i+1; index 0 is
        /// the GlobalId, which arrives already parsed as globalId_1. Returns the object even when
        /// some attributes fail, with valid false, so the caller can still keep it.
        /// </summary>
        public static (bool, IfcBase) TryJunctionBoxTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only when every attribute parses; any failure clears it, but parsing goes
            // on so each bad attribute gets its own error message.
            bool valid = true;

            // A missing trailing position reads as "$", the STEP null, so a list of 5 strings
            // leaves attributes 6 to 10 null instead of going out of range.
            string entry_ownerHistory_2 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entry_ownerHistory_2, out Entry<IfcId> ownerHistory_2))
            {
                valid = false;
                // The message names the record id and the raw text so the faulty input can be
                // found.
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry_ownerHistory_2);
                // Puts a Null entry in place of the bad value so the object can still be built.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //entry : String
            string entry_name_3 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(entry_name_3, out Entry<IfcId> name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry_name_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //entry : String
            string entry_description_4 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(entry_description_4, out Entry<IfcId> description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry_description_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //entry : String
            string entry_applicableOccurrence_5 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(entry_applicableOccurrence_5, out Entry<IfcId> applicableOccurrence_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry_applicableOccurrence_5);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string entry_hasPropertySets_6 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(entry_hasPropertySets_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry_hasPropertySets_6);
                // Collection attributes fall back to the shared empty collection instead of a null
                // reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            string entry_representationMaps_7 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(entry_representationMaps_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry_representationMaps_7);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            //entry : String
            string entry_tag_8 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(entry_tag_8, out Entry<IfcId> tag_8))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry_tag_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //entry : String
            string entry_elementType_9 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(entry_elementType_9, out Entry<IfcId> elementType_9))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry_elementType_9);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //entry : Enumeration
            string entry_PredefinedType_10 = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(entry_PredefinedType_10, out Entry<IfcJunctionBoxTypeEnum> predefinedType_10))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcJunctionBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcJunctionBoxTypeEnum> from " + entry_PredefinedType_10);
                // The enum falls back to its NULL member with a Null state.
                predefinedType_10 = new Entry<IfcJunctionBoxTypeEnum>(DataEntry.Null, IfcJunctionBoxTypeEnum.NULL);
            }

            // The public constructor also registers this object in database.
            IfcBase item = new IfcJunctionBoxType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
            return (valid, item);
        }

        public override string ToString()
        {
            // Writes the attributes in the same order the parser reads them; the select-valued
            // ones go through SelectToIfcString with Database because they are stored as ids.
            return ImportIO.ToIfcString(IfcId) + "= IFCJUNCTIONBOXTYPE(" +
                        global::ImportIO.ToIfcString(GlobalId) + "," +
                        ImportIO.ToIfcString(OwnerHistory) + "," +
                        ImportIO.SelectToIfcString(Name, Database) + "," +
                        ImportIO.SelectToIfcString(Description, Database) + "," +
                        ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                        ImportIO.ToIfcString(HasPropertySets) + "," +
                        ImportIO.ToIfcString(RepresentationMaps) + "," +
                        ImportIO.SelectToIfcString(Tag, Database) + "," +
                        ImportIO.SelectToIfcString(ElementType, Database) + "," +
                        ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// PredefinedType is an enum, not a reference, so this type adds no ids beyond the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Rebuilds the record in other with every id attribute renamed through map; GlobalId and
        /// PredefinedType are carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var newName = ImportExtensions.IfcIdCopy(Name, map);
            var newDescription = ImportExtensions.IfcIdCopy(Description, map);
            var newApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var newHasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var newRepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var newTag = ImportExtensions.IfcIdCopy(Tag, map);
            var newElementType = ImportExtensions.IfcIdCopy(ElementType, map);

            // The public constructor registers the copy in other, so the unused local is enough.
            var added = new IfcJunctionBoxType(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
        }

        /// <summary>
        /// Copies this record and what it references into target, or reuses an equal record already
        /// there, and records the source-to-target id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map was copied or matched by an earlier call, so nothing is done
            // twice.
            if (!map.ContainsKey(IfcId))
            {
                // References are copied first so that their target ids are known before the hash
                // and the probe are built.
                var copyOwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                var copyName = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var copyDescription = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var copyApplicableOccurrence = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
                var copyHasPropertySets = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
                var copyRepresentationMaps = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
                var copyTag = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
                var copyElementType = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);

                //Guid : if already present in other, assigned new guid
                var copyGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

                // The hash uses the copied references, so it is in the same id space as target's
                // stored hashes.
                var hash = ComputeContentHash(copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag, copyElementType, PredefinedType);

                //Try Map
                var sameAs = target.ExistingIfcId(new IfcJunctionBoxType(null, IfcId.Null, copyGlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag, copyElementType, PredefinedType, hash));
                if (sameAs != null)
                {
                    // Ordering by id makes the choice repeatable: when several candidates match,
                    // the lowest id wins.
                    foreach (var candidate in sameAs.OrderBy(x => x.Id))
                    {
                        // Compares this source record against the candidate in target, add-ons
                        // included, so a hash match alone is not enough.
                        if (DeepEquals(thisAddOns, (IfcJunctionBoxType)target.GetObject(candidate), targetAddOns, false))
                        {
                            map.Add(IfcId, candidate);
                            // A reused record keeps its existing add-ons; none are copied.
                            return;
                        }
                    }
                }

                // Takes the next free id in target; the private constructor skips registration, so
                // AddToDatabase follows.
                var added = new IfcJunctionBoxType(target, new IfcId(target.MaxIfcId() + 1), copyGlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag, copyElementType, PredefinedType, hash);
                added.AddToDatabase();

                //add to map
                map.Add(IfcId, added.IfcId);
                //copy anything to that addOn to this
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that do not resolve to an object in the source database are
                        // skipped.
                        var validAddOnReferences = addOns.Select(id => Database.GetObject(id)).Where(x => x != null);

                        foreach (var deepCopyTarget in validAddOnReferences)
                            deepCopyTarget.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, added.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// This type does nothing when asked to attach itself as an add-on to another record.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Equal data means the same identity (GlobalId and OwnerHistory) plus equal content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcJunctionBoxType comp && GlobalId == comp.GlobalId && OwnerHistory == comp.OwnerHistory)
                return SameContent(comp);
            else
                return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the same attributes the content hash covers; HasPropertySets uses the
            // EXPRESS SET comparison while RepresentationMaps uses plain ContentEquals.
            if (item is IfcJunctionBoxType comp && Name == comp.Name && Description == comp.Description && ApplicableOccurrence == comp.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(comp.HasPropertySets) && RepresentationMaps.ContentEquals(comp.RepresentationMaps) && Tag == comp.Tag && ElementType == comp.ElementType)
                return PredefinedType == comp.PredefinedType;
            else
                return false;
        }

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcJunctionBoxTypeEnum> predefinedType_10)
        {
            // Feeds the attributes in a fixed order; changing the order or the set of attributes
            // changes every stored hash, and ExistingIfcId lookups would stop matching.
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The state byte always goes in, but the enum value only when the state is Value, so
            // entries that differ only in an unused Value still hash alike.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);          

            // Returns the finished value through crc.Inverse.
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, matching SpawnAddOnTo doing nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like ComputeContentHash, but it follows each reference through Database, so two records
        /// in different databases whose referenced data match can get equal hashes; callAsAddOn is
        /// not read here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);          


            // A missing addOns dictionary or no entry for this id hashes as a null add-on list.
            var propertySetCompareAs = (addOns != null && addOns.TryGetValue(IfcId, out var props)) ? props : null;
            // The add-on list is hashed as a set with the add-on flag true.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, propertySetCompareAs, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first
        /// difference, resolving each side's references in its own database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcJunctionBoxType comp))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, comp.Database, comp.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, comp.Database, comp.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, comp.Database, comp.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, comp.Database, comp.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, comp.Database, comp.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, comp.Database, comp.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, comp.Database, comp.ElementType, itemAddOns))
                return false;
            // PredefinedType is compared as a whole Entry, state and value together.
            if (PredefinedType != comp.PredefinedType)
                return false;
            // Each side looks up its own add-on list under its own id; a missing dictionary or
            // entry becomes null on that side.
            var compareAs = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var props)) ? props : null;
            var itemAs = (itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out var itemProps)) ? itemProps : null;
            // Add-on lists are compared as sets, and the final argument true marks them as
            // add-ons.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, compareAs, thisAddOns, comp.Database, itemAs, itemAddOns, true))
                return false;
            return true;
        }
    }
}
