namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using static NotIfc.ImportExtensions;
    using Obtevia;

    /// <summary>
    /// The area style tiles defines a tessellate pattern of repeated figures of specified color.
    /// </summary>
    /// <param name="TilingPattern">
    /// Definition from IFC4.3.0.0: The pattern by which the tiles are arranged. It defines the displacements, rotations and scale of each instance.
    /// </param>
    /// <param name="Tiles">
    /// Definition from IFC4.3.0.0: The tiles to be used in the tiling pattern, which may be of different sizes, colours and patterns.
    /// </param>
    /// <param name="TilingScale">
    /// Definition from IFC4.3.0.0: A positive scale that applies to the tiling pattern displacements and rotations. If omitted, the scale is unity.
    /// All the tiles scaling happens after this scaling applies.
    /// </param>
    public sealed class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem, IIfcFillStyleSelect, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Definition from IFC4.3.0.0: The pattern by which the tiles are arranged. It defines the displacements, rotations and scale of each instance.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> TilingPattern;

        /// <summary>
        /// Definition from IFC4.3.0.0: The tiles to be used in the tiling pattern, which may be of different sizes, colours and patterns.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Tiles;

        /// <summary>
        /// Definition from IFC4.3.0.0: A positive scale that applies to the tiling pattern displacements and rotations. If omitted, the scale is unity.
        /// All the tiles scaling happens after this scaling applies.
        /// </summary>
        public readonly Entry<double> TilingScale;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFillAreaStyleTiles;
        }

        /// <inheritdoc/>
        public IfcFillAreaStyleTiles(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3) : this(database, id, tilingPattern_1, tiles_2, tilingScale_3, ComputeContentHash(tilingPattern_1, tiles_2, tilingScale_3)) => AddToDatabase();

        private IfcFillAreaStyleTiles(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3, uint contentHash) : base(database, id, contentHash)
        {
            TilingPattern = tilingPattern_1;
            Tiles = tiles_2;
            TilingScale = tilingScale_3;
        }

        /// <inheritdoc/>
        public static IfcFillAreaStyleTiles Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3)
        {
            uint hash = ComputeContentHash(tilingPattern_1, tiles_2, tilingScale_3);
            // The probe has no database and a null id and is never added. Only a miss leads to a
            // new entry being created.
            IEnumerable<IfcId> possibleDuplicates = db.ExistingIfcId(new IfcFillAreaStyleTiles(null, IfcId.Null, tilingPattern_1, tiles_2, tilingScale_3, hash));
            if (possibleDuplicates != null)
                return (IfcFillAreaStyleTiles)db.GetObject(new IfcId(possibleDuplicates.Select(x => x.Id).Min()));

            var res = new IfcFillAreaStyleTiles(db, new IfcId(db.MaxIfcId() + 1), tilingPattern_1, tiles_2, tilingScale_3, hash);
            res.AddToDatabase();
            return res;
        }

        /// <inheritdoc/>
        public static (bool, IfcBase) TryFillAreaStyleTilesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            string d;
            bool ok = true;

            d = data.Count < 1 ? "$" : data[0];
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> attr_1_tilingPattern))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleTiles " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                // A failed list becomes unset with a shared empty collection, so later code never
                // sees a null list from this path.
                attr_1_tilingPattern = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = data.Count < 2 ? "$" : data[1];
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> attr_2_tiles))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleTiles " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                attr_2_tiles = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = data.Count < 3 ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(d, out Entry<double> attr_3_tilingScale))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcFillAreaStyleTiles " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                // A failed scale is stored as unset with 0.0. The unset flag, not the number,
                // marks it as missing.
                attr_3_tilingScale = new Entry<double>(DataEntry.Null, 0.0);
            }

            return (ok, new IfcFillAreaStyleTiles(database, id, attr_1_tilingPattern, attr_2_tiles, attr_3_tilingScale));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return (IfcId.ToIfcString() + "= IFCFILLAREASTYLETILES(" + TilingPattern.ToIfcString() + "," + Tiles.ToIfcString() + "," + TilingScale.ToIfcString() + ");");
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The null check guards lists built through the constructor, which may hold a null
            // collection even when Data reports a value.
            if ((TilingPattern.Data == DataEntry.Value) && (TilingPattern.Value != null))
                foreach (IfcId id in TilingPattern.Value.Where(id => !id.IsNull))
                    yield return id;

            if ((Tiles.Data == DataEntry.Value) && (Tiles.Value != null))
                foreach (IfcId id in Tiles.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId IfcId_copy = IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> attr_1_tilingPattern_copy = TilingPattern.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> attr_2_tiles_copy = Tiles.IfcIdCopy(map);
            // The scale holds no ids, so it is passed through unchanged, and the constructor adds
            // the copy to the other database.
            var res_3_copy = new IfcFillAreaStyleTiles(other, IfcId_copy, attr_1_tilingPattern_copy, attr_2_tiles_copy, TilingScale);
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcFillAreaStyleTiles o)
                    if (TilingPattern.ContentEquals(o.TilingPattern))
                        if (Tiles.ContentEqualsExpressSet(o.Tiles))
                            if (TilingScale == o.TilingScale)
                                return true;
            return false;
        }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3)
        {
            Crc32 hash = new Crc32();
            hash.Add(tilingPattern_1);
            // Tiles are hashed as an unordered set to match the set comparison in SameContent.
            // Hashing them in order would make equal entries hash differently.
            hash.AddExpressSet(tiles_2);
            hash.Add(tilingScale_3);
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, TilingPattern, addOns);
            // Tiles again use set semantics here, matching the deep comparison in DeepEquals.
            hash.AddDeepHashExpressSet(Database, Tiles, addOns);
            hash.Add(TilingScale);
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            hash.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFillAreaStyleTiles o)) return false;
            if (!Database.DeepEquals(TilingPattern, thisAddOns, o.Database, o.TilingPattern, itemAddOns)) return false;
            // Tiles are compared regardless of order, while TilingPattern above is compared
            // position by position.
            if (!Database.DeepEqualsExpressSet(Tiles, thisAddOns, o.Database, o.Tiles, itemAddOns)) return false;
            if (TilingScale != o.TilingScale) return false;
            List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            List<IfcId> itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> l2) ? l2 : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, o.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
