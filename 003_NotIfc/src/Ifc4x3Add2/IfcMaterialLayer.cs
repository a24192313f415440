/*
 * Models one layer of a material: an optional material reference, a thickness, a ventilation flag,
 * three string-valued ids and a priority. The Get accessors resolve Name, Description and Category
 * to strings through the database, and Material to an IMaterial object. Creation follows the
 * pattern of the other entities: the public constructor registers, Spawn reuses a content-equal
 * entity, and the parser builds from STEP attribute strings. The class is not sealed, so the
 * equality methods also require the other object's class id to be exactly IfcMaterialLayer.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcMaterialLayer : IfcMaterialDefinition, IMaterialLayer, IMaterialDefinition, IMaterialSelect
    {
        public readonly Entry<IfcId> Material;
        /// <summary>
        /// A plain value, not an id, so it is copied and compared as is.
        /// </summary>
        public readonly Entry<double> LayerThickness;
        /// <summary>
        /// A three-valued flag; GetIsVentilated maps it to bool?.
        /// </summary>
        public readonly Entry<LOGICAL> IsVentilated;
        /// <summary>
        /// Id of a string held in the database, which GetName resolves.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> Category;
        public readonly Entry<int> Priority;

        public override IfcClassId ClassId() { return IfcClassId.IfcMaterialLayer; }

        // NEW

        public IfcMaterialLayer(IfcDatabase database, IfcId id, Entry<IfcId> material_1,
            Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6,
            Entry<int> priority_7) : this(database, id, material_1, 
              layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7 , 
              ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7))
        {
            // The protected constructor does not register, so Spawn's probe, and any subclass
            // building through it, are not added to the database there.
            AddToDatabase(); // only for final instance
        }
        /// <summary>
        /// Takes the hash as an argument rather than computing it, so the caller decides what it
        /// covers; the public constructor and Spawn use ComputeContentHash.
        /// </summary>
        protected IfcMaterialLayer(IfcDatabase database, IfcId id, Entry<IfcId> material_1, 
            Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, 
            Entry<int> priority_7, uint contentHash) : base(database, id, contentHash)
        {
            Material = material_1;
            LayerThickness = layerThickness_2;
            IsVentilated = isVentilated_3;
            Name = name_4;
            Description = description_5;
            Category = category_6;
            Priority = priority_7;
        }

        // INTERFACE

        public string GetName { get { if (Name.Data != DataEntry.Value) return null; return Database.GetString(Name.Value); } }
        public string GetDescription { get { if (Description.Data != DataEntry.Value) return null; return Database.GetString(Description.Value); } }
        public string GetCategory { get { if (Category.Data != DataEntry.Value) return null; return Database.GetString(Category.Value); } }
        /// <summary>
        /// Returns null both when Material is unset and when the referenced object is not an
        /// IMaterial, because of the as cast.
        /// </summary>
        public IMaterial GetMaterial { get { if (Material.Data != DataEntry.Value) return null; return Database.GetObject(Material.Value) as IMaterial; } }
        /// <summary>
        /// An unset thickness reads as 0.0, so this accessor cannot tell it apart from an explicit
        /// zero.
        /// </summary>
        public double GetLayerThickness { get { if (LayerThickness.Data != DataEntry.Value) return 0.0; return LayerThickness.Value; } }
        public bool? GetIsVentilated
        {
            get
            {
                // Unset gives null, FALSE and TRUE map directly, and any other LOGICAL value also
                // gives null.
                if (IsVentilated.Data != DataEntry.Value) return null;
                var q = IsVentilated.Value;
                switch (q)
                {
                    case LOGICAL.FALSE: return false;
                    case LOGICAL.TRUE: return true;
                }
                return null;
            }
        }
        public int? GetPriority
        {
            get
            {
                // Unset gives null rather than 0, unlike GetLayerThickness.
                if (Priority.Data != DataEntry.Value) return null;
                return Priority.Value;
            }
        }

        // SPAWN

        static public IfcMaterialLayer Spawn(IfcDatabase db,
            Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, 
            Entry<int> priority_7)
        {
            uint hash = ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7);
            // A probe with no database and a null id, matched by content against stored entities;
            // the protected constructor keeps it out of the database.
            var collection = db.ExistingIfcId(new IfcMaterialLayer(null, IfcId.Null, 
                material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, 
                priority_7, hash));
            if (collection != null)
            {
                // When several stored entities match, the smallest id wins.
                return (IfcMaterialLayer)db.GetObject(new IfcId(collection.Select(x => x.Id).Min()));
            }
            // The new id is the current maximum plus one, e.g. 8 after 7.
            var entity = new IfcMaterialLayer(db, new IfcId(db.MaxIfcId() + 1), 
                material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, 
                hash);
            entity.AddToDatabase(); // only for final instance
            return entity;
        }

        // MISC

        static public (bool, IfcBase) TryMaterialLayerFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            // Seven attributes are read in STEP order, and each missing position counts as "$". A
            // failed parse is reported, clears good and is replaced by a Null entry with a default
            // value (a null id, 0.0, LOGICAL.NULL or 0). The entity is still created through the
            // registering constructor.
            var good = true;

            string p0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(p0, out Entry<IfcId> p0t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p0}"); p0t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string p1 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(p1, out Entry<double> p1t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {p1}"); p1t = new Entry<double>(DataEntry.Null, 0.0); }
            string p2 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(p2, out Entry<LOGICAL> p2t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {p2}"); p2t = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            string p3 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(p3, out Entry<IfcId> p3t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p3}"); p3t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string p4 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(p4, out Entry<IfcId> p4t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p4}"); p4t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string p5 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(p5, out Entry<IfcId> p5t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p5}"); p5t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string p6 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(p6, out Entry<int> p6t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {p6}"); p6t = new Entry<int>(DataEntry.Null, 0); }
            return (good, new IfcMaterialLayer(database, id, p0t, p1t, p2t, p3t, p4t, p5t, p6t));
        }

        public override string ToString()
        {
            // The attribute order matches the parser; the three string ids use SelectToIfcString,
            // which is given the database.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCMATERIALLAYER({ImportIO.ToIfcString(Material)},{ImportIO.ToIfcString(LayerThickness)},{ImportIO.ToIfcString(IsVentilated)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(Category, Database)},{ImportIO.ToIfcString(Priority)});";
        }

        /// <summary>
        /// Lists only the four id attributes that are set and not null. Thickness, flag and
        /// priority hold values, and the base yields nothing, so the base is not called.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Material.Data == DataEntry.Value)
            {
                var id = Material.Value;
                if (!id.IsNull) yield return Material.Value;
            }
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull) yield return Name.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if (!id.IsNull) yield return Description.Value;
            }
            if (Category.Data == DataEntry.Value)
            {
                var id = Category.Value;
                if (!id.IsNull) yield return Category.Value;
            }
        }

        /// <summary>
        /// Only id-valued attributes go through map; LayerThickness, IsVentilated and Priority are
        /// passed unchanged. The copy registers itself in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var i0 = Material.IfcIdCopy(map);
            var i3 = Name.IfcIdCopy(map);
            var i4 = Description.IfcIdCopy(map);
            var i5 = Category.IfcIdCopy(map);
            new IfcMaterialLayer(other, id, i0, LayerThickness, IsVentilated, i3, i4, i5, Priority);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcMaterialLayer;
                // The class-id check keeps a subclass instance from counting as equal to a plain
                // layer even when the shared fields match.
                if (other != null && IfcClassId.IfcMaterialLayer == other.ClassId())
                {
                    return ((Material == other.Material) && (LayerThickness == other.LayerThickness) && (IsVentilated == other.IsVentilated)
                        && (Name == other.Name) && (Description == other.Description) && (Category == other.Category) && (Priority == other.Priority));
                }
            }
            return false;
        }

        // STATIC

        static private uint ComputeContentHash(Entry<IfcId> material_1,
            Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, 
            Entry<int> priority_7)
        {
            // Hashes all seven attributes in constructor order. Spawn finds reuse candidates by
            // this hash, so changing it changes what counts as existing.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, material_1);
            ImportIO.Add(crc32, layerThickness_2);
            ImportIO.Add(crc32, isVentilated_3);
            ImportIO.Add(crc32, name_4);
            ImportIO.Add(crc32, description_5);
            ImportIO.Add(crc32, category_6);
            ImportIO.Add(crc32, priority_7);
            return crc32.Inverse;
        }

        // INVERSE

        public IEnumerable<IfcMaterialLayerSet> ToMaterialLayerSet { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialLayerSet).Select(x => (IfcMaterialLayerSet)x).Where(x => (x.MaterialLayers.Data == DataEntry.Value && x.MaterialLayers.Value != null && x.MaterialLayers.Value.Contains(IfcId))); } }

        /// <summary>
        /// A layer attaches to no other entity, so DeepHash and DeepEquals have no link to skip and
        /// ignore callAsAddOn.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            // Id attributes are hashed deeply through the database and the add-on map; value
            // attributes are added directly.
            ImportDeepComparison.AddDeepHash(crc32, Database, Material, addOns);
            ImportIO.Add(crc32, LayerThickness);
            ImportIO.Add(crc32, IsVentilated);
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Category, addOns);
            ImportIO.Add(crc32, Priority);
            List<IfcId> value;
            List<IfcId> ifcIdAddOns = addOns != null && addOns.TryGetValue(IfcId, out value) ? value : null;
            // Entities attached to this layer in addOns are hashed as a set and mixed in; when
            // there is no entry, null is passed.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIdAddOns, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcMaterialLayer;
            if (other == null) return false;
            // The same exact-class rule as SameContent.
            if (IfcClassId.IfcMaterialLayer != other.ClassId()) return false;
            // Stops at the first difference. Ids are compared deeply across the two databases,
            // values directly, and both sides' add-on sets last.
            if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, other.Database, other.Material, itemAddOns)) return false;
            if (LayerThickness != other.LayerThickness) return false;
            if (IsVentilated != other.IsVentilated) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, other.Database, other.Category, itemAddOns)) return false;
            if (Priority != other.Priority) return false;
            List<IfcId> thisValue;
            List<IfcId> thisIfcIdAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisValue) ? thisValue : null;
            List<IfcId> itemValue;
            List<IfcId> itemIfcIdAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemValue) ? itemValue : null;
            return (SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcIdAddOns, thisAddOns, other.Database, itemIfcIdAddOns, itemAddOns, true));
        }
    }
}
