/*
 * Models a block solid defined by a Position reference and three lengths, kept in an IfcDatabase.
 * The public constructor registers an instance directly, while Spawn reuses an equal existing one.
 * TryBlockFromIfcString parses four attribute strings, and ToString writes them back. Hashing and
 * comparison treat Position as a reference and the lengths as plain values.
 */
using System;
using SMath = System.Math;
using SXml = System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Obtevia;
using QGuid = Obtevia.QGuid;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBlock : IfcCsgPrimitive3D, IIfcBase
    {
        #region Fields

        /// <summary>
        /// A plain number, so it is never remapped on copy or yielded as a reference; comparisons
        /// use the Entry inequality operator, which makes them exact on the stored entry.
        /// </summary>
        public readonly Entry<double> XLength;
        public readonly Entry<double> YLength;
        public readonly Entry<double> ZLength;

        #endregion

        #region Constructors

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBlock;
        }

        /// <summary>
        /// Hashes the four attributes, chains to the private constructor, then registers only after
        /// all three lengths are assigned.
        /// </summary>
        public IfcBlock(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
            : this(database, id, position_1, xLength_2, yLength_3, zLength_4, ComputeContentHash(position_1, xLength_2, yLength_3, zLength_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, so Spawn can use it for a probe with a null database.
        /// </summary>
        private IfcBlock(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4, uint contentHash)
            : base(database, id, position_1, contentHash)
        {
            XLength = xLength_2;
            YLength = yLength_3;
            ZLength = zLength_4;
        }

        /// <summary>
        /// Reuses the lowest-Id match reported by ExistingIfcId. Otherwise it allocates
        /// MaxIfcId()+1 (for example #41 when the highest Id is 40) and registers the new block.
        /// </summary>
        public static IfcBlock Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
        {
            uint contentHash = ComputeContentHash(position_1, xLength_2, yLength_3, zLength_4);

            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBlock(null, IfcId.Null, position_1, xLength_2, yLength_3, zLength_4, contentHash));
            if (existing != null)
            {
                IfcId id = new IfcId(existing.Select(x => x.Id).Min());
                return (IfcBlock)db.GetObject(id);
            }

            IfcBlock result = new IfcBlock(db, new IfcId(db.MaxIfcId() + 1), position_1, xLength_2, yLength_3, zLength_4, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// A missing slot reads as "$". Each parse failure logs an error, sets the flag to false
        /// and stores a null entry, with 0 as the value for a length. The block is still built and
        /// registered either way.
        /// </summary>
        public static (bool, IfcBase) TryBlockFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            String s;
            bool result = true;

            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlock " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> xLength_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlock " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                xLength_2 = new Entry<double>(DataEntry.Null, default);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> yLength_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlock " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                yLength_3 = new Entry<double>(DataEntry.Null, default);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> zLength_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlock " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                zLength_4 = new Entry<double>(DataEntry.Null, default);
            }

            return (result, new IfcBlock(database, id, position_1, xLength_2, yLength_3, zLength_4));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the Id, IFCBLOCK and the four attributes in order, all through ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCBLOCK(" + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(XLength) + "," + ImportIO.ToIfcString(YLength) + "," + ImportIO.ToIfcString(ZLength) + ");";
        }

        /// <summary>
        /// The lengths hold no Ids, so only the base class references are yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
                yield return id;
        }

        /// <summary>
        /// Only Position needs remapping through map; the lengths are copied as they are into the
        /// new block, which registers itself in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId IfcIdCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> positionCopy = Position.IfcIdCopy(map);

            new IfcBlock(other, IfcIdCopy, positionCopy, XLength, YLength, ZLength);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Null or another type is unequal. Otherwise the four attributes are compared in
        /// declaration order, and the first difference returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcBlock other)
            {
                if (Position != other.Position)
                    return false;
                if (XLength != other.XLength)
                    return false;
                if (YLength != other.YLength)
                    return false;
                if (ZLength != other.ZLength)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The order Position, XLength, YLength, ZLength is part of the hash value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, position_1);
            ImportIO.Add(crc32, xLength_2);
            ImportIO.Add(crc32, yLength_3);
            ImportIO.Add(crc32, zLength_4);
            return crc32.Inverse;
        }

        #endregion

        #region Deep hash support

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Position is hashed through the entity it references in Database and the lengths by
        /// value. The add-ons registered under this IfcId are mixed in last, or null when there are
        /// none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Position, addOns);
            ImportIO.Add(crc32, XLength);
            ImportIO.Add(crc32, YLength);
            ImportIO.Add(crc32, ZLength);
            List<IfcId> ad;
            ad = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> outAd) ? outAd : null;
            crc32.Add(Database.DeepHashExpressSet(ad, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash: Position is compared deeply across the two databases and the lengths
        /// exactly. Then each side's add-on set is looked up under its own Id.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcBlock other))
                return false;
            if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns))
                return false;
            if (XLength != other.XLength)
                return false;
            if (YLength != other.YLength)
                return false;
            if (ZLength != other.ZLength)
                return false;
            List<IfcId> thisAd;
            thisAd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> outThisAd) ? outThisAd : null;
            List<IfcId> itemAd;
            itemAd = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> outItemAd) ? outItemAd : null;
            return Database.DeepEqualsExpressSet(thisAd, thisAddOns, other.Database, itemAd, itemAddOns, true);
        }

        #endregion
    }
}
