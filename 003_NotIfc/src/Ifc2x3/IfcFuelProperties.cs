/*
 * Holds four numeric fuel values tied to a material reference, in an IfcDatabase. Unlike objects
 * that carry a GlobalId, Spawn here removes duplicates: it builds an unregistered probe with the
 * same content, asks the database for matching objects and returns the lowest-numbered match, and
 * only creates and registers a new object when there is none. AddOnTo reports the referenced
 * material. DeepHash and DeepEquals leave out that material reference when they are called with
 * callAsAddOn set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcFuelProperties : IfcMaterialProperties
    {
        /// <summary>
        /// The four double values are stored as given, with no range checks, and are written,
        /// hashed and compared directly.
        /// </summary>
        public readonly Entry<double> CombustionTemperature;
        public readonly Entry<double> CarbonContent;
        public readonly Entry<double> LowerHeatingValue;
        public readonly Entry<double> HigherHeatingValue;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFuelProperties;
        }

        /// <summary>
        /// Chains to the private constructor with a content hash over all five attributes, then
        /// registers the object in the database.
        /// </summary>
        public IfcFuelProperties(
            IfcDatabase database,
            NotIfc.IfcId id,
            Entry<NotIfc.IfcId> material_1,
            Entry<double> combustionTemperature_2,
            Entry<double> carbonContent_3,
            Entry<double> lowerHeatingValue_4,
            Entry<double> higherHeatingValue_5)
            : this(database,
                  id,
                  material_1,
                  combustionTemperature_2,
                  carbonContent_3,
                  lowerHeatingValue_4,
                  higherHeatingValue_5,
                  ComputeContentHash(
                    material_1,
                    combustionTemperature_2,
                    carbonContent_3,
                    lowerHeatingValue_4,
                    higherHeatingValue_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. Spawn relies on this both for its probe and for its
        /// result, and registers the result explicitly itself.
        /// </summary>
        private IfcFuelProperties(
            IfcDatabase database,
            NotIfc.IfcId id,
            Entry<NotIfc.IfcId> material_1,
            Entry<double> combustionTemperature_2,
            Entry<double> carbonContent_3,
            Entry<double> lowerHeatingValue_4,
            Entry<double> higherHeatingValue_5,
            uint contentHash)
            : base(database,
                  id,
                  material_1,
                  contentHash)
        {
            this.CombustionTemperature = combustionTemperature_2;
            this.CarbonContent = carbonContent_3;
            this.LowerHeatingValue = lowerHeatingValue_4;
            this.HigherHeatingValue = higherHeatingValue_5;
        }

        public static Ifc2x3.IfcFuelProperties Spawn(
            IfcDatabase db,
            Entry<NotIfc.IfcId> material_1,
            Entry<double> combustionTemperature_2,
            Entry<double> carbonContent_3,
            Entry<double> lowerHeatingValue_4,
            Entry<double> higherHeatingValue_5)
        {
            // The hash is computed once and shared by the probe and by the new object, so the two
            // always agree.
            var contentHash = ComputeContentHash(
                    material_1,
                    combustionTemperature_2,
                    carbonContent_3,
                    lowerHeatingValue_4,
                    higherHeatingValue_5);
            // The probe has a null database and IfcId.Null and is never added to the database; it
            // serves only as the query key for ExistingIfcId.
            var existingIds = db.ExistingIfcId(
                new IfcFuelProperties(
                    null,
                    NotIfc.IfcId.Null,
                    material_1,
                    combustionTemperature_2,
                    carbonContent_3,
                    lowerHeatingValue_4,
                    higherHeatingValue_5,
                    contentHash));
            // A null result is taken to mean that no equal object exists.
            if (existingIds != null)
            {
                // When several objects match, the one with the smallest Id wins; for example,
                // matches 40 and 12 return the object with id 12.
                return (Ifc2x3.IfcFuelProperties)db.GetObject(new NotIfc.IfcId(existingIds.Select(x => x.Id).Min()));
            }
            // The private constructor is used here so that the precomputed hash is reused. This is
            // why AddToDatabase has to follow explicitly.
            var res = new IfcFuelProperties(
                    db,
                    new NotIfc.IfcId(db.MaxIfcId() + 1),
                    material_1,
                    combustionTemperature_2,
                    carbonContent_3,
                    lowerHeatingValue_4,
                    higherHeatingValue_5,
                    contentHash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Material is the first attribute, so reading starts at index 0. The globalId_1 argument
        /// is not passed to the object. A double that fails to parse becomes a Null entry holding
        /// 0, the returned flag is cleared, and an object is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryFuelPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string s;
            bool b = true;
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> material))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFuelProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                material = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> combustionTemperature))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFuelProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                combustionTemperature = new Entry<double>(DataEntry.Null, 0);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> carbonContent))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFuelProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                carbonContent = new Entry<double>(DataEntry.Null, 0);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> lowerHeatingValue))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFuelProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                lowerHeatingValue = new Entry<double>(DataEntry.Null, 0);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> higherHeatingValue))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFuelProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                higherHeatingValue = new Entry<double>(DataEntry.Null, 0);
            }
            return (b, new IfcFuelProperties(
                    database,
                    id,
                    material,
                    combustionTemperature,
                    carbonContent,
                    lowerHeatingValue,
                    higherHeatingValue));
        }

        /// <summary>
        /// Every attribute is written with plain ToIfcString; none is resolved through the
        /// database.
        /// </summary>
        public override String ToString()
        {
            return "" +
                this.IfcId.ToIfcString() + "= IFCFUELPROPERTIES(" +  
                Material.ToIfcString() + "," + 
                CombustionTemperature.ToIfcString() + "," + 
                CarbonContent.ToIfcString() + "," + 
                LowerHeatingValue.ToIfcString() + "," + 
                HigherHeatingValue.ToIfcString() + 
                ");";
        }

        public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Only the Material reference and the object's own id go through the map. The four doubles
        /// are copied as they are, and the public constructor registers the copy in the other
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
        {
            NotIfc.IfcId id = IfcId.IfcIdCopy(map);
            Entry<NotIfc.IfcId> material_1 = Material.IfcIdCopy(map);
            _ = new Ifc2x3.IfcFuelProperties(
                other,
                id,
                material_1,
                this.CombustionTemperature,
                this.CarbonContent,
                this.LowerHeatingValue,
                this.HigherHeatingValue);
        }

        /// <summary>
        /// This class has no GlobalId or OwnerHistory, so SameData has nothing to add beyond
        /// SameContent.
        /// </summary>
        public override bool SameData(NotIfc.IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(NotIfc.IIfcBase item)
        {
            // Material is compared by its stored id, and the doubles by entry equality.
            if(item is IfcFuelProperties Item && this.Material == Item.Material && this.CombustionTemperature == Item.CombustionTemperature && this.CarbonContent == Item.CarbonContent && this.LowerHeatingValue == Item.LowerHeatingValue && this.HigherHeatingValue == Item.HigherHeatingValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the footing, the content hash here includes the Material reference, alongside the
        /// four values.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<NotIfc.IfcId> material_1,
            Entry<double> combustionTemperature_2,
            Entry<double> carbonContent_3,
            Entry<double> lowerHeatingValue_4,
            Entry<double> higherHeatingValue_5)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(material_1);
            crc.Add(combustionTemperature_2);
            crc.Add(carbonContent_3);
            crc.Add(lowerHeatingValue_4);
            crc.Add(higherHeatingValue_5);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns the Material id only when the entry holds a value and that id is not null, so an
        /// unset or null material yields an empty sequence.
        /// </summary>
        public override IEnumerable<NotIfc.IfcId> AddOnTo()
        {
            if (Material.Data == DataEntry.Value)
            {
                var np = Material.Value;
                if (!np.IsNull)
                    return new IfcId[] { Material.Value };
            }
            return Enumerable.Empty<NotIfc.IfcId>();
        }

        /// <summary>
        /// With callAsAddOn set, Material is skipped, and the hash then depends only on the four
        /// values and this object's own add-on set. Otherwise Material is hashed deeply through the
        /// database.
        /// </summary>
        public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            if (!callAsAddOn)
                c.AddDeepHash(Database, Material, addOns);
            c.Add(CombustionTemperature);
            c.Add(CarbonContent);
            c.Add(LowerHeatingValue);
            c.Add(HigherHeatingValue);
            // As with the footing, add-ons are looked up by this object's IfcId, and a missing
            // dictionary or entry gives a null list.
            List<IfcId> masterList = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> theList) ? theList : null;
            c.Add(Database.DeepHashExpressSet(masterList, addOns, true));
            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcFuelProperties Item))
                return false;
            // Material is skipped under the same condition as in DeepHash, which keeps the two
            // methods consistent for the same callAsAddOn value.
            if (!callAsAddOn && !Database.DeepEquals(Material, thisAddOns, Item.Database, Item.Material, itemAddOns))
                return false;
            if (CombustionTemperature != Item.CombustionTemperature)
                return false;
            if (CarbonContent != Item.CarbonContent)
                return false;
            if (LowerHeatingValue != Item.LowerHeatingValue)
                return false;
            if (HigherHeatingValue != Item.HigherHeatingValue)
                return false;
            List<IfcId> thisMasterList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisTheList) ? thisTheList : null;
            List<IfcId> itemMasterList = itemAddOns != null && itemAddOns.TryGetValue(Item.IfcId, out List<IfcId> itemTheList) ? itemTheList : null;
            return Database.DeepEqualsExpressSet(thisMasterList, thisAddOns, Item.Database, itemMasterList, itemAddOns, true);
        }

    }
}
