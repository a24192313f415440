/*
 * Holds one space type record of an IFC model inside an IfcDatabase, adding a predefined type and
 * a long name to the fields inherited through the spatial element type chain. A record enters a
 * database in one of three ways: TrySpaceTypeFromIfcString builds it from parsed arguments, Spawn
 * builds it under a fresh id, and AddCopyTo remaps it into another database. Every route goes
 * through the public constructor, which hashes the content fields and then registers the record.
 * ToString writes an IFCSPACETYPE line with the arguments in the order the parser reads them.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals visit the same nine fields in the same
 * order, so a field added to one must be added to all four.
 */
#pragma warning disable 1591 // no xml doc

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Collections;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSpaceType : IfcSpatialStructureElementType
    {
        /// <summary>
        /// Holds an enum rather than an id, so it is hashed as raw bytes, compared with == and
        /// copied unchanged, and it is never reported as a reference.
        /// </summary>
        public readonly Entry<IfcSpaceTypeEnum> PredefinedType;
        /// <summary>
        /// Holds an id reference, so ReferencedIfcIds reports it, AddCopyTo remaps it, and deep
        /// hashing and comparison resolve it through the database.
        /// </summary>
        public readonly Entry<IfcId> LongName;

        public override IfcClassId ClassId() { return IfcClassId.IfcSpaceType; }

        /// <summary>
        /// The content hash is computed from the nine content fields before chaining, and
        /// AddToDatabase runs only after every field is set. GlobalId and OwnerHistory stay out of
        /// the hash, which matches SameContent.
        /// </summary>
        public IfcSpaceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11))
        { AddToDatabase(); }

        /// <summary>
        /// Only stores fields and does not register the record; here it is reached only through the
        /// public constructor.
        /// </summary>
        private IfcSpaceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        { PredefinedType = predefinedType_10; LongName = longName_11; }

        /// <summary>
        /// Throws if the GlobalId already maps to a record. Otherwise the new id is one above the
        /// current maximum, so if MaxIfcId returns 41 the record gets id 42. Registration happens
        /// in the public constructor.
        /// </summary>
        public static IfcSpaceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcSpaceType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcSpaceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11);
        }

        /// <summary>
        /// Only reports the problem as an Error message. Parsing continues with the next argument.
        /// </summary>
        private static void ReportUnparsed(IfcId id, string typeName, string argumentData)
        {
            Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse " + typeName + " from " + argumentData);
        }

        /// <summary>
        /// data holds argument strings by position, and data[k] feeds the field with suffix k+1;
        /// index 0 is skipped because the global id arrives already parsed. A failed argument is
        /// reported and replaced by a Null entry, and the remaining arguments are still parsed. The
        /// record is then built and registered even if success is false.
        /// </summary>
        public static (bool, IfcBase) TrySpaceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A short argument list reads missing trailing arguments as "$". For example, with 9
            // strings the predefined type and the long name both read "$".
            string argumentData = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> ownerHistory_2)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            argumentData = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> name_3)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            argumentData = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> description_4)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            argumentData = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> applicableOccurrence_5)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            argumentData = 5 < data.Count ? data[5] : "$";
            // A collection that fails to parse falls back to a Null marker together with
            // ImportIO.EmptyIfcIdCollection, rather than a Null id.
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; ReportUnparsed(id, "Entry<ReadOnlyCollection<IfcId>>", argumentData); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            argumentData = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; ReportUnparsed(id, "Entry<ReadOnlyCollection<IfcId>>", argumentData); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            argumentData = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> tag_8)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            argumentData = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> elementType_9)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            argumentData = 9 < data.Count ? data[9] : "$";
            // An enum that fails to parse falls back to IfcSpaceTypeEnum.NULL, paired with a Null
            // marker.
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcSpaceTypeEnum> predefinedType_10)) { success = false; ReportUnparsed(id, "Entry<Ifc4x3Add2.IfcSpaceTypeEnum>", argumentData); predefinedType_10 = new Entry<IfcSpaceTypeEnum>(DataEntry.Null, IfcSpaceTypeEnum.NULL); }
            argumentData = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(argumentData, out Entry<IfcId> longName_11)) { success = false; ReportUnparsed(id, "Entry<IfcId>", argumentData); longName_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The public constructor is used here, so the record is added to the database
            // whichever value success has.
            return (success, new IfcSpaceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11));
        }

        /// <summary>
        /// Reference or select fields go through SelectToIfcString with the Database so they can be
        /// resolved. The id, the GlobalId, OwnerHistory, the collections and the enum use
        /// ToIfcString.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSPACETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.SelectToIfcString(LongName, Database) + ");"; }

        /// <summary>
        /// Inherited references come first. LongName is added only when it holds a value that is
        /// not the Null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (LongName.Data == DataEntry.Value && !LongName.Value.IsNull) yield return LongName.Value;
        }

        /// <summary>
        /// Maps this record's id and every reference through map. GlobalId and PredefinedType are
        /// kept as they are. Building the record through the public constructor recomputes the hash
        /// and registers it in other, so the discarded result stays reachable there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copy_1 = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            var elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
            var longName_11 = ImportExtensions.IfcIdCopy(LongName, map);
            new IfcSpaceType(other, copy_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, longName_11);
        }

        /// <summary>
        /// Adds the identity fields GlobalId and OwnerHistory to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
            => item is IfcSpaceType other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
        
        /// <summary>
        /// HasPropertySets uses the ExpressSet comparison and RepresentationMaps uses the plain
        /// one. ComputeContentHash pairs them the same way, which keeps records that compare equal
        /// hashing equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
            => item is IfcSpaceType other && Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType && LongName == other.LongName;

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
        {
            Crc32 computeCrc32 = new Crc32();
            computeCrc32.Add(name_3);
            computeCrc32.Add(description_4);
            computeCrc32.Add(applicableOccurrence_5);
            computeCrc32.AddExpressSet(hasPropertySets_6);
            computeCrc32.Add(representationMaps_7);
            computeCrc32.Add(tag_8);
            computeCrc32.Add(elementType_9);
            // The Data byte is always added, and the value byte only when Data is Value. A Null
            // entry therefore contributes one byte and a set entry two, so the two cannot collide.
            computeCrc32.Add((byte)predefinedType_10.Data); if(predefinedType_10.Data == DataEntry.Value) computeCrc32.Add((byte)predefinedType_10.Value);
            computeCrc32.Add(longName_11);
            return computeCrc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Follows the ComputeContentHash field order, but references are hashed through the
        /// Database with addOns rather than as bare ids. A hash of this record's add-on list is
        /// then folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var computeHashDeep = new Crc32();
            computeHashDeep.AddDeepHash(Database, Name, addOns);
            computeHashDeep.AddDeepHash(Database, Description, addOns);
            computeHashDeep.AddDeepHash(Database, ApplicableOccurrence, addOns);
            computeHashDeep.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            computeHashDeep.AddDeepHash(Database, RepresentationMaps, addOns);
            computeHashDeep.AddDeepHash(Database, Tag, addOns);
            computeHashDeep.AddDeepHash(Database, ElementType, addOns);
            computeHashDeep.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) computeHashDeep.Add((byte)PredefinedType.Value);
            computeHashDeep.AddDeepHash(Database, LongName, addOns);
            List<IfcId> addOnIds;
            // Looks up the add-on list for this id. It falls back to null when addOns is null or
            // has no entry for this id.
            var addOnList = addOns != null && addOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;
            computeHashDeep.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return computeHashDeep.Inverse;
        }

        /// <summary>
        /// Returns false for null or for any other type. It then compares fields in the DeepHash
        /// order and stops at the first difference, resolving each side in its own database.
        /// Finally it compares the two add-on lists, each looked up by its own record's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var same_8 = item as IfcSpaceType;
            if (same_8 == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, same_8.Database, same_8.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, same_8.Database, same_8.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, same_8.Database, same_8.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, same_8.Database, same_8.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, same_8.Database, same_8.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, same_8.Database, same_8.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, same_8.Database, same_8.ElementType, itemAddOns)) return false;
            // An enum holds no reference, so it is compared directly instead of through a
            // database.
            if (PredefinedType != same_8.PredefinedType) return false;
            if (!Database.DeepEquals(LongName, thisAddOns, same_8.Database, same_8.LongName, itemAddOns)) return false;
            List<IfcId> thisAddOnIds;
            var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnIds) ? thisAddOnIds : null;
            List<IfcId> itemAddOnIds;
            var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(same_8.IfcId, out itemAddOnIds) ? itemAddOnIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, same_8.Database, itemAddOnList, itemAddOns, true);
        }	
    }
}
