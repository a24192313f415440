/*
 * Models a material constituent set entity with a name, a description and an ordered collection of
 * constituent ids, and handles it inside an IfcDatabase. GetMaterialConstituents resolves the ids
 * through the database and keeps only objects that implement IMaterialConstituent. Objects are
 * created by the self-registering public constructor or by Spawn, which reuses an existing set
 * with equal content. Its content hash and SameContent treat the constituents with the ExpressSet
 * helpers. Parsing, serialization, reference listing, copying and deep comparison follow the same
 * field order throughout.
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
    /// Immutable after construction, so its content hash stays valid for the lifetime of the
    /// object.
    /// </summary>
    [Serializable]
    public sealed class IfcMaterialConstituentSet : IfcMaterialDefinition, IMaterialConstituentSet
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        /// <summary>
        /// Constituent ids; IfcMaterialConstituent.ToMaterialConstituentSet searches this
        /// collection to find the sets that contain a given constituent.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> MaterialConstituents;
        public override IfcClassId ClassId() { return IfcClassId.IfcMaterialConstituentSet; }
        public string GetName { get { if (Name.Data != DataEntry.Value) { return null; } return Database.GetString(Name.Value); } }
        public string GetDescription { get { if (Description.Data != DataEntry.Value) { return null; } return Database.GetString(Description.Value); } }
        /// <summary>
        /// Returns null when the entry is unset; otherwise the sequence is lazily evaluated and any
        /// id resolving to an object that is not a constituent is silently dropped.
        /// </summary>
        public IEnumerable<IMaterialConstituent> GetMaterialConstituents { get { if (MaterialConstituents.Data != DataEntry.Value) { return null; } return MaterialConstituents.Value.Select(Database.GetObject).OfType<IMaterialConstituent>(); } }
        /// <summary>
        /// Computes the content hash and registers the object in the database as part of
        /// construction.
        /// </summary>
        public IfcMaterialConstituentSet(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialConstituents_3) : this(database, id, name_1, description_2, materialConstituents_3, ComputeContentHash(name_1, description_2, materialConstituents_3)) { AddToDatabase(); }
        IfcMaterialConstituentSet(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialConstituents_3, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1; Description = description_2; MaterialConstituents = materialConstituents_3;
        }
        /// <summary>
        /// Deduplicating factory: returns an existing set with the same content or adds a new one.
        /// </summary>
        public static IfcMaterialConstituentSet Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialConstituents_3)
        {
            var contentHash = ComputeContentHash(name_1, description_2, materialConstituents_3);
            // The probe has no database and a null id; it only supplies content and hash for the
            // lookup.
            var candidates = db.ExistingIfcId(new IfcMaterialConstituentSet(null, IfcId.Null, name_1, description_2, materialConstituents_3, contentHash));
            if (candidates != null)
            {
                return (IfcMaterialConstituentSet)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            }
            // When nothing matches, the new set gets one above the largest id in use and is added
            // explicitly, because the private constructor does not add it.
            var newObject = new IfcMaterialConstituentSet(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, materialConstituents_3, contentHash); newObject.AddToDatabase();
            return newObject;
        }
        /// <summary>
        /// Reads name, description and constituents by position; missing trailing parameters
        /// default to "$" and failures are logged and replaced with unset entries.
        /// </summary>
        public static (bool success, IfcBase value) TryMaterialConstituentSetFromIfcString(IfcDatabase database, IfcId id, QGuid hash, List<string> data)
        {
            var allReadsSucceeded = true;
            var numParametersParsed = 0;
            var s_name = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_name, out Entry<IfcId> name))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituentSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_name); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s_description = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_description, out Entry<IfcId> description))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituentSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_description); description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s_materialConstituents = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            // Unlike the classification list in IfcMaterialClassificationRelationship, this
            // collection is read with plain TryFromIfcString.
            if (!ImportIO.TryFromIfcString(s_materialConstituents, out Entry<ReadOnlyCollection<IfcId>> materialConstituents))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituentSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_materialConstituents); materialConstituents = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The object is always created and added; the flag is false if any of the three reads
            // failed.
            return (allReadsSucceeded, new IfcMaterialConstituentSet(database, id, name, description, materialConstituents));
        }
        /// <summary>
        /// Fields are written in the order the parser expects, with the constituents written as a
        /// plain id collection.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALCONSTITUENTSET("
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.ToIfcString(MaterialConstituents) + ");";
        }
        /// <summary>
        /// Lists name and description ids when set and non-null, then every non-null constituent
        /// id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull)
                {
                    yield return Name.Value;
                }
            }
            if (Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if (!id.IsNull)
                {
                    yield return Description.Value;
                }
            }
            // An unset entry or a null collection yields nothing, and null ids inside the
            // collection are skipped.
            if (MaterialConstituents.Data == DataEntry.Value && MaterialConstituents.Value != null) foreach (var id in MaterialConstituents.Value.Where(id => !id.IsNull)) { yield return id; }
        }
        /// <summary>
        /// Remaps the own id, the string ids and each constituent id through map, then builds the
        /// copy in the other database, where the constructor adds it.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id0 = IfcId.IfcIdCopy(map);
            var name1_ = Name.IfcIdCopy(map);
            var description2_ = Description.IfcIdCopy(map);
            var materialConstituents3_ = MaterialConstituents.IfcIdCopy(map);
            new IfcMaterialConstituentSet(other, id0, name1_, description2_, materialConstituents3_);
        }
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        /// <summary>
        /// Name and description are compared directly; constituents use the set comparison that
        /// matches AddExpressSet in the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcMaterialConstituentSet;
            return item != null
                && other != null
                && Name == other.Name
                && Description == other.Description
                && MaterialConstituents.ContentEqualsExpressSet(other.MaterialConstituents);
        }
        /// <summary>
        /// CRC32 over name, description and the constituent collection in that order.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialConstituents_3)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, description_2);
            crc32.AddExpressSet(materialConstituents_3);
            return crc32.Inverse;
        }
        /// <summary>
        /// A constituent set is never an add-on to another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// No field is skipped in add-on mode, so callAsAddOn has no effect on this hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, MaterialConstituents, addOns);
            List<IfcId> addOns_ = null;
            // The set's own add-on list, found by its id, is folded into the hash; null is used
            // when it has none.
            var hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out addOns_);
            crc32.Add(Database.DeepHashExpressSet(hasAddOns ? addOns_ : null, addOns, true));

            return crc32.Inverse;
        }
        /// <summary>
        /// Checks type, then deep-compares name, description and constituents across the two
        /// databases before comparing add-ons.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcMaterialConstituentSet; if (other == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            // Constituents are compared with the set helper, consistent with AddDeepHashExpressSet
            // in DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.MaterialConstituents, thisAddOns, other.Database, other.MaterialConstituents, itemAddOns)) return false;
            List<IfcId> addOns = null;
            var hasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOns);
            List<IfcId> itemAddOns_ = null;
            var itemHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOns_);
            // Each side's add-on list is taken from its own dictionary under its own id; a missing
            // list is passed as null.
            return Database.DeepEqualsExpressSet(hasAddOns ? addOns : null, thisAddOns, other.Database, itemHasAddOns ? itemAddOns_ : null, itemAddOns, true);
        }
    }
}
