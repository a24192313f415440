/*
 * Models a relationship entity that ties a set of classification ids to one classified material id
 * and handles it inside an IfcDatabase. An object enters a database in one of two ways. The public
 * constructor, used by the STEP parser and by AddCopyTo, adds itself at once. Spawn first looks
 * for an existing object with the same content and reuses it. A CRC32 content hash and SameContent
 * support that duplicate lookup, while ToString, ReferencedIfcIds and AddOnTo expose the STEP line
 * and outgoing links, and DeepHash and DeepEquals compare objects by following references and
 * add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Obtevia.Utils;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed entity whose two fields are fixed at construction; content-based hashing and equality
    /// depend on them never changing afterwards.
    /// </summary>
    [Serializable]
    public sealed class IfcMaterialClassificationRelationship : IfcBase
    {
        /// <summary>
        /// Collection of classification ids; its Entry state tells whether the value is set, and
        /// only the Value state is treated as holding ids.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> MaterialClassifications;
        /// <summary>
        /// Id of the material being classified; when set, it is also the object this relationship
        /// attaches to as an add-on.
        /// </summary>
        public readonly Entry<IfcId> ClassifiedMaterial;
        public override IfcClassId ClassId() { return IfcClassId.IfcMaterialClassificationRelationship; }
        /// <summary>
        /// Computes the content hash from the given fields and registers the new object in the
        /// database, so constructing one has the side effect of adding it.
        /// </summary>
        public IfcMaterialClassificationRelationship(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2) : this(database, id, materialClassifications_1, classifiedMaterial_2, ComputeContentHash(materialClassifications_1, classifiedMaterial_2)) { AddToDatabase(); }
        /// <summary>
        /// Stores the fields without adding to any database; Spawn uses this to build a throwaway
        /// probe with a null database and IfcId.Null.
        /// </summary>
        IfcMaterialClassificationRelationship(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2, uint contentHash) : base(database, id, contentHash)
        {
            MaterialClassifications = materialClassifications_1; ClassifiedMaterial = classifiedMaterial_2;
        }
        /// <summary>
        /// Returns an existing object with equal content if the database has one, otherwise creates
        /// and registers a new one with a fresh id.
        /// </summary>
        public static IfcMaterialClassificationRelationship Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2)
        {
            var contentHash = ComputeContentHash(materialClassifications_1, classifiedMaterial_2);
            // The probe object only carries the content and hash for ExistingIfcId to match
            // against; it is never added to the database.
            var candidates = db.ExistingIfcId(new IfcMaterialClassificationRelationship(null, IfcId.Null, materialClassifications_1, classifiedMaterial_2, contentHash));
            if (candidates != null)
            {
                // Several matches can exist; the lowest id wins, so for candidates with ids 12 and
                // 7 the object with id 7 is returned.
                return (IfcMaterialClassificationRelationship)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            }
            // New ids follow the current maximum, so if MaxIfcId returns 40 the new object gets id
            // 41.
            var newObject = new IfcMaterialClassificationRelationship(db, new IfcId(db.MaxIfcId() + 1), materialClassifications_1, classifiedMaterial_2, contentHash); newObject.AddToDatabase();
            return newObject;
        }
        /// <summary>
        /// Parses the positional STEP parameters in order and always builds and registers an
        /// object, even when a parameter fails to parse.
        /// </summary>
        public static (bool success, IfcBase value) TryMaterialClassificationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid hash, List<string> data)
        {
            var allReadsSucceeded = true;
            var numParametersParsed = 0;
            // A missing trailing parameter is read as "$", so a line with only one parameter still
            // yields a value for ClassifiedMaterial.
            var s_materialClassifications = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TrySelectFromIfcString(s_materialClassifications, database, out Entry<ReadOnlyCollection<IfcId>> materialClassifications))
            {
                // On a parse error the message is logged, the success flag is cleared and the
                // field becomes an unset Null entry, so parsing continues with the next parameter.
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s_materialClassifications); materialClassifications = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var s_classifiedMaterial = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_classifiedMaterial, out Entry<IfcId> classifiedMaterial))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialClassificationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_classifiedMaterial); classifiedMaterial = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The returned flag is false if any read failed, but the object is still returned and
            // already added to the database.
            return (allReadsSucceeded, new IfcMaterialClassificationRelationship(database, id, materialClassifications, classifiedMaterial));
        }
        /// <summary>
        /// Writes the STEP line with fields in the same order the parser reads them, so the output
        /// can be parsed back.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALCLASSIFICATIONRELATIONSHIP("
            + ImportIO.SelectToIfcString(MaterialClassifications, Database) + ","
            + ImportIO.ToIfcString(ClassifiedMaterial) + ");";
        }
        /// <summary>
        /// Yields classification ids first, then the classified material, skipping unset entries
        /// and null ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (MaterialClassifications.Data == DataEntry.Value && MaterialClassifications.Value != null) foreach (var id in MaterialClassifications.Value.Where(id => !id.IsNull)) { yield return id; }
            if (ClassifiedMaterial.Data == DataEntry.Value)
            {
                var id = ClassifiedMaterial.Value;
                if (!id.IsNull)
                {
                    yield return ClassifiedMaterial.Value;
                }
            }
        }
        /// <summary>
        /// Maps this object's id and every referenced id through map, then builds the copy in the
        /// other database; the public constructor adds it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id0 = IfcId.IfcIdCopy(map);
            var materialClassifications1_ = MaterialClassifications.IfcIdCopy(map);
            var classifiedMaterial2_ = ClassifiedMaterial.IfcIdCopy(map);
            new IfcMaterialClassificationRelationship(other, id0, materialClassifications1_, classifiedMaterial2_);
        }
        /// <summary>
        /// No separate data comparison is done; this is the same as SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        /// <summary>
        /// The classifications use the set comparison that matches AddExpressSet in
        /// ComputeContentHash, so objects equal here also hash equal; the material id is compared
        /// directly.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcMaterialClassificationRelationship;
            return item != null
                && other != null
                && MaterialClassifications.ContentEqualsExpressSet(other.MaterialClassifications)
                && ClassifiedMaterial == other.ClassifiedMaterial;
        }
        /// <summary>
        /// CRC32 over the fields in declaration order; Spawn and the constructors both use it, so
        /// the two must stay in step with SameContent.
        /// </summary>
        static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2)
        {
            var crc32 = new Crc32();
            crc32.AddExpressSet(materialClassifications_1);
            ImportIO.Add(crc32, classifiedMaterial_2);
            return crc32.Inverse;
        }
        /// <summary>
        /// Marks this relationship as an add-on of its classified material; with no material set it
        /// attaches to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (ClassifiedMaterial.Data == DataEntry.Value) { var id = ClassifiedMaterial.Value; if (!id.IsNull) { return new[] { ClassifiedMaterial.Value }; } }
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Builds a hash that follows referenced objects and add-ons rather than raw ids, so equal
        /// structures in different databases can hash the same.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, MaterialClassifications, addOns);
            // When hashed as an add-on, the material it attaches to is left out, so only the
            // classifications contribute.
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHash(crc32, Database, ClassifiedMaterial, addOns);
            }
            List<IfcId> addOns_ = null;
            // Add-ons attached to this object, looked up by its own id, are folded into the hash;
            // with none, null is passed.
            var hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out addOns_);
            crc32.Add(Database.DeepHashExpressSet(hasAddOns ? addOns_ : null, addOns, true));

            return crc32.Inverse;
        }
        /// <summary>
        /// Structural equality across two databases, checked field by field and then over each
        /// side's own add-on list.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcMaterialClassificationRelationship; if (other == null) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.MaterialClassifications, thisAddOns, other.Database, other.MaterialClassifications, itemAddOns)) return false;
            // The material comparison is skipped in add-on mode, matching the same skip in
            // DeepHash.
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, this.ClassifiedMaterial, thisAddOns, other.Database, other.ClassifiedMaterial, itemAddOns)) return false;
            List<IfcId> addOns = null;
            var hasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOns);
            List<IfcId> itemAddOns_ = null;
            var itemHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOns_);
            // Both objects must also carry equivalent add-ons, each looked up in its own
            // dictionary by its own id.
            return Database.DeepEqualsExpressSet(hasAddOns ? addOns : null, thisAddOns, other.Database, itemHasAddOns ? itemAddOns_ : null, itemAddOns, true);
        }
    }
}
