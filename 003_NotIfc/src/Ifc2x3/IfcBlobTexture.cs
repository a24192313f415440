/*
 * Models an IfcBlobTexture entity in an IfcDatabase: the IfcSurfaceTexture fields plus two entity
 * references, RasterFormat and RasterCode. Instances are made three ways: by parsing the attribute
 * strings of one STEP instance, by Spawn, which reuses a matching entity or takes the next free
 * id, and by AddCopyTo, which rebuilds the entity in another database with its ids remapped. A
 * CRC32 content hash of all six attributes goes to the base constructor. DeepHash and DeepEquals
 * compare referenced entities and add-on lists, possibly across two databases. ToString writes the
 * entity back as a STEP line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;
namespace NotIfc.Ifc2x3
{

    public sealed class IfcBlobTexture : IfcSurfaceTexture
    {
    
        /// <summary>
        /// ReferencedIfcIds reports these references only when they hold a value with a non-null
        /// id.
        /// </summary>
        public readonly Entry<IfcId> RasterFormat;
        public readonly Entry<IfcId> RasterCode;

        public override IfcClassId ClassId() { return IfcClassId.IfcBlobTexture; }

        /// <summary>
        /// Computes the content hash, then registers the object through AddToDatabase, so every
        /// object made with this overload lands in database.
        /// </summary>
        public IfcBlobTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<IfcId> rasterFormat_5, Entry<IfcId> rasterCode_6)
            : this(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, rasterFormat_5, rasterCode_6,
                   ComputeContentHash(repeatS_1, repeatT_2, textureType_3, textureTransform_4, rasterFormat_5, rasterCode_6)) { AddToDatabase(); }
        /// <summary>
        /// Only stores the fields and does not register. This lets Spawn build a probe with a null
        /// database, and register the real object only after its fields are set.
        /// </summary>
        private IfcBlobTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<IfcId> rasterFormat_5, Entry<IfcId> rasterCode_6, uint contentHash)
            : base(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, contentHash)
            {
               RasterFormat = rasterFormat_5;
               RasterCode = rasterCode_6; 
            }

        public static IfcBlobTexture Spawn(IfcDatabase db, 
            Entry<bool> repeatS_1, 
            Entry<bool> repeatT_2, 
            Entry<IfcSurfaceTextureEnum> textureType_3, 
            Entry<IfcId> textureTransform_4, 
            Entry<IfcId> rasterFormat_5, 
            Entry<IfcId> rasterCode_6)
        {
            var hash = ComputeContentHash(repeatS_1, repeatT_2, textureType_3, textureTransform_4, rasterFormat_5, rasterCode_6);
            // The probe, with no database and IfcId.Null, is built only to look up entities with
            // equal content. When several match, the smallest id wins, so repeated Spawn calls
            // with equal arguments return the same object.
            var existing = db.ExistingIfcId(new IfcBlobTexture(null, IfcId.Null, repeatS_1, repeatT_2, textureType_3, textureTransform_4, rasterFormat_5, rasterCode_6, hash));
            if (existing != null)
                return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcBlobTexture;

            // With no match, the id is one above the current maximum: a database whose highest id
            // is 120 gets #121.
            var created = new IfcBlobTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, textureType_3, textureTransform_4, rasterFormat_5, rasterCode_6, hash);
            created.AddToDatabase();
            return created;
        }

        /// <summary>
        /// Reads attributes by position. Any missing position is parsed as the STEP unset marker
        /// "$", so a list of four strings gives RasterFormat and RasterCode from "$". A field that
        /// fails to parse logs an error, clears success and falls back to a Null entry, so parsing
        /// always goes on to build an object.
        /// </summary>
        public static (bool success, IfcBase value) TryBlobTextureFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string dataStr;
            dataStr = data.Count > 0 ? data[0] : "$";
            Entry<bool> repeatS_1; if (!dataStr.TryFromIfcString(out repeatS_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataStr); repeatS_1 = new Entry<bool>(DataEntry.Null, false); }
            dataStr = data.Count > 1 ? data[1] : "$";
            Entry<bool> repeatT_2; if (!dataStr.TryFromIfcString(out repeatT_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + dataStr); repeatT_2 = new Entry<bool>(DataEntry.Null, false); }
            dataStr = data.Count > 2 ? data[2] : "$";
            Entry<IfcSurfaceTextureEnum> textureType_3; if (!dataStr.TryFromIfcString(out textureType_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcSurfaceTextureEnum> from " + dataStr); textureType_3 = new Entry<IfcSurfaceTextureEnum>(DataEntry.Null, IfcSurfaceTextureEnum.NULL); }
            dataStr = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> textureTransform_4; if (!dataStr.TryFromIfcString(out textureTransform_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr); textureTransform_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> rasterFormat_5; if (!dataStr.TryFromIfcString(out rasterFormat_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr); rasterFormat_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> rasterCode_6; if (!dataStr.TryFromIfcString(out rasterCode_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcBlobTexture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr); rasterCode_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            
            // The public constructor registers the entity in database even when success is false.
            return (success, new IfcBlobTexture(database, id,
                repeatS_1, repeatT_2, textureType_3, textureTransform_4, rasterFormat_5, rasterCode_6));
        }

        public override string ToString() 
        {
            // The two raster references are written with SelectToIfcString and the database,
            // unlike the inherited fields.
            return IfcId.ToIfcString() + "= IFCBLOBTEXTURE(" + 
                    RepeatS.ToIfcString() + "," + 
                    RepeatT.ToIfcString() + "," + 
                    TextureType.ToIfcString() + "," + 
                    TextureTransform.ToIfcString() + "," + 
                    RasterFormat.SelectToIfcString(Database) + "," + 
                    RasterCode.SelectToIfcString(Database) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var it in base.ReferencedIfcIds()) yield return it;
            // The base type's ids come first, then each set, non-null raster reference.
            if (RasterFormat.Data == DataEntry.Value && !RasterFormat.Value.IsNull) yield return RasterFormat.Value;
            if (RasterCode.Data == DataEntry.Value && !RasterCode.Value.IsNull) yield return RasterCode.Value;
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This entity's id and each reference are translated through map. The public
            // constructor then registers the copy in other, while the boolean and enum entries are
            // passed on as they are.
            var thisId = IfcId.IfcIdCopy(map);
            var TextureTransform_4 = TextureTransform.IfcIdCopy(map);
            var RasterFormat_5 = RasterFormat.IfcIdCopy(map);
            var RasterCode_6 = RasterCode.IfcIdCopy(map);
            new IfcBlobTexture(other, thisId, RepeatS, RepeatT, TextureType, TextureTransform_4, RasterFormat_5, RasterCode_6);
        }
        
        /// <summary>
        /// Delegates to SameContent, so both compare all six entries with ==, with references
        /// compared by id.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item != null && item is IfcBlobTexture x &&
                RepeatS == x.RepeatS &&
                RepeatT == x.RepeatT &&
                TextureType == x.TextureType &&
                TextureTransform == x.TextureTransform &&
                RasterFormat == x.RasterFormat &&
                RasterCode == x.RasterCode;
        }

        private static uint ComputeContentHash(
            Entry<bool> repeatS_1, 
            Entry<bool> repeatT_2, 
            Entry<IfcSurfaceTextureEnum> textureType_3, 
            Entry<IfcId> textureTransform_4, 
            Entry<IfcId> rasterFormat_5, 
            Entry<IfcId> rasterCode_6)
        {
            // The order of the Add calls is part of the hash. For the enum, the DataEntry state
            // byte goes in first, and the value byte only when a value is present, so every Null
            // entry hashes alike whatever value it carries.
            var crc = new Crc32();
            crc.Add(repeatS_1);
            crc.Add(repeatT_2);
            crc.Add((byte)textureType_3.Data);
            if (textureType_3.Data == DataEntry.Value)
                crc.Add((byte)textureType_3.Value);
            crc.Add(textureTransform_4);
            crc.Add(rasterFormat_5);
            crc.Add(rasterCode_6);
            return crc.Inverse;
        }

        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, references are hashed through AddDeepHash with the database
        /// and addOns rather than as raw ids. Last comes the hash of the add-on list stored under
        /// this IfcId, or of null when addOns is null or lacks the key.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add(RepeatS);
            crc.Add(RepeatT);
            crc.Add((byte)TextureType.Data);
            if (TextureType.Data == DataEntry.Value)
                crc.Add((byte)TextureType.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, TextureTransform, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RasterFormat, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RasterCode, addOns);
            if (addOns !=null && addOns.TryGetValue(IfcId, out var myAddOns))
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            else 
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
            return crc.Inverse;
        }

         /// <summary>
         /// Plain entries are checked first for cheap rejection, then each reference is compared
         /// across the two databases, and finally each side's add-on list, looked up by its own
         /// IfcId. A missing map or key counts as null for that side.
         /// </summary>
         public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            var itemX = item as IfcBlobTexture;
            if (itemX == null)
                return false;
            if (this.RepeatS != itemX.RepeatS) return false;
            if (this.RepeatT != itemX.RepeatT) return false;
            if (this.TextureType != itemX.TextureType) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.TextureTransform, thisAddOns, itemX.Database, itemX.TextureTransform, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RasterFormat, thisAddOns, itemX.Database, itemX.RasterFormat, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RasterCode, thisAddOns, itemX.Database, itemX.RasterCode, itemAddOns)) return false;
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
            var itemAddOnX = itemAddOns != null && itemAddOns.TryGetValue(itemX.IfcId, out var itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, itemX.Database, itemAddOnX, itemAddOns, true);
        }
    }
}
