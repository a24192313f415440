/*
 * Holds a light intensity distribution record: a curve kind plus a list of references to
 * distribution data, with no GUID or owner history. With no identity of its own it is handled
 * purely by value. Spawn and SpawnDeepCopyTo reuse an existing record with the same content
 * instead of adding a duplicate, and SameData is the same test as SameContent. ComputeContentHash,
 * SameContent, DeepHash and DeepEquals all cover both attributes in the same order, so hash
 * lookups and equality checks agree.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcLightIntensityDistribution : IfcBase, IIfcLightDistributionDataSourceSelect
    {
        public readonly Entry<IfcLightDistributionCurveEnum> LightDistributionCurve;
        /// <summary>
        /// Holds references to distribution data records; ReferencedIfcIds reports the non-null ids
        /// from this list.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> DistributionData;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLightIntensityDistribution;
        }

        /// <summary>
        /// Computes the hash first and then registers the object, so database lookups see the
        /// finished hash.
        /// </summary>
        public IfcLightIntensityDistribution(IfcDatabase database, IfcId id, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2) : this(database, id, lightDistributionCurve_1, distributionData_2, ComputeContentHash(lightDistributionCurve_1, distributionData_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds an unregistered instance, used for probes with a null database and for records
        /// registered explicitly after creation.
        /// </summary>
        private IfcLightIntensityDistribution(IfcDatabase database, IfcId id, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2, uint contentHash) : base(database, id, contentHash)
        {
            LightDistributionCurve = lightDistributionCurve_1;
            DistributionData = distributionData_2;
        }

        /// <summary>
        /// Returns an existing record when the content-hash lookup finds one. Otherwise it creates
        /// one at the next free id, e.g. id 42 when the highest is 41.
        /// </summary>
        public static IfcLightIntensityDistribution Spawn(IfcDatabase db, Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2)
        {
            uint contentHash = ComputeContentHash(lightDistributionCurve_1, distributionData_2);
            var existing = db.ExistingIfcId(new IfcLightIntensityDistribution(null, IfcId.Null, lightDistributionCurve_1, distributionData_2, contentHash));
            if (existing != null)
            {
                // With several candidates the lowest id wins: for candidates 12 and 7, the record
                // with id 7 is returned.
                return (IfcLightIntensityDistribution)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            var result = new IfcLightIntensityDistribution(db, new IfcId(db.MaxIfcId() + 1), lightDistributionCurve_1, distributionData_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Attributes start at data[0] because no global id attribute comes before them. A field
        /// that fails to parse falls back to a Null entry, and the record is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TryLightIntensityDistributionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // Missing trailing attributes are read as $, the unset marker.
            string param_0str = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(param_0str, out Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightIntensityDistribution " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLightDistributionCurveEnum> from " + param_0str); lightDistributionCurve_1 = new Entry<IfcLightDistributionCurveEnum>(DataEntry.Null, IfcLightDistributionCurveEnum.NULL); }
            string param_1str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(param_1str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightIntensityDistribution " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param_1str); distributionData_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (success, new IfcLightIntensityDistribution(database, id, lightDistributionCurve_1, distributionData_2));
        }

        public override string ToString()
        {
            // Writes both attributes in the order the parser reads them.
            return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTINTENSITYDISTRIBUTION(" +
                ImportIO.ToIfcString(LightDistributionCurve) + "," +
                ImportIO.ToIfcString(DistributionData) +
            ");";
        }

        /// <summary>
        /// Yields nothing when the list is unset or null, and skips IfcId.Null elements inside it,
        /// so callers receive only real references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if ((DistributionData.Data == DataEntry.Value) && (DistributionData.Value != null))
                foreach (IfcId element in DistributionData.Value.Where(id => !id.IsNull)) yield return element;
        }

        /// <summary>
        /// Translates the id and the data references through map; the curve enum is copied as is.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_0Ifc = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2Ifc = DistributionData.IfcIdCopy(map);
            new IfcLightIntensityDistribution(other, id_0Ifc, LightDistributionCurve, distributionData_2Ifc);
        }

        /// <summary>
        /// Makes the same deduplicating deep copy as other entity types, minus any GUID handling.
        /// Data references are spawned first; then a target record with an equal hash and deep
        /// content is reused, lowest id first. Otherwise a new one is created and this record's
        /// add-ons are carried over to it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2Ifc = DistributionData.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(LightDistributionCurve, distributionData_2Ifc);
            var existing = target.ExistingIfcId(new IfcLightIntensityDistribution(null, IfcId.Null, LightDistributionCurve, distributionData_2Ifc, contentHash));
            if (existing != null)
            {
                foreach (var idMatch in existing.OrderBy(x => x.Id))
                {
                    var instanceMatch = (IfcLightIntensityDistribution)target.GetObject(idMatch);
                    if (DeepEquals(thisAddOns, instanceMatch, targetAddOns, false))
                    {
                        map.Add(IfcId, idMatch);
                        return;
                    }
                }
            }
            var result = new IfcLightIntensityDistribution(target, new IfcId(target.MaxIfcId() + 1), LightDistributionCurve, distributionData_2Ifc, contentHash);
            result.AddToDatabase();
            map.Add(IfcId, result.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> lookupThisAddOn) && lookupThisAddOn != null)
            {
                foreach (IfcBase addOn in lookupThisAddOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                     addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // not add-on
        }

        /// <summary>
        /// With no GUID or owner history, full equality comes down to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcLightIntensityDistribution dopple)) return false;
            if (LightDistributionCurve != dopple.LightDistributionCurve) return false;
            if (!DistributionData.ContentEquals(dopple.DistributionData)) return false;
            return true;
        }

        /// <summary>
        /// Adds the curve's tag byte, then its value byte only when set, then the data id list. A
        /// Null curve therefore hashes the same whatever value it carries.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcLightDistributionCurveEnum> lightDistributionCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> distributionData_2)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add((byte)lightDistributionCurve_1.Data);
            if (lightDistributionCurve_1.Data == DataEntry.Value) crc32.Add((byte)lightDistributionCurve_1.Value);
            ImportExtensions.Add(crc32, distributionData_2);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the curve by value and the data references by deep content through the database,
        /// then folds in this record's add-ons as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add((byte)LightDistributionCurve.Data);
            if (LightDistributionCurve.Data == DataEntry.Value) crc32.Add((byte)LightDistributionCurve.Value);
            ImportDeepComparison.AddDeepHash(crc32, Database, DistributionData, addOns);
            List<IfcId> lookupThisAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> valueAccess) ? valueAccess : null;
            crc32.Add(Database.DeepHashExpressSet(lookupThisAddOn, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares the curve directly and the data references deeply across the two databases. It
        /// then compares add-on lists, each looked up under its own record's id, returning false at
        /// the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcLightIntensityDistribution typedItem)) return false;
            if (LightDistributionCurve != typedItem.LightDistributionCurve) return false;
            if (!Database.DeepEquals(DistributionData, thisAddOns, typedItem.Database, typedItem.DistributionData, itemAddOns)) return false;

            List<IfcId> lookupThisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> valueAccess) ? valueAccess : null;
            List<IfcId> lookupItemAddOn = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> valueAccessItem) ? valueAccessItem : null;
            if (!Database.DeepEqualsExpressSet(lookupThisAddOn, thisAddOns, typedItem.Database, lookupItemAddOn, itemAddOns, true)) return false;

            return true;
        }
    }
}
