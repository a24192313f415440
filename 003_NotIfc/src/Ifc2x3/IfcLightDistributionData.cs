/*
 * Holds one light-distribution record: a main plane angle and two lists of numbers, secondary
 * plane angles and luminous intensities, all stored by value with no references to other objects.
 * Objects are registered by the public constructor, or found or created by Spawn, and they are
 * parsed from three STEP attribute strings and written back by ToString in that same order.
 * Because nothing here points at another object, copying only remaps the object's own id. The deep
 * hash and deep comparison use the plain values plus the add-on lists stored under this object's
 * id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcLightDistributionData : IfcBase
    {
        #region Fields
        /// <summary>
        /// Each Entry pairs a DataEntry state with its value; after a failed parse the state is
        /// DataEntry.Null and the value is 0.0.
        /// </summary>
        public readonly Entry<double> MainPlaneAngle;
        /// <summary>
        /// Nothing in this class ties the two list lengths together; parsing, hashing and
        /// comparison treat each list on its own.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> SecondaryPlaneAngle;
        public readonly Entry<ReadOnlyCollection<double>> LuminousIntensity;
        #endregion Fields

        #region Object Creation

        public override IfcClassId ClassId() => IfcClassId.IfcLightDistributionData;

        /// <summary>
        /// Computes the hash from the three entries, then registers the object, so the parser and
        /// AddCopyTo both add to their database through here.
        /// </summary>
        public IfcLightDistributionData(IfcDatabase database, IfcId id, Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3)
            : this(database, id, mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3, ComputeContentHash(mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Used by Spawn both for an unregistered probe with a null database and IfcId.Null and for
        /// the new object, which Spawn then registers itself.
        /// </summary>
        private IfcLightDistributionData(IfcDatabase database, IfcId id, Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3, uint contentHash)
            : base(database, id, contentHash)
        {
            MainPlaneAngle = mainPlaneAngle_1;
            SecondaryPlaneAngle = secondaryPlaneAngle_2;
            LuminousIntensity = luminousIntensity_3;
        }

        /// <summary>
        /// Reuses the matching object with the smallest Id, or registers a new one at the current
        /// maximum id plus one, e.g. 101 after 100.
        /// </summary>
        public static IfcLightDistributionData Spawn(IfcDatabase db, Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3)
        {
            var contentHash = ComputeContentHash(mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3);
            var existing = db.ExistingIfcId(new IfcLightDistributionData(null, IfcId.Null, mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3, contentHash));
            if (existing != null)
            {
                return (IfcLightDistributionData)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            }
            var newItem = new IfcLightDistributionData(db, new IfcId(db.MaxIfcId() + 1), mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3, contentHash);
            newItem.AddToDatabase();
            return newItem;
        }

        /// <summary>
        /// Missing attributes read as "$"; a failed attribute logs an error and falls back to a
        /// null entry, with 0.0 for the angle and the shared empty list for each list, and the
        /// object is still built and registered, with Success false.
        /// </summary>
        public static (bool Success, IfcBase Result) TryLightDistributionDataFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool result = true;
            string attribute_0 = data.Count > 0 ? data[0] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_0, out Entry<double> attributeAsDoubleEntry_0)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightDistributionData {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {attribute_0}");
                attributeAsDoubleEntry_0 = new Entry<double>(DataEntry.Null, 0.0);
            }
            string attribute_1 = data.Count > 1 ? data[1] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_1, out Entry<ReadOnlyCollection<double>> attributeAsDoubleEntry_1)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightDistributionData {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {attribute_1}");
                attributeAsDoubleEntry_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            string attribute_2 = data.Count > 2 ? data[2] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_2, out Entry<ReadOnlyCollection<double>> attributeAsDoubleEntry_2)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLightDistributionData {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {attribute_2}");
                attributeAsDoubleEntry_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            return (result, new IfcLightDistributionData(database, id, attributeAsDoubleEntry_0, attributeAsDoubleEntry_1, attributeAsDoubleEntry_2));
        }
        #endregion Object Creation


        public override string ToString()
        {
            // The output order matches the parser: angle, secondary angles, intensities.
            string result = $"{ImportIO.ToIfcString(IfcId)}= IFCLIGHTDISTRIBUTIONDATA(";
            result += $"{ImportIO.ToIfcString(MainPlaneAngle)},";
            result += $"{ImportIO.ToIfcString(SecondaryPlaneAngle)},";
            result += $"{ImportIO.ToIfcString(LuminousIntensity)}";
            result += ");";
            return result;
        }

        /// <summary>
        /// No attribute holds an IfcId, so there is nothing to report.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Only the object's own id is mapped; the three value entries are passed to the copy as
        /// they are, and the public constructor registers it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_this_IfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            IfcLightDistributionData copy = new IfcLightDistributionData(other,
                    copy_this_IfcId,
                    MainPlaneAngle,
                    SecondaryPlaneAngle,
                    LuminousIntensity);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// True only for another IfcLightDistributionData whose angle entry is equal by == and
        /// whose two lists are equal by ContentEquals; null or another type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null)
                && typeof(IfcLightDistributionData).IsAssignableFrom(item.GetType())
                && item is IfcLightDistributionData ifcLightDistributionData
                && MainPlaneAngle == ifcLightDistributionData.MainPlaneAngle
                && ImportExtensions.ContentEquals(SecondaryPlaneAngle, ifcLightDistributionData.SecondaryPlaneAngle)
                && ImportExtensions.ContentEquals(LuminousIntensity, ifcLightDistributionData.LuminousIntensity)
            )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs a CRC32 over the angle and then the two lists, in attribute order, and returns its
        /// Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, mainPlaneAngle_1);
            ImportExtensions.Add(crc, secondaryPlaneAngle_2);
            ImportExtensions.Add(crc, luminousIntensity_3);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Adds the same value data as the content hash, since there are no references to follow,
        /// then the deep hash of the add-on list stored under this IfcId, or null when addOns is
        /// null or lacks the entry; callAsAddOn does not change the result.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var mine = new Crc32();
            ImportIO.Add(mine, MainPlaneAngle);
            ImportExtensions.Add(mine, SecondaryPlaneAngle);
            ImportExtensions.Add(mine, LuminousIntensity);
            mine.Add(
                SharedDeepComparison.DeepHashExpressSet(Database, (addOns is null || !(addOns.TryGetValue(IfcId, out var tryGetValue_0))) ? null : tryGetValue_0, addOns, true)
                );
            return mine.Inverse;
        }
        /// <summary>
        /// Compares the values directly in attribute order and stops at the first difference, then
        /// compares the two sides' add-on lists as sets, each looked up under its own IfcId; null
        /// or another type gives false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (typeof(IfcLightDistributionData).IsAssignableFrom(item.GetType())
                && item is IfcLightDistributionData itemIfcLightDistributionData)
            {
                if (!(MainPlaneAngle == itemIfcLightDistributionData.MainPlaneAngle))
                {
                    return false;
                }
                if (!(ImportExtensions.ContentEquals(SecondaryPlaneAngle, itemIfcLightDistributionData.SecondaryPlaneAngle)))
                {
                    return false;
                }
                if (!(ImportExtensions.ContentEquals(LuminousIntensity, itemIfcLightDistributionData.LuminousIntensity)))
                {
                    return false;
                }
                return SharedDeepComparison.DeepEqualsExpressSet(Database,
                            (thisAddOns is null || !(thisAddOns.TryGetValue(IfcId, out var thisTryGetValue_0))) ? null : thisTryGetValue_0,
                            thisAddOns,
                            itemIfcLightDistributionData.Database,
                            (itemAddOns is null || !(itemAddOns.TryGetValue(itemIfcLightDistributionData.IfcId, out var itemTryGetValue_0))) ? null : itemTryGetValue_0,
                            itemAddOns,
                            true);
            }
            return false;
        }
    }
}
