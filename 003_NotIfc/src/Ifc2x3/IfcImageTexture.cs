/*
 * Holds an image-texture record that adds one reference, UrlReference, to the surface-texture
 * base, and supports building, parsing, writing, copying and comparing it. Each construction first
 * computes a CRC32 content hash over all five attributes and hands it to the base constructor. The
 * public constructor then calls AddToDatabase, while Spawn first asks the database for an object
 * with equal content and returns that instead when one exists. SameContent compares the stored
 * entries directly, whereas DeepHash and DeepEquals resolve references through the owning database
 * and also fold in the add-on list kept under this object's id.
 */
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcImageTexture : IfcSurfaceTexture
    {
        /// <summary>
        /// The only attribute this class adds beyond the base; ToString writes it through the
        /// select writer, which is given the database.
        /// </summary>
        public readonly Entry<IfcId> UrlReference;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcImageTexture;
        } // ClassId()

        /// <summary>
        /// Computes the content hash from the five attributes, chains to the private constructor
        /// and then calls AddToDatabase, so every object made through this constructor is added
        /// right away; the parser and AddCopyTo rely on that.
        /// </summary>
        public IfcImageTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<IfcId> urlReference_5)
            : this(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, urlReference_5, ComputeContentHash(repeatS_1, repeatT_2, textureType_3, textureTransform_4, urlReference_5))
        {
            AddToDatabase();
        }


        /// <summary>
        /// Does not call AddToDatabase, which lets Spawn build a detached probe object for the
        /// lookup and decide separately whether to add a new one.
        /// </summary>
        private IfcImageTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<IfcId> urlReference_5, uint contentHash)
           : base(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, contentHash)
        {
            UrlReference = urlReference_5;
        }

        public static IfcImageTexture Spawn(IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<IfcId> urlReference_5)
        {
            // Computed once and passed to both the probe object and the possible new object, so
            // neither has to hash again.
            uint tmpHash = ComputeContentHash(repeatS_1, repeatT_2, textureType_3, textureTransform_4, urlReference_5);

            // Probe object with no database and the null id, built only so the database can search
            // for an object with matching content.
            var same = db.ExistingIfcId(new IfcImageTexture(null, NotIfc.IfcId.Null, repeatS_1, repeatT_2, textureType_3, textureTransform_4, urlReference_5, tmpHash));
            if (same != null)
                return (IfcImageTexture)db.GetObject(new IfcId(same.Select(x => x.Id).Min()));

            // The new id is one past the database's current maximum, so the maximum 41 yields id
            // 42.
            IfcImageTexture result = new IfcImageTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, textureType_3, textureTransform_4, urlReference_5, tmpHash);
            // Added explicitly because the private constructor does not add it.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads five positional fields in attribute order; a missing position is read as "$", the
        /// STEP text for an unset value, so a short list does not throw. A field that fails to
        /// parse logs an error, is replaced by a Null entry and clears success, but parsing goes
        /// on, and the object is built and added through the public constructor even when success
        /// is false.
        /// </summary>
        public static (bool, IfcBase) TryImageTextureFromIfcString(IfcDatabase database, IfcId id, QGuid c, System.Collections.Generic.List<string> data)
        {
            bool success = true;

            string px = 0 < data.Count ? data[0] : "$";
            Entry<bool> repeatS_1;
            if (!ImportIO.TryFromIfcString(px, out repeatS_1))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + px);
                repeatS_1 = new Entry<bool>(DataEntry.Null, false);
            }

            px = 1 < data.Count ? data[1] : "$";
            Entry<bool> repeatT_2;
            if (!ImportIO.TryFromIfcString(px, out repeatT_2))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + px);
                repeatT_2 = new Entry<bool>(DataEntry.Null, false);
            }

            px = 2 < data.Count ? data[2] : "$";
            Entry<IfcSurfaceTextureEnum> textureType_3;
            if (!ImportIO.TryFromIfcString(px, out textureType_3))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcSurfaceTextureEnum> from " + px);
                textureType_3 = new Entry<IfcSurfaceTextureEnum>(DataEntry.Null, IfcSurfaceTextureEnum.NULL);
            }

            px = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> textureTransform_4;
            if (!ImportIO.TryFromIfcString(px, out textureTransform_4))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                textureTransform_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> urlReference_5;
            if (!ImportIO.TryFromIfcString(px, out urlReference_5))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcImageTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                urlReference_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            return (success, new IfcImageTexture(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, urlReference_5));
        }

        public override string ToString()
        {
            // Fields are written in attribute order, separated by commas, with the id and "=" in
            // front and ");" at the end.
            return IfcId.ToIfcString() + "= IFCIMAGETEXTURE("
                + RepeatS.ToIfcString() + ","
                + RepeatT.ToIfcString() + ","
                + TextureType.ToIfcString() + ","
                + TextureTransform.ToIfcString() + ","
                + UrlReference.SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// Yields the base class's ids first, then UrlReference only when it holds a value that is
        /// not the null id.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;

            if (UrlReference.Data == DataEntry.Value)
            {
                var id = UrlReference.Value;
                if (!id.IsNull)
                    yield return UrlReference.Value;
            }

        } // ReferencedIfcIds()

        /// <summary>
        /// Maps this object's id and both reference attributes through map, passes the boolean and
        /// enum values unchanged, and builds the copy in the other database through the public
        /// constructor, which adds it there.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            var textureTransform_4 = TextureTransform.IfcIdCopy(map);
            var urlReference_5 = UrlReference.IfcIdCopy(map);
            _ = new IfcImageTexture(other, id, RepeatS, RepeatT, TextureType, textureTransform_4, urlReference_5);
        }

        public override bool SameData(IIfcBase item)
        {
            // With no global id or owner history at this level, data equality is the same as
            // content equality.
            return SameContent(item);
        } // SameData()

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var o = item as IfcImageTexture;
            if (o == null) return false;

            return
            RepeatS == o.RepeatS
            && RepeatT == o.RepeatT
            && TextureType == o.TextureType
            && TextureTransform == o.TextureTransform
            && UrlReference == o.UrlReference;
        } // SameContent()
        /// <summary>
        /// Feeds the attributes in declaration order; the enum contributes its Data state byte and,
        /// only when it holds a value, its value byte as well, so an unset enum adds one byte and a
        /// set one adds two.
        /// </summary>
        private static uint ComputeContentHash(Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<IfcId> urlReference_5)
        {
            Crc32 tmpHash = new Crc32();
            tmpHash.Add(repeatS_1);
            tmpHash.Add(repeatT_2);
            tmpHash.Add((byte)textureType_3.Data);
            if (textureType_3.Data == DataEntry.Value)
                tmpHash.Add((byte)textureType_3.Value);
            tmpHash.Add(textureTransform_4);
            tmpHash.Add(urlReference_5);

            return tmpHash.Inverse;
        } // ComputeContentHash()


        /// <summary>
        /// An image texture is not an add-on to any other object.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        } // AddOnTo()


        /// <summary>
        /// Plain values are hashed as in ComputeContentHash, while the two references are hashed
        /// through AddDeepHash with the database and add-on dictionary, so the result depends on
        /// what the references point to rather than on their ids.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 tmpHash = new Crc32();

            tmpHash.Add(RepeatS);
            tmpHash.Add(RepeatT);
            tmpHash.Add((byte)TextureType.Data);
            if (TextureType.Data == DataEntry.Value)
                tmpHash.Add((byte)TextureType.Value);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, TextureTransform, addOns);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, UrlReference, addOns);
            // A null dictionary or a missing entry for this id gives a null list, which is passed
            // on to the set hash.
            var tmpAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tmpAddOnRef) ? tmpAddOnRef : null;
            tmpHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, tmpAddOns, addOns, true));

            return tmpHash.Inverse;
        } // DeepHash()

        /// <summary>
        /// Checks the same fields in the same order as DeepHash and stops at the first mismatch;
        /// each side resolves its references in its own database with its own add-on dictionary, so
        /// objects from two different databases can compare equal.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var o = item as IfcImageTexture;
            if (o == null) return false;

            if (!(RepeatS == o.RepeatS)) return false;
            if (!(RepeatT == o.RepeatT)) return false;
            if (!(TextureType == o.TextureType)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TextureTransform, thisAddOns, o.Database, o.TextureTransform, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UrlReference, thisAddOns, o.Database, o.UrlReference, itemAddOns)) return false;
            var tmpAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmpAddOnRef) ? tmpAddOnRef : null;
            var otmpAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otmpAddOnRef) ? otmpAddOnRef : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, tmpAddOns, thisAddOns, o.Database, otmpAddOns, itemAddOns, true);
        } // DeepEquals()

    } // IfcImageTexture
} // NotIfc.Ifc2x3
