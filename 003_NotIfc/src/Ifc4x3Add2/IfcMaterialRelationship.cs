/*
 * Models a material relationship as five Entry-wrapped attributes: name, description, a relating
 * material, a set of related materials, and a material expression. Instances come from three
 * places: the public constructor, which also registers the entity; Spawn, which reuses an existing
 * entity with equal content or allocates the next free id; and the import parser, which builds an
 * entity from positional string fields. The content hash combines all five attributes, and
 * SameContent compares the same attributes. The related-material set is handled through the
 * ExpressSet helpers in both. AddOnTo reports the related materials, and DeepHash and DeepEquals
 * leave that set out when they are called for an add-on.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Defines a relationship between a single relating material and a set of related materials.
    /// </summary>
    /// <remarks>
    ///  TypeName : IfcMaterialRelationship
    ///
    ///  Attributes :
    /// - name : optional, name of this relationship.
    /// - description : optional, information about this relationship.
    /// - relating_material : the material to which the related materials apply.
    /// - related_materials : set of materials that are related to the relating material.
    /// - material_expression : optional, expression describing the relationship.
    /// </remarks>
    public sealed class IfcMaterialRelationship : IfcResourceLevelRelationship
    {
        #region Attributes
        public readonly Entry<IfcId> RelatingMaterial;
        /// <summary>
        /// Set-valued attribute; hashing and comparison go through the ExpressSet helpers, never
        /// plain Entry equality, so two sets with matching content can compare equal.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedMaterials;
        public readonly Entry<IfcId> MaterialExpression;
        #endregion
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMaterialRelationship;
        }
        #region Constructor
        /// <summary>
        /// Constructor given id and all attributes
        /// The only reason this is public is that it is used in calls to Activator.CreateInstance in the import process
        /// </summary>
        public IfcMaterialRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> materialExpression_5) :
            this(database, id, name_1, description_2, relatingMaterial_3, relatedMaterials_4, materialExpression_5, ComputeContentHash(name_1, description_2, relatingMaterial_3, relatedMaterials_4, materialExpression_5))
        {
            // Registration happens only on this public path. The private constructor leaves the
            // instance unregistered, which Spawn needs for its lookup probe.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash so Spawn computes it once and reuses it for both the probe and
        /// the real entity.
        /// </summary>
        private IfcMaterialRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> materialExpression_5, uint contentHash) :
            base(database, id, name_1, description_2, contentHash)
        {
            RelatingMaterial = relatingMaterial_3;
            RelatedMaterials = relatedMaterials_4;
            MaterialExpression = materialExpression_5;
        }
        public static IfcMaterialRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> materialExpression_5)
        {
            uint hash = ComputeContentHash(name_1, description_2, relatingMaterial_3, relatedMaterials_4, materialExpression_5);
            // Builds a throwaway probe with a null database and IfcId.Null. It is never passed to
            // AddToDatabase and exists only so the database can look up entities with the same
            // content.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcMaterialRelationship(null, IfcId.Null, name_1, description_2, relatingMaterial_3, relatedMaterials_4, materialExpression_5, hash));
            // When matches exist, the one with the smallest Id wins; for example, matches 12 and 7
            // return the object with id 7.
            if (existing != null) return (IfcMaterialRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The new id is one past the database's current maximum, e.g. 40 gives 41. The private
            // constructor does not register, so AddToDatabase is called explicitly on the next
            // line.
            IfcMaterialRelationship entity = new IfcMaterialRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingMaterial_3, relatedMaterials_4, materialExpression_5, hash);
            entity.AddToDatabase();
            return entity;
        }
        public static (bool, IfcBase) TryMaterialRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            string str;
            bool success = true;
            // Fields missing from the end of the data list are parsed as "$", the STEP notation
            // for an unset value, so short records still yield all five attributes.
            str = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> Name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMaterialRelationship) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                Name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> Description_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMaterialRelationship) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                Description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> RelatingMaterial_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMaterialRelationship) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                RelatingMaterial_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> RelatedMaterials_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMaterialRelationship) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // The fallback holds ImportIO.EmptyIfcIdCollection instead of a null collection.
                RelatedMaterials_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> MaterialExpression_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMaterialRelationship) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                MaterialExpression_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The entity is created and registered through the public constructor even when
            // success is false; the flag tells the caller whether any field fell back to Null.
            return (success, new IfcMaterialRelationship(database, id, Name_1, Description_2, RelatingMaterial_3, RelatedMaterials_4, MaterialExpression_5));
        }
        #endregion
        #region Operators
        public override string ToString()
        {
            // Name, Description and MaterialExpression are written with the database-aware
            // SelectToIfcString, while RelatingMaterial and RelatedMaterials use plain
            // ToIfcString. Attribute order matches the parser's field positions 0 to 4.
            return ImportIO.ToIfcString(IfcId) + "= " + "IFCMATERIALRELATIONSHIP(" + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + ImportIO.ToIfcString(this.RelatingMaterial) + "," + ImportIO.ToIfcString(this.RelatedMaterials) + "," + ImportIO.SelectToIfcString(this.MaterialExpression, this.Database) + ");";
        }
        /// <summary>
        /// Returns all IfcId that are referenced by this entity.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first. After them, an id is yielded only when its entry holds a
            // Value and the id is not null, and null ids inside the related set are filtered out.
            foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
            if (RelatingMaterial.Data == DataEntry.Value && !RelatingMaterial.Value.IsNull)
                yield return RelatingMaterial.Value;
            if (RelatedMaterials.Data == DataEntry.Value && RelatedMaterials.Value != null)
                foreach (IfcId materialId in RelatedMaterials.Value.Where(id => !id.IsNull))
                    yield return materialId;
            if (MaterialExpression.Data == DataEntry.Value && !MaterialExpression.Value.IsNull)
                yield return MaterialExpression.Value;
        }
        /// <summary>
        /// This function performs a deep copy of this entity into another database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this entity's own, is translated through map. The copy is built
            // with the public constructor, so it registers itself in other.
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> newName_1 = this.Name.IfcIdCopy(map);
            Entry<IfcId> newDescription_2 = this.Description.IfcIdCopy(map);
            Entry<IfcId> newRelatingMaterial_3 = this.RelatingMaterial.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newRelatedMaterials_4 = this.RelatedMaterials.IfcIdCopy(map);
            Entry<IfcId> newMaterialExpression_5 = this.MaterialExpression.IfcIdCopy(map);
            new IfcMaterialRelationship(other, newId, newName_1, newDescription_2, newRelatingMaterial_3, newRelatedMaterials_4, newMaterialExpression_5);
        }
        /// <summary>
        /// Compares this instance with another instance excluding IfcId
        /// (e.g. equal values for all attributes, not the entity name)
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Delegates entirely to SameContent, so both comparisons always agree.
            return SameContent(item);
        }
        /// <summary>
        /// Compares this instance with another instance excluding IfcId
        /// (e.g. equal values for all attributes, not the entity name)
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcMaterialRelationship other)) return false;
            // The single-valued attributes use the Entry inequality operator, while the set on the
            // next lines uses content comparison.
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (RelatingMaterial != other.RelatingMaterial) return false;
            if (!RelatedMaterials.ContentEqualsExpressSet(other.RelatedMaterials)) return false;
            return (MaterialExpression == other.MaterialExpression);
        }
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> materialExpression_5)
        {
            // Keep the attributes fed here matching those compared in SameContent, so that
            // instances SameContent treats as equal produce the same hash. The set goes through
            // AddExpressSet to match ContentEqualsExpressSet.
            Crc32 crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(description_2);
            crc32.Add(relatingMaterial_3);
            crc32.AddExpressSet(relatedMaterials_4);
            crc32.Add(materialExpression_5);
            return crc32.Inverse;
        }
        /// <summary>
        /// Returns all IfcId that references this entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns the non-null related material ids. When the entry is not a Value or its
            // collection is null, the result is empty.
            if (RelatedMaterials.Data == DataEntry.Value && RelatedMaterials.Value != null)
                return RelatedMaterials.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Compute a Hash that represent the content of the this entity, including any contained sub entities
        /// </summary>
        /// <returns></returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, RelatingMaterial, addOns);
            // Skipped when called as an add-on, because these ids are exactly the entities AddOnTo
            // reports this one as attached to.
            if (!callAsAddOn) crc32.AddDeepHashExpressSet(Database, RelatedMaterials, addOns);
            crc32.AddDeepHash(Database, MaterialExpression, addOns);
            // Finds the add-ons attached to this entity. A null dictionary or a missing key yields
            // a null list, which is then hashed as this entity's add-on set.
            List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aoThis) ? aoThis : null;
            crc32.Add(Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Compares if two entities have the same content, including any contained sub entities
        /// Data in the databases should be deep loaded before calling this function
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcMaterialRelationship other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatingMaterial, thisAddOns, other.Database, other.RelatingMaterial, itemAddOns)) return false;
            // Mirrors the skip in DeepHash, so hash and equality treat the related set the same
            // way in add-on calls.
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedMaterials, thisAddOns, other.Database, other.RelatedMaterials, itemAddOns)) return false;
            if (!Database.DeepEquals(MaterialExpression, thisAddOns, other.Database, other.MaterialExpression, itemAddOns)) return false;
            // Each side's add-ons are looked up under its own IfcId, and a missing entry becomes
            // null on that side only.
            List<IfcId> addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> aoThis) ? aoThis : null;
            List<IfcId> addOnsOfOther = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> aoItem) ? aoItem : null;
            // The final result compares both add-on lists as sets across the two databases, with
            // the add-on flag set to true for the nested comparison.
            return Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, other.Database, addOnsOfOther, itemAddOns, true);
        }
        #endregion
    }
}
