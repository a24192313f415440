/*
 * Represents one IfcCovering record in an IfcDatabase, adding a PredefinedType enum entry to the
 * attributes handled by IfcBuiltElement. Objects come from Spawn with a fresh id, from
 * TryCoveringFromIfcString reading the fields of one text record, or from AddCopyTo rebuilding
 * them in another database; each path goes through the public constructor, which hashes the
 * content and registers the object. SameContent, ComputeContentHash, DeepHash and DeepEquals cover
 * the same attributes and exclude GlobalId and OwnerHistory. Two read-only properties find the
 * relationship objects that list this covering by scanning the database.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

// WARNING - GENERATED CODE
namespace NotIfc.Ifc4x3Add2
{
    // Defining type : IfcCovering.class
    public sealed class IfcCovering : IfcBuiltElement
    {
        //Attributes 
        public readonly Entry<IfcCoveringTypeEnum> PredefinedType;

        /// <summary>
        /// Returns the fixed class identifier shared by every IfcCovering instance.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCovering;
        }

        /// <summary>
        /// Computes the content hash before chaining to the private constructor; registration
        /// follows that constructor's body, so PredefinedType is set before the object joins the
        /// database.
        /// </summary>
        public IfcCovering(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Runs for every object built here, including one made from a record whose fields
            // failed to parse.
            AddToDatabase();
        }

        /// <summary>
        /// Passes the inherited attributes and hash to IfcBuiltElement and stores PredefinedType;
        /// it never registers the object on its own.
        /// </summary>
        private IfcCovering(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
             PredefinedType = predefinedType_9;
        }

        public static IfcCovering Spawn(IfcDatabase db,
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcCoveringTypeEnum> predefinedType_9) 
        {
            // A duplicate GlobalId throws before an id is allocated or an object built.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new Exception("IfcCovering.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is the current maximum plus one, so a database whose largest id is 7
            // gives the new covering id 8.
            return new IfcCovering(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads attributes from data[1] to data[8]; data[0] is skipped because the GlobalId comes
        /// in as globalId_1. The object is created and registered even when the returned bool is
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryCoveringFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Cleared by any failed field and never set back.
            var success = true;
            // IfcRoot
            // IfcProduct
            // IfcElement
            // IfcBuiltElement
            var s1 = (1 < data.Count) ? data[1] : "$"; // ownerHistory_2
            // Each field below reads "$", the IFC text marker for an unset value, when the list is
            // too short; on a parse failure it logs an error, clears success and substitutes an
            // entry flagged DataEntry.Null.
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s2 = (2 < data.Count) ? data[2] : "$"; // name_3
            if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s2);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s3 = (3 < data.Count) ? data[3] : "$"; // description_4
            if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s4 = (4 < data.Count) ? data[4] : "$"; // objectType_5
            if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> objectType_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s4);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s5 = (5 < data.Count) ? data[5] : "$"; // objectPlacement_6
            if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> objectPlacement_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s5);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s6 = (6 < data.Count) ? data[6] : "$"; // representation_7
            if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> representation_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s6);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s7 = (7 < data.Count) ? data[7] : "$"; // tag_8
            if (!ImportIO.TryFromIfcString(s7, out Entry<IfcId> tag_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s7);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s8 = (8 < data.Count) ? data[8] : "$"; // predefinedType_9
            if (!ImportIO.TryFromIfcString(s8, out Entry<IfcCoveringTypeEnum> predefinedType_9)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCoveringTypeEnum> from " + s8);
                // The enum fallback pairs DataEntry.Null with IfcCoveringTypeEnum.NULL.
                predefinedType_9 = new Entry<IfcCoveringTypeEnum>(DataEntry.Null, IfcCoveringTypeEnum.NULL);
            }

            // All fields are tried before returning, so the log lists every bad field of the
            // record at once.
            return (success, new IfcCovering(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /** This object as an Ifc syntax string. */
        public override string ToString()
        {
            // IfcRoot
            // IfcProduct
            // IfcElement
            // IfcBuiltElement
            // IfcCovering
            return IfcId.ToIfcString() + "= IFCCOVERING("
                + this.GlobalId.ToIfcString() + ","
                + this.OwnerHistory.ToIfcString() + ","
                + this.Name.SelectToIfcString(this.Database) + ","
                + this.Description.SelectToIfcString(this.Database) + ","
                + this.ObjectType.SelectToIfcString(this.Database) + ","
                + this.ObjectPlacement.ToIfcString() + ","
                + this.Representation.ToIfcString() + ","
                + this.Tag.SelectToIfcString(this.Database) + ","
                + this.PredefinedType.ToIfcString()
                + ");";
        }

        /// <summary>
        /// Yields only the ids the base type reports, since PredefinedType carries no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // IfcRoot
            // IfcProduct
            // IfcElement
            // IfcBuiltElement
            // IfcCovering
            foreach (IfcId id in base.ReferencedIfcIds()) {
                yield return id;
            }
        }

        /// <summary>
        /// Recreates this covering in other, mapping its own id and each reference attribute
        /// through map and keeping the same GlobalId.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // IfcRoot
            var id = this.IfcId.IfcIdCopy(map); // in IfcRoot
            // IfcObjectDefinition
            // IfcProduct
            // IfcElement
            // IfcBuiltElement
            // IfcCovering
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map); // in IfcRoot
            var name_3 = Name.IfcIdCopy(map); // in IfcRoot
            var description_4 = Description.IfcIdCopy(map); // in IfcRoot
            var objectType_5 = ObjectType.IfcIdCopy(map); // in IfcObject
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map); // in IfcProduct
            var representation_7 =  Representation.IfcIdCopy(map); // in IfcProduct
            var tag_8 = Tag.IfcIdCopy(map); // in IfcElement
            // An enum entry has nothing to remap.
            var predefinedType_9 = PredefinedType; // in IfcCovering
            // Registration in other happens inside the public constructor; the new object is not
            // returned.
            new IfcCovering(other, id, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// True only for another IfcCovering with the same GlobalId and OwnerHistory whose content
        /// also matches.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcCovering x2) {
                if(this.GlobalId == x2.GlobalId && this.OwnerHistory == x2.OwnerHistory) {
                    return SameContent(x2);
                }
            }
            return false;
        }

        /// <summary>
        /// Ignores GlobalId and OwnerHistory, so two coverings with different GlobalIds can still
        /// share content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // ObjectPlacement and Representation are plain entry comparisons here, just as
            // ComputeContentHash adds them as plain entries.
            if (item != null && item is IfcCovering x2) {
                // IfcRoot
                // IfcObjectDefinition
                // IfcProduct
                // IfcElement
                // IfcBuiltElement
                // IfcCovering
                if( this.Name == x2.Name
                    && this.Description == x2.Description
                    && this.ObjectType == x2.ObjectType
                    && this.ObjectPlacement == x2.ObjectPlacement // in IfcProduct
                    && this.Representation == x2.Representation // in IfcProduct
                    && this.Tag == x2.Tag
                    && this.PredefinedType == x2.PredefinedType
                    ) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Covers the attributes SameContent compares, in the same order, leaving out GlobalId and
        /// OwnerHistory.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The Data flag goes in first and the enum value only when Data is Value, so every
            // unset entry contributes the same bytes.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
            return hash.Inverse;
        }

        //Deep equality functions
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Deep-hashes each reference attribute through Database, adds the enum the same way as
        /// ComputeContentHash, then folds in a hash of this object's add-on list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            // IfcRoot
            // IfcProduct
            // IfcElement
            // IfcBuiltElement
            // IfcCovering
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // A null addOns dictionary or a missing entry for this IfcId leaves thisAddOns null,
            // and that null list is hashed.
            var thisAddOns = (null != addOns) && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks attributes in DeepHash order and stops at the first difference, then compares
        /// both objects' add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // IfcRoot
            // IfcProduct
            // IfcElement
            // IfcBuiltElement
            // IfcCovering
            var x2 = item as IfcCovering;
            // Null or a different entity type is never deep-equal.
            if (x2 == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x2.Database, x2.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x2.Database, x2.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x2.Database, x2.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x2.Database, x2.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x2.Database, x2.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x2.Database, x2.Tag, itemAddOns)) return false;
            // PredefinedType has no references to follow, so the entries are compared directly.
            if (PredefinedType != x2.PredefinedType) return false;
            // Each object's add-on list is looked up in its own dictionary under its own IfcId,
            // since the two may belong to different databases.
            var thisList = (null != thisAddOns) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
            var itemList = (null != itemAddOns) && itemAddOns.TryGetValue(x2.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, x2.Database, itemList, itemAddOns, true);
        }

        //Inverse reference functions
        /// <summary>
        ///"IfcRelCoversSpaces" .RelatedCoverings. 
        /// </summary>
        public IEnumerable<IfcRelCoversSpaces> CoversSpaces { get {
            // Keeps each IfcRelCoversSpaces whose RelatedCoverings is set, non-null and contains
            // this IfcId; the query is deferred, so the full scan reruns every time the result is
            // enumerated.
            return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x).Where(x => ( x.RelatedCoverings.Data == DataEntry.Value && null != x.RelatedCoverings.Value && x.RelatedCoverings.Value.Contains(IfcId)));
        } }

        /// <summary>
        ///"IfcRelCoversBldgElements" .RelatedCoverings. 
        /// </summary>
        public IEnumerable<IfcRelCoversBldgElements> CoversElements { get {
            // Same deferred scan over IfcRelCoversBldgElements; an empty sequence means no such
            // relationship lists this covering.
            return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x).Where(x => ( x.RelatedCoverings.Data == DataEntry.Value && null != x.RelatedCoverings.Value && x.RelatedCoverings.Value.Contains(IfcId)));
        } }

    }
}
