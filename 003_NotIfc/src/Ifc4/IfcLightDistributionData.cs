/*
 * Holds light distribution data: one main plane angle plus two lists of doubles for secondary
 * plane angles and luminous intensities. No attribute refers to another entity. Instances carry a
 * CRC32 content hash that Spawn and SpawnDeepCopyTo use to reuse existing entities before
 * registering new ones with the next free id. Because nothing is referenced, copying passes values
 * through unchanged, and deep comparison reduces to value comparison plus the add-on sets.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// EXPRESS IfcLightDistributionData
    /// </summary>
    public sealed class IfcLightDistributionData : IfcBase
    {
        public readonly Entry<double> MainPlaneAngle;
        /// <summary>
        /// Both lists are read-only collections, so an entity's values cannot be changed through
        /// these fields once it is built.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> SecondaryPlaneAngle;
        public readonly Entry<ReadOnlyCollection<double>> LuminousIntensity;
        public override IfcClassId ClassId() => IfcClassId.IfcLightDistributionData;

        /// <summary>
        /// Computes the hash and registers itself under the id supplied by the caller.
        /// </summary>
        public IfcLightDistributionData(IfcDatabase database, IfcId id, Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3)
            : this(database, id, mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3, ComputeContentHash(mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3))
            => AddToDatabase();

        /// <summary>
        /// Does not register itself; it serves as the lookup probe and for entities that are
        /// registered explicitly afterwards.
        /// </summary>
        private IfcLightDistributionData(IfcDatabase database, IfcId id, Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3, uint contentHash)
            : base(database, id, contentHash)
        {
            MainPlaneAngle = mainPlaneAngle_1;
            SecondaryPlaneAngle = secondaryPlaneAngle_2;
            LuminousIntensity = luminousIntensity_3;
        }

        /// <summary>
        /// Reuses the lowest-id entity found by the hash lookup; otherwise it registers a new
        /// entity with id MaxIfcId()+1. For example, a maximum of 99 gives 100.
        /// </summary>
        public static IfcLightDistributionData Spawn(IfcDatabase db, Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3)
        {
            uint contentHash = ComputeContentHash(mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3);
            var hashLookUp = db.ExistingIfcId(new IfcLightDistributionData(null, IfcId.Null, mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3, contentHash));

            if (hashLookUp != null) return (IfcLightDistributionData)db.GetObject(new IfcId(hashLookUp.Select(x => x.Id).Min()));

            var entity = new IfcLightDistributionData(db, new IfcId(db.MaxIfcId() + 1), mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3, contentHash);
            entity.AddToDatabase();
            return entity;
        }


        #region Ifc String handling

        /// <summary>
        /// Reads three positional fields and treats missing ones as "$". A field that fails to
        /// parse is logged and replaced by a Null-kind entry holding 0.0 or
        /// ImportIO.EmptyDoubleCollection, and the flag turns false, but the entity is still built
        /// and registered.
        /// </summary>
        public static (bool, IfcBase) TryLightDistributionDataFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
        {
            bool ok = true;
            string s;

            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> mainPlaneAngle_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLightDistributionData " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); mainPlaneAngle_1 = new Entry<double>(DataEntry.Null, 0.0); }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLightDistributionData " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); secondaryPlaneAngle_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> luminousIntensity_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLightDistributionData " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); luminousIntensity_3 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }

            return (ok, new IfcLightDistributionData(database, id, mainPlaneAngle_1, secondaryPlaneAngle_2, luminousIntensity_3));
        }

        /// <summary>
        /// Writes the id followed by the three attributes in parse order.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + "= IFCLIGHTDISTRIBUTIONDATA(" +
            ImportIO.ToIfcString(MainPlaneAngle) + "," +
            ImportIO.ToIfcString(SecondaryPlaneAngle) + "," +
            ImportIO.ToIfcString(LuminousIntensity) + ");";

        /// <summary>
        /// Returns no ids, since every attribute is a number or a list of numbers.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        #endregion


        #region IfcClone

        /// <summary>
        /// Only the entity id is translated through map. The attributes go to the other database
        /// unchanged because they contain no ids.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            _ = new IfcLightDistributionData(other, id, MainPlaneAngle, SecondaryPlaneAngle, LuminousIntensity);
        }

        /// <summary>
        /// Does nothing once this entity is mapped. Since nothing needs spawning first, the hash is
        /// computed from the entity's own values. A hash candidate is reused only if DeepEquals
        /// confirms it, with candidates tried in ascending id order; otherwise a new entity with id
        /// MaxIfcId()+1 is created and this entity's add-ons are spawned onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                uint newhash = ComputeContentHash(MainPlaneAngle, SecondaryPlaneAngle, LuminousIntensity);
                var hashLookUp = target.ExistingIfcId(new IfcLightDistributionData(null, IfcId.Null, MainPlaneAngle, SecondaryPlaneAngle, LuminousIntensity, newhash));
                if (hashLookUp != null)
                {
                    foreach (var id in hashLookUp.OrderBy(x => x.Id))
                    {
                        var x = (IfcLightDistributionData)target.GetObject(id);
                        if (DeepEquals(thisAddOns, x, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                var y = new IfcLightDistributionData(target, new IfcId(target.MaxIfcId() + 1), MainPlaneAngle, SecondaryPlaneAngle, LuminousIntensity, newhash);
                y.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned onto the new id.
                map.Add(IfcId, y.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, y.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Intentionally empty: this type never attaches to another entity as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        #endregion


        #region SameData

        public override bool SameData(IIfcBase item) =>
            SameContent(item);

        /// <summary>
        /// The angle is compared with ==, and both lists with ContentEquals, so lists count as
        /// equal by content rather than by identity. A null item or another type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcLightDistributionData x)
                {
                    return
                        MainPlaneAngle == x.MainPlaneAngle &&
                        SecondaryPlaneAngle.ContentEquals(x.SecondaryPlaneAngle) &&
                        LuminousIntensity.ContentEquals(x.LuminousIntensity);
                }
            }
            return false;
        }

        #endregion


        #region Ifc Content Hash

        /// <summary>
        /// The angle goes through ImportIO.Add and the lists through ImportExtensions.Add. The call
        /// order is part of the hash and must match the order used in DeepHash.
        /// </summary>
        static uint ComputeContentHash(Entry<double> mainPlaneAngle_1, Entry<ReadOnlyCollection<double>> secondaryPlaneAngle_2, Entry<ReadOnlyCollection<double>> luminousIntensity_3)
        {
            var contentHash = new Crc32();
            ImportIO.Add(contentHash, mainPlaneAngle_1);
            ImportExtensions.Add(contentHash, secondaryPlaneAngle_2);
            ImportExtensions.Add(contentHash, luminousIntensity_3);
            return contentHash.Inverse;
        }

        #endregion


        #region Ifc Deep comparison

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the same three values as the content hash, then adds the hash of this entity's
        /// add-on list, which is null when the map is null or holds no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, MainPlaneAngle);
            ImportExtensions.Add(hash, SecondaryPlaneAngle);
            ImportExtensions.Add(hash, LuminousIntensity);
            var addOn = addOns != null && addOns.TryGetValue(IfcId, out var addOnLast) ? addOnLast : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Values are compared just as in SameContent. Equality then also requires each side's
        /// add-on list, looked up under its own id, to be equal as a set.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcLightDistributionData y)
            {
                if (MainPlaneAngle != y.MainPlaneAngle) return false;
                if (!SecondaryPlaneAngle.ContentEquals(y.SecondaryPlaneAngle)) return false;
                if (!LuminousIntensity.ContentEquals(y.LuminousIntensity)) return false;
                var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnLast) ? thisAddOnLast : null;
                var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(y.IfcId, out var itemAddOnLast) ? itemAddOnLast : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, y.Database, itemAddOn, itemAddOns, true);
            }
            return false;
        }
        #endregion
    }
}
