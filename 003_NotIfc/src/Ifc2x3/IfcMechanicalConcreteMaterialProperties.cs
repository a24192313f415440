/*
 * Extends IfcMechanicalMaterialProperties with six more attributes, so one record carries twelve
 * in a fixed order: a material reference at position 1, double values at positions 2 to 8 and 11,
 * and IfcId entries at 9, 10 and 12. The base constructor stores the first six, and this class
 * stores the rest. Records come from text parsing, from Spawn with reuse of an equal record, or
 * from AddCopyTo into another database, and each path hashes all twelve attributes before the
 * record is built. Material is the only id that AddOnTo reports, and both DeepHash and DeepEquals
 * leave it out when called with callAsAddOn, while still following the other references and
 * comparing the doubles directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcMechanicalConcreteMaterialProperties : IfcMechanicalMaterialProperties
    {
        /// <summary>
        /// Attributes 7 to 12. The Entry&lt;double&gt; fields are hashed and compared by value, and
        /// the Entry&lt;IfcId&gt; fields hold ids that DeepHash and DeepEquals follow through
        /// Database.
        /// </summary>
        public readonly Entry<double> CompressiveStrength;
        public readonly Entry<double> MaxAggregateSize;
        public readonly Entry<IfcId> AdmixturesDescription;
        public readonly Entry<IfcId> Workability;
        public readonly Entry<double> ProtectivePoreRatio;
        public readonly Entry<IfcId> WaterImpermeability;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMechanicalConcreteMaterialProperties;
        }

        /// <summary>
        /// Hashes all twelve arguments and passes them with the hash to the private overload. The
        /// record is registered only after every field, inherited or own, has been set.
        /// </summary>
        public IfcMechanicalConcreteMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> compressiveStrength_7, Entry<double> maxAggregateSize_8, Entry<IfcId> admixturesDescription_9, Entry<IfcId> workability_10, Entry<double> protectivePoreRatio_11, Entry<IfcId> waterImpermeability_12)
            : this(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, compressiveStrength_7, maxAggregateSize_8, admixturesDescription_9, workability_10, protectivePoreRatio_11, waterImpermeability_12, ComputeContentHash(material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, compressiveStrength_7, maxAggregateSize_8, admixturesDescription_9, workability_10, protectivePoreRatio_11, waterImpermeability_12))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Hands attributes 1 to 6 and the hash to the base constructor and sets only the six own
        /// fields. Nothing is registered here, which is what lets Spawn build a throwaway probe
        /// with a null database and a null id.
        /// </summary>
        private IfcMechanicalConcreteMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> compressiveStrength_7, Entry<double> maxAggregateSize_8, Entry<IfcId> admixturesDescription_9, Entry<IfcId> workability_10, Entry<double> protectivePoreRatio_11, Entry<IfcId> waterImpermeability_12, uint contentHash) : base(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, contentHash)
        {
            CompressiveStrength = compressiveStrength_7;
            MaxAggregateSize = maxAggregateSize_8;
            AdmixturesDescription = admixturesDescription_9;
            Workability = workability_10;
            ProtectivePoreRatio = protectivePoreRatio_11;
            WaterImpermeability = waterImpermeability_12;
        }

        /// <summary>
        /// When ExistingIfcId returns a collection for the probe, the match with the lowest Id is
        /// cast and returned. Otherwise the new record takes MaxIfcId() + 1 and is registered
        /// explicitly, because the private constructor it uses does not register anything.
        /// </summary>
        public static IfcMechanicalConcreteMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> compressiveStrength_7, Entry<double> maxAggregateSize_8, Entry<IfcId> admixturesDescription_9, Entry<IfcId> workability_10, Entry<double> protectivePoreRatio_11, Entry<IfcId> waterImpermeability_12)
        {
            uint newHash = ComputeContentHash(material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, compressiveStrength_7, maxAggregateSize_8, admixturesDescription_9, workability_10, protectivePoreRatio_11, waterImpermeability_12);
            var iterExisting = db.ExistingIfcId(new IfcMechanicalConcreteMaterialProperties(null, IfcId.Null, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, compressiveStrength_7, maxAggregateSize_8, admixturesDescription_9, workability_10, protectivePoreRatio_11, waterImpermeability_12, newHash));
            if(iterExisting != null)
            {
                return (IfcMechanicalConcreteMaterialProperties)db.GetObject(new IfcId(iterExisting.Select(x => x.Id).Min()));
            }
            var res = new IfcMechanicalConcreteMaterialProperties(db, new IfcId(db.MaxIfcId() + 1), material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, compressiveStrength_7, maxAggregateSize_8, admixturesDescription_9, workability_10, protectivePoreRatio_11, waterImpermeability_12, newHash);
            res.AddToDatabase();
            return res;
        }
        public static (bool, IfcBase) TryMechanicalConcreteMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {

            bool allParsed = true;

            // Each of the twelve attributes is read from index i of data, or from "$" when data is
            // shorter. For example, a nine-item list fills indices 0 to 8, so Workability,
            // ProtectivePoreRatio and WaterImpermeability are all parsed from "$".
            string sData = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> pMaterial_1))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
                pMaterial_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sData = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pDynamicViscosity_2))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pDynamicViscosity_2 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pYoungModulus_3))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pYoungModulus_3 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pShearModulus_4))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pShearModulus_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pPoissonRatio_5))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pPoissonRatio_5 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pThermalExpansionCoefficient_6))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pThermalExpansionCoefficient_6 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pCompressiveStrength_7))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pCompressiveStrength_7 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pMaxAggregateSize_8))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pMaxAggregateSize_8 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> pAdmixturesDescription_9))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
                pAdmixturesDescription_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sData = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> pWorkability_10))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
                pWorkability_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sData = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<double> pProtectivePoreRatio_11))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sData);
                pProtectivePoreRatio_11 = new Entry<double>(DataEntry.Null, 0.0);
            }
            sData = (11 < data.Count) ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(sData, out Entry<IfcId> pWaterImpermeability_12))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMechanicalConcreteMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sData);
                pWaterImpermeability_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor registers the record in database even when some attributes
            // failed, and the flag tells the caller whether that happened.
            return (allParsed, new IfcMechanicalConcreteMaterialProperties(database, id, pMaterial_1, pDynamicViscosity_2, pYoungModulus_3, pShearModulus_4, pPoissonRatio_5, pThermalExpansionCoefficient_6, pCompressiveStrength_7, pMaxAggregateSize_8, pAdmixturesDescription_9, pWorkability_10, pProtectivePoreRatio_11, pWaterImpermeability_12));
        }

        public override string ToString()
        {
            // Writes the twelve attributes in the same positions the parser reads them. Attributes
            // 9, 10 and 12 go through SelectToIfcString with Database, and every other attribute
            // goes through ToIfcString.
            string valueString = ImportIO.ToIfcString(IfcId) + "= IFCMECHANICALCONCRETEMATERIALPROPERTIES(";
            valueString += ImportIO.ToIfcString(Material) + ",";
            valueString += ImportIO.ToIfcString(DynamicViscosity) + ",";
            valueString += ImportIO.ToIfcString(YoungModulus) + ",";
            valueString += ImportIO.ToIfcString(ShearModulus) + ",";
            valueString += ImportIO.ToIfcString(PoissonRatio) + ",";
            valueString += ImportIO.ToIfcString(ThermalExpansionCoefficient) + ",";
            valueString += ImportIO.ToIfcString(CompressiveStrength) + ",";
            valueString += ImportIO.ToIfcString(MaxAggregateSize) + ",";
            valueString += ImportIO.SelectToIfcString(AdmixturesDescription, Database) + ",";
            valueString += ImportIO.SelectToIfcString(Workability, Database) + ",";
            valueString += ImportIO.ToIfcString(ProtectivePoreRatio) + ",";
            valueString += ImportIO.SelectToIfcString(WaterImpermeability, Database) + ");";
            return valueString;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The ids from the base class come first. Each of the three own references is then
            // yielded only when its Data is DataEntry.Value and its id is not null.
            foreach (IfcId e in base.ReferencedIfcIds())
                yield return e;
            if(AdmixturesDescription.Data == DataEntry.Value)
            {
                IfcId referencedId = AdmixturesDescription.Value;
                if (!referencedId.IsNull)
                    yield return AdmixturesDescription.Value;
            }
            if(Workability.Data == DataEntry.Value)
            {
                IfcId referencedId = Workability.Value;
                if (!referencedId.IsNull)
                    yield return Workability.Value;
            }
            if(WaterImpermeability.Data == DataEntry.Value)
            {
                IfcId referencedId = WaterImpermeability.Value;
                if (!referencedId.IsNull)
                    yield return WaterImpermeability.Value;
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only this record's own id and the four IfcId attributes are translated through map.
            // The eight double entries pass to the copy unchanged, and the public constructor
            // registers the copy in other.
            IfcId newIfcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newMaterial_1 = Material.IfcIdCopy(map);
            Entry<IfcId> newAdmixturesDescription_9 = AdmixturesDescription.IfcIdCopy(map);
            Entry<IfcId> newWorkability_10 = Workability.IfcIdCopy(map);
            Entry<IfcId> newWaterImpermeability_12 = WaterImpermeability.IfcIdCopy(map);
            var copy = new IfcMechanicalConcreteMaterialProperties(other, newIfcId, newMaterial_1, DynamicViscosity, YoungModulus, ShearModulus, PoissonRatio, ThermalExpansionCoefficient, CompressiveStrength, MaxAggregateSize, newAdmixturesDescription_9, newWorkability_10, ProtectivePoreRatio, newWaterImpermeability_12);
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            // Compares the inherited and own attributes with ==, so referenced ids must match
            // exactly. Two records that point at different but equivalent records fail here,
            // though they may still pass DeepEquals.
            if (item is IfcMechanicalConcreteMaterialProperties obj &&
                Material == obj.Material &&
                DynamicViscosity == obj.DynamicViscosity &&
                YoungModulus == obj.YoungModulus &&
                ShearModulus == obj.ShearModulus &&
                PoissonRatio == obj.PoissonRatio &&
                ThermalExpansionCoefficient == obj.ThermalExpansionCoefficient &&
                CompressiveStrength == obj.CompressiveStrength &&
                MaxAggregateSize == obj.MaxAggregateSize &&
                AdmixturesDescription == obj.AdmixturesDescription &&
                Workability == obj.Workability &&
                ProtectivePoreRatio == obj.ProtectivePoreRatio &&
                WaterImpermeability == obj.WaterImpermeability)
                return true;
            return false;
        }

        /// <summary>
        /// Feeds all twelve entries to the Crc32 in attribute order and returns its Inverse.
        /// Reordering, adding or dropping an entry changes every content hash, which also changes
        /// what Spawn's lookup compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> compressiveStrength_7, Entry<double> maxAggregateSize_8, Entry<IfcId> admixturesDescription_9, Entry<IfcId> workability_10, Entry<double> protectivePoreRatio_11, Entry<IfcId> waterImpermeability_12)
        {
            var hash = new Crc32();
            hash.Add(material_1);
            hash.Add(dynamicViscosity_2);
            hash.Add(youngModulus_3);
            hash.Add(shearModulus_4);
            hash.Add(poissonRatio_5);
            hash.Add(thermalExpansionCoefficient_6);
            hash.Add(compressiveStrength_7);
            hash.Add(maxAggregateSize_8);
            hash.Add(admixturesDescription_9);
            hash.Add(workability_10);
            hash.Add(protectivePoreRatio_11);
            hash.Add(waterImpermeability_12);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns Material as the single id when its Data is DataEntry.Value and its id is not
        /// null. Otherwise it returns an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (Material.Data == DataEntry.Value)
            {
                IfcId value = Material.Value;
                if (!value.IsNull)
                    return new IfcId[] { Material.Value };
            }
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // With callAsAddOn true, Material, the id that AddOnTo reports, is left out of the
            // hash. DeepEquals skips it under the same flag, which keeps the hash consistent with
            // the equality test.
            if (!callAsAddOn) crc.AddDeepHash(Database, Material, addOns);
            // Double attributes are hashed by value, while the three reference attributes are
            // hashed by following them through AddDeepHash with addOns.
            crc.Add(DynamicViscosity);
            crc.Add(YoungModulus);
            crc.Add(ShearModulus);
            crc.Add(PoissonRatio);
            crc.Add(ThermalExpansionCoefficient);
            crc.Add(CompressiveStrength);
            crc.Add(MaxAggregateSize);
            crc.AddDeepHash(Database, AdmixturesDescription, addOns);
            crc.AddDeepHash(Database, Workability, addOns);
            crc.Add(ProtectivePoreRatio);
            crc.AddDeepHash(Database, WaterImpermeability, addOns);
            // When addOns is null or has no entry for this IfcId, null is passed to
            // DeepHashExpressSet.
            List<IfcId> addOn = (addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcMechanicalConcreteMaterialProperties obj)) return false;
            // Follows DeepHash step by step: the same Material skip under callAsAddOn, doubles
            // compared with !=, and the three references followed across both databases.
            if (!callAsAddOn && !Database.DeepEquals(Material, thisAddOns, obj.Database, obj.Material, itemAddOns)) return false;
            if (DynamicViscosity != obj.DynamicViscosity) return false;
            if (YoungModulus != obj.YoungModulus) return false;
            if (ShearModulus != obj.ShearModulus) return false;
            if (PoissonRatio != obj.PoissonRatio) return false;
            if (ThermalExpansionCoefficient != obj.ThermalExpansionCoefficient) return false;
            if (CompressiveStrength != obj.CompressiveStrength) return false;
            if (MaxAggregateSize != obj.MaxAggregateSize) return false;
            if (!Database.DeepEquals(AdmixturesDescription, thisAddOns, obj.Database, obj.AdmixturesDescription, itemAddOns)) return false;
            if (!Database.DeepEquals(Workability, thisAddOns, obj.Database, obj.Workability, itemAddOns)) return false;
            if (ProtectivePoreRatio != obj.ProtectivePoreRatio) return false;
            if (!Database.DeepEquals(WaterImpermeability, thisAddOns, obj.Database, obj.WaterImpermeability, itemAddOns)) return false;
            // Each side's add-on list is looked up by its own IfcId in its own dictionary, with
            // null used when the dictionary is null or has no key, before the two lists are
            // compared as sets.
            List<IfcId> thisAddOn = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
            List<IfcId> itemAddOn = (itemAddOns != null) && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemList) ? itemList : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true);
        }
    }
}
