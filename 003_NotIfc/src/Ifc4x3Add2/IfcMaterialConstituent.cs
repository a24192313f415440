/*
 * Models a material constituent entity holding a name, description and category, each stored as an
 * id of a string in the database, plus a material id and a numeric fraction. Typed getters resolve
 * those ids through the database and return null, or 0 for the fraction, when a field is unset.
 * Creation goes through the self-registering public constructor or the deduplicating Spawn, and
 * STEP parsing, serialization, id mapping for copies, a CRC32 content hash and deep structural
 * comparison follow one pattern. ToMaterialConstituentSet finds the constituent sets that list
 * this object by scanning every IfcMaterialConstituentSet in the database on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.Utils;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Immutable after construction; the content hash passed to the base class is computed once
    /// from these fields.
    /// </summary>
    [Serializable]
    public sealed class IfcMaterialConstituent : IfcMaterialDefinition, IMaterialConstituent
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        /// <summary>
        /// Material is a reference to another entity, while Fraction is a plain number and takes no
        /// part in id mapping or reference listing.
        /// </summary>
        public readonly Entry<IfcId> Material;
        public readonly Entry<double> Fraction;
        public readonly Entry<IfcId> Category;
        public override IfcClassId ClassId() { return IfcClassId.IfcMaterialConstituent; }
        /// <summary>
        /// Name, description and category hold string ids, so the getters look the text up through
        /// Database.GetString and return null when the entry is unset.
        /// </summary>
        public string GetName { get { if (Name.Data != DataEntry.Value) { return null; } return Database.GetString(Name.Value); } }
        public string GetDescription { get { if (Description.Data != DataEntry.Value) { return null; } return Database.GetString(Description.Value); } }
        public string GetCategory { get { if (Category.Data != DataEntry.Value) { return null; } return Database.GetString(Category.Value); } }
        /// <summary>
        /// Returns null both when the entry is unset and when the referenced object does not
        /// implement IMaterial.
        /// </summary>
        public IMaterial GetMaterial { get { if (Material.Data != DataEntry.Value) { return null; } return Database.GetObject(Material.Value) as IMaterial; } }
        /// <summary>
        /// An unset fraction reads as 0, so callers cannot tell it apart from an explicit zero
        /// through this getter.
        /// </summary>
        public double GetFraction { get { if (Fraction.Data != DataEntry.Value) { return 0; } return Fraction.Value; } }
        /// <summary>
        /// Computes the content hash and adds the object to the database, so every use of this
        /// constructor registers an object.
        /// </summary>
        public IfcMaterialConstituent(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<double> fraction_4, Entry<IfcId> category_5) : this(database, id, name_1, description_2, material_3, fraction_4, category_5, ComputeContentHash(name_1, description_2, material_3, fraction_4, category_5)) { AddToDatabase(); }
        /// <summary>
        /// Does not touch the database; Spawn calls it with a null database to build a lookup
        /// probe, and again to build the new object before adding it.
        /// </summary>
        IfcMaterialConstituent(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<double> fraction_4, Entry<IfcId> category_5, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1; Description = description_2; Material = material_3; Fraction = fraction_4; Category = category_5;
        }
        /// <summary>
        /// Reuses an existing constituent with equal content or adds a new one with the next free
        /// id.
        /// </summary>
        public static IfcMaterialConstituent Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<double> fraction_4, Entry<IfcId> category_5)
        {
            var contentHash = ComputeContentHash(name_1, description_2, material_3, fraction_4, category_5);
            // ExistingIfcId matches on the probe's content and hash; a null result means nothing
            // matches.
            var candidates = db.ExistingIfcId(new IfcMaterialConstituent(null, IfcId.Null, name_1, description_2, material_3, fraction_4, category_5, contentHash));
            if (candidates != null)
            {
                // When several objects match, the one with the smallest id is returned.
                return (IfcMaterialConstituent)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum, e.g. 41 when the largest id is 40.
            var newObject = new IfcMaterialConstituent(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, material_3, fraction_4, category_5, contentHash); newObject.AddToDatabase();
            return newObject;
        }
        /// <summary>
        /// Reads five positional parameters in order; any parameter past the end of data is treated
        /// as "$".
        /// </summary>
        public static (bool success, IfcBase value) TryMaterialConstituentFromIfcString(IfcDatabase database, IfcId id, QGuid hash, List<string> data)
        {
            var allReadsSucceeded = true;
            var numParametersParsed = 0;
            // The index is bumped after every read, whatever the result, so a failure never shifts
            // later parameters.
            var s_name = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_name, out Entry<IfcId> name))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_name); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s_description = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_description, out Entry<IfcId> description))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_description); description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s_material = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_material, out Entry<IfcId> material))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_material); material = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var s_fraction = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_fraction, out Entry<double> fraction))
            {
                // A bad fraction is logged and replaced by an unset entry holding 0.0, which
                // GetFraction then reports as 0.
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s_fraction); fraction = new Entry<double>(DataEntry.Null, 0.0);
            }
            var s_category = numParametersParsed < data.Count ? data[numParametersParsed] : "$"; numParametersParsed++;
            if (!ImportIO.TryFromIfcString(s_category, out Entry<IfcId> category))
            {
                allReadsSucceeded = false; Messages.Handle(Messages.Type.Error, "IfcMaterialConstituent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_category); category = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered even if some reads failed; the flag only reports
            // whether every field parsed.
            return (allReadsSucceeded, new IfcMaterialConstituent(database, id, name, description, material, fraction, category));
        }
        /// <summary>
        /// Name, description and category are written with SelectToIfcString, while Material and
        /// Fraction use plain ToIfcString; the order matches the parser.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALCONSTITUENT("
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.ToIfcString(Material) + ","
            + ImportIO.ToIfcString(Fraction) + ","
            + ImportIO.SelectToIfcString(Category, Database) + ");";
        }
        /// <summary>
        /// Yields the set, non-null ids of name, description, material and category in that order;
        /// the fraction is not an id and is never listed.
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
            if (Material.Data == DataEntry.Value)
            {
                var id = Material.Value;
                if (!id.IsNull)
                {
                    yield return Material.Value;
                }
            }
            if (Category.Data == DataEntry.Value)
            {
                var id = Category.Value;
                if (!id.IsNull)
                {
                    yield return Category.Value;
                }
            }
        }
        /// <summary>
        /// Every id-valued field is remapped through map and the copy is added to the other
        /// database by the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id0 = IfcId.IfcIdCopy(map);
            var name1_ = Name.IfcIdCopy(map);
            var description2_ = Description.IfcIdCopy(map);
            var material3_ = Material.IfcIdCopy(map);
            // The fraction is a value, not a reference, so it is copied unchanged.
            var fraction4_ = Fraction;
            var category5_ = Category.IfcIdCopy(map);
            new IfcMaterialConstituent(other, id0, name1_, description2_, material3_, fraction4_, category5_);
        }
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        /// <summary>
        /// Exact comparison of all five fields, including the fraction as a double; SameData
        /// delegates here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcMaterialConstituent;
            return item != null
                && other != null
                && Name == other.Name
                && Description == other.Description
                && Material == other.Material
                && Fraction == other.Fraction
                && Category == other.Category;
        }
        /// <summary>
        /// CRC32 over the five fields in declaration order, consistent with the fields SameContent
        /// compares.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<double> fraction_4, Entry<IfcId> category_5)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, description_2);
            ImportIO.Add(crc32, material_3);
            ImportIO.Add(crc32, fraction_4);
            ImportIO.Add(crc32, category_5);
            return crc32.Inverse;
        }
        /// <summary>
        /// A constituent never attaches to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Referenced fields are hashed by following their targets, while the fraction is hashed by
        /// value; callAsAddOn changes nothing here because no field is skipped.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Material, addOns);
            // Fraction carries no reference, so it is hashed with the same routine
            // ComputeContentHash uses.
            ImportIO.Add(crc32, Fraction);
            ImportDeepComparison.AddDeepHash(crc32, Database, Category, addOns);
            // Folds in the deep hash of any add-ons attached to this object, or of null when it
            // has none.
            List<IfcId> addOns_ = null;
            var hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out addOns_);
            crc32.Add(Database.DeepHashExpressSet(hasAddOns ? addOns_ : null, addOns, true));

            return crc32.Inverse;
        }
        /// <summary>
        /// Returns false for null or a different type, then compares each field across the two
        /// databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcMaterialConstituent; if (other == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Material, thisAddOns, other.Database, other.Material, itemAddOns)) return false;
            // Fraction is compared by exact value, as DeepHash hashes it by value.
            if (this.Fraction != other.Fraction) return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Category, thisAddOns, other.Database, other.Category, itemAddOns)) return false;
            List<IfcId> addOns = null;
            var hasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOns);
            List<IfcId> itemAddOns_ = null;
            var itemHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOns_);
            // Finishes by comparing the add-on lists recorded for each object under its own id.
            return Database.DeepEqualsExpressSet(hasAddOns ? addOns : null, thisAddOns, other.Database, itemHasAddOns ? itemAddOns_ : null, itemAddOns, true);
        }

        //---- UNQUALIFIED INVERSE PROPERTIES --------------------------------------------------
        public IEnumerable<IfcMaterialConstituentSet> ToMaterialConstituentSet { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialConstituentSet).Select(x => (IfcMaterialConstituentSet)x).Where(x => x.MaterialConstituents.Data == DataEntry.Value && x.MaterialConstituents.Value != null && x.MaterialConstituents.Value.Contains(IfcId)); } }
    }
}
