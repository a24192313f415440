/*
 * Models a blob texture entity that adds two references, RasterFormat and RasterCode, to a surface
 * texture and keeps it in an IfcDatabase. Instances enter a database in one of two ways: the
 * public constructor hashes the content and registers itself, while Spawn first asks the database
 * for an equal entity and reuses it. TryBlobTextureFromIfcString builds an instance from a list of
 * attribute strings and puts null entries in place of anything it cannot parse. ToString writes
 * the entity back as one IFC text line. The same seven attributes, in the same order, drive the
 * content hash, content comparison, deep hash and deep equality.
 */
using System;
using SMath = System.Math;
using SXml = System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Obtevia;
using QGuid = Obtevia.QGuid;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The seven attributes are split between IfcSurfaceTexture, which holds the first five, and
    /// this class, which adds the last two.
    /// </summary>
    public sealed class IfcBlobTexture : IfcSurfaceTexture, IIfcBase
    {
        #region Fields

        /// <summary>
        /// Entity reference: AddCopyTo remaps its IfcId, ReferencedIfcIds yields it when it holds a
        /// non-null value, and DeepEquals compares it through the database.
        /// </summary>
        public readonly Entry<IfcId> RasterFormat;
        /// <summary>
        /// Every method that visits references treats this exactly like RasterFormat.
        /// </summary>
        public readonly Entry<IfcId> RasterCode;

        #endregion

        #region Constructors

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBlobTexture;
        }

        public IfcBlobTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7)
            : this(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7, ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7))
        {
            // This runs after the chained constructor has assigned both raster fields, so the
            // database receives a fully initialised instance.
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without registering with any database, which lets Spawn build a throwaway
        /// probe with a null database and IfcId.Null.
        /// </summary>
        private IfcBlobTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7, uint contentHash)
            : base(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, contentHash)
        {
            RasterFormat = rasterFormat_6;
            RasterCode = rasterCode_7;
        }

        /// <summary>
        /// Returns an existing equal entity instead of adding a duplicate. For example, if
        /// ExistingIfcId reports #12 and #7, the lowest Id, 7, is looked up and returned. With no
        /// match, the new entity gets MaxIfcId()+1, so a database whose highest Id is 40 yields
        /// #41.
        /// </summary>
        public static IfcBlobTexture Spawn(IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7)
        {
            uint contentHash = ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7);

            // The probe comes from the private constructor, so the lookup itself registers
            // nothing; only a null result leads to creating a new entity.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBlobTexture(null, IfcId.Null, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7, contentHash));
            if (existing != null)
            {
                IfcId id = new IfcId(existing.Select(x => x.Id).Min());
                return (IfcBlobTexture)db.GetObject(id);
            }

            IfcBlobTexture result = new IfcBlobTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7, contentHash);
            // Registration is done here because the private constructor does not do it.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parses seven positional attribute strings, and a missing position is read as "$". Each
        /// failure logs an error that names the entity Id, clears the success flag and stores a
        /// null entry in that slot. One bad attribute therefore still yields an instance, returned
        /// together with false.
        /// </summary>
        public static (bool, IfcBase) TryBlobTextureFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            String s;
            bool result = true;

            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> repeatS_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                repeatS_1 = new Entry<bool>(DataEntry.Null, default);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> repeatT_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                repeatT_2 = new Entry<bool>(DataEntry.Null, default);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> mode_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                mode_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> textureTransform_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                textureTransform_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> parameter_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Unlike the scalar slots, which carry default or IfcId.Null, this null entry
                // carries ImportIO.EmptyIfcIdCollection as its value.
                parameter_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> rasterFormat_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                rasterFormat_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> rasterCode_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                rasterCode_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor registers this instance in database even when result is
            // false.
            return (result, new IfcBlobTexture(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, rasterFormat_6, rasterCode_7));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the Id, then IFCBLOBTEXTURE(...) with the attributes in declaration order. Mode,
        /// Parameter and both raster references go through SelectToIfcString with the owning
        /// database; the two flags and TextureTransform go through ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCBLOBTEXTURE(" + ImportIO.ToIfcString(RepeatS) + "," + ImportIO.ToIfcString(RepeatT) + "," + ImportIO.SelectToIfcString(Mode, Database) + "," + ImportIO.ToIfcString(TextureTransform) + "," + ImportIO.SelectToIfcString(Parameter, Database) + "," + ImportIO.SelectToIfcString(RasterFormat, Database) + "," + ImportIO.SelectToIfcString(RasterCode, Database) + ");";
        }

        /// <summary>
        /// Yields the base class references first, then each raster reference only if it holds a
        /// value other than IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
                yield return id;
            if (RasterFormat.Data == DataEntry.Value && !RasterFormat.Value.IsNull)
                yield return RasterFormat.Value;
            if (RasterCode.Data == DataEntry.Value && !RasterCode.Value.IsNull)
                yield return RasterCode.Value;
        }

        /// <summary>
        /// Rebuilds this entity in other with its Id and every reference translated through map.
        /// RepeatS and RepeatT are plain flags and pass through unchanged, and the new instance
        /// registers itself in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId IfcIdCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> modeCopy = Mode.IfcIdCopy(map);
            Entry<IfcId> textureTransformCopy = TextureTransform.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> parameterCopy = Parameter.IfcIdCopy(map);
            Entry<IfcId> rasterFormatCopy = RasterFormat.IfcIdCopy(map);
            Entry<IfcId> rasterCodeCopy = RasterCode.IfcIdCopy(map);

            new IfcBlobTexture(other, IfcIdCopy, RepeatS, RepeatT, modeCopy, textureTransformCopy, parameterCopy, rasterFormatCopy, rasterCodeCopy);
        }

        /// <summary>
        /// For this type, same data means same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Null or any other type compares unequal.
            if (item != null && item is IfcBlobTexture other)
            {
                if (RepeatS != other.RepeatS)
                    return false;
                if (RepeatT != other.RepeatT)
                    return false;
                if (Mode != other.Mode)
                    return false;
                if (TextureTransform != other.TextureTransform)
                    return false;
                // Parameter is a collection, so it is compared by content; the other attributes
                // use the Entry inequality operator.
                if (!Parameter.ContentEquals(other.Parameter))
                    return false;
                if (RasterFormat != other.RasterFormat)
                    return false;
                if (RasterCode != other.RasterCode)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Feeds all seven attributes into one CRC-32 in declaration order, and that order is part
        /// of the resulting value.
        /// </summary>
        private static uint ComputeContentHash(Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> rasterFormat_6, Entry<IfcId> rasterCode_7)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, repeatS_1);
            ImportIO.Add(crc32, repeatT_2);
            ImportIO.Add(crc32, mode_3);
            ImportIO.Add(crc32, textureTransform_4);
            // The collection goes through ImportExtensions.Add instead of ImportIO.Add.
            ImportExtensions.Add(crc32, parameter_5);
            ImportIO.Add(crc32, rasterFormat_6);
            ImportIO.Add(crc32, rasterCode_7);
            return crc32.Inverse;
        }

        #endregion

        #region Deep hash support

        /// <summary>
        /// This entity is an add-on to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The flags are hashed directly. Each reference goes through
        /// ImportDeepComparison.AddDeepHash with Database and addOns, not as a bare Id as in
        /// ComputeContentHash. Finally the add-on set recorded under this IfcId is mixed in, with
        /// null passed when addOns has no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, RepeatS);
            ImportIO.Add(crc32, RepeatT);
            ImportDeepComparison.AddDeepHash(crc32, Database, Mode, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, TextureTransform, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Parameter, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RasterFormat, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RasterCode, addOns);
            List<IfcId> ad;
            ad = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> outAd) ? outAd : null;
            crc32.Add(Database.DeepHashExpressSet(ad, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Follows the same attribute order as DeepHash: flags by value, then each reference
        /// through Database.DeepEquals against the other entity's own database, then the add-on
        /// sets.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcBlobTexture other))
                return false;
            if (RepeatS != other.RepeatS)
                return false;
            if (RepeatT != other.RepeatT)
                return false;
            if (!Database.DeepEquals(Mode, thisAddOns, other.Database, other.Mode, itemAddOns))
                return false;
            if (!Database.DeepEquals(TextureTransform, thisAddOns, other.Database, other.TextureTransform, itemAddOns))
                return false;
            if (!Database.DeepEquals(Parameter, thisAddOns, other.Database, other.Parameter, itemAddOns))
                return false;
            if (!Database.DeepEquals(RasterFormat, thisAddOns, other.Database, other.RasterFormat, itemAddOns))
                return false;
            if (!Database.DeepEquals(RasterCode, thisAddOns, other.Database, other.RasterCode, itemAddOns))
                return false;
            List<IfcId> thisAd;
            // Each side looks up its own map under its own Id, because the two entities may live
            // in different databases.
            thisAd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> outThisAd) ? outThisAd : null;
            List<IfcId> itemAd;
            itemAd = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> outItemAd) ? outItemAd : null;
            return Database.DeepEqualsExpressSet(thisAd, thisAddOns, other.Database, itemAd, itemAddOns, true);
        }

        #endregion
    }
}
