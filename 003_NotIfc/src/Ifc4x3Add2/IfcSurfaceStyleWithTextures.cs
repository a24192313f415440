/*
 * Keeps a surface style element whose only attribute is a list of ids of texture entities, stored
 * in an IfcDatabase. Instances come from the text reader, from Spawn (which returns an existing
 * entity when one has equal content), or from AddCopyTo into another database. Every instance
 * except Spawn's lookup probe is registered through AddToDatabase. The CRC content hash built at
 * construction is what Spawn's lookup uses. SameContent compares the texture list directly, while
 * DeepHash and DeepEquals follow the references through the database and the add-on map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSurfaceStyleWithTextures : IfcPresentationItem, IIfcSurfaceStyleElementSelect
    {
        /// <summary>
        /// Ids of the referenced textures; the Entry's Data flag tells whether a list is present,
        /// and ReferencedIfcIds here and IfcSurfaceTexture.UsedInStyles read Value only when Data
        /// equals DataEntry.Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Textures;

        public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceStyleWithTextures; }

        /// <summary>
        /// The texture entry is hashed before chaining because the base constructor needs the hash.
        /// AddToDatabase runs after the field is set, so the database receives a complete object,
        /// and callers need not add the result themselves.
        /// </summary>
        public IfcSurfaceStyleWithTextures(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textures_1) : this(database, id, textures_1, ComputeContentHash(textures_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the entry without registering the object, which lets Spawn build a probe with a
        /// null database and IfcId.Null that enters no database.
        /// </summary>
        IfcSurfaceStyleWithTextures(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textures_1, UInt32 contentHash) : base(database, id, contentHash)
        {
            this.Textures = textures_1;
        }
        #region Optimization

        /// <summary>
        /// Creates an entity of this type and adds it to the database or returns an existing one with the same content from the database.
        /// </summary>
        public static IfcSurfaceStyleWithTextures Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> textures_1)
        {
            var contentHash = ComputeContentHash(textures_1);
            // The probe carries the same content hash as any stored entity with equal content, so
            // ExistingIfcId can find candidates; a non-null result lists all matches.
            var result = db.ExistingIfcId(new IfcSurfaceStyleWithTextures(null, IfcId.Null, textures_1, contentHash));
            // With several matches the lowest id wins, so repeated calls return the same entity:
            // for matches #12 and #40 the result is #12.
            if (result != null)
                return (IfcSurfaceStyleWithTextures)db.GetObject(new IfcId(result.Select(x => x.Id).Min()));
            else
            {
                // A new entity takes the number one past the database maximum, for example 58 when
                // the highest id is 57. It is added explicitly because the private constructor
                // does not add itself.
                var newInstance = new IfcSurfaceStyleWithTextures(db, new IfcId(db.MaxIfcId() + 1), textures_1, contentHash);
                newInstance.AddToDatabase();
                return newInstance;
            }
        }
        #endregion
        #region Text Reader
        public static (bool, IfcBase) TrySurfaceStyleWithTexturesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s;
            // The argument is taken by position; an empty list yields "$", the STEP file marker
            // for an omitted value.
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> textures_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleWithTextures " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // On failure the error is reported and the attribute becomes a null entry with an
                // empty id collection. The entity is still built and added, and the false flag is
                // the only sign of the fallback.
                textures_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (success, new IfcSurfaceStyleWithTextures(database, id, textures_1));
        }
        #endregion
        #region Text Writer
        public override string ToString()
        {
            // Writes the instance line as the id, then the uppercase entity name and the single
            // attribute, in the position the reader takes it from.
            return IfcId.ToIfcString() + "= IFCSURFACESTYLEWITHTEXTURES(" + Textures.ToIfcString() + ");";
        }
        #endregion

        #region Attributes
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Nothing is yielded when the entry is absent or its list is null, and null ids inside
            // the list are skipped.
            if (Textures.Data == DataEntry.Value && Textures.Value != null)
                foreach (var id in Textures.Value!.Where(id => !id.IsNull))
                    yield return id;
        }
        #endregion
        #region Reverse
        #endregion
        #region AddCopyTo
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and each texture id are translated through map. The new object
            // registers itself in other through the public constructor, so nothing is returned.
            var newId = IfcId.IfcIdCopy(map);
            var newTextures_1 = Textures.IfcIdCopy(map);
            new IfcSurfaceStyleWithTextures(other, newId, newTextures_1);
        }
        #endregion
        #region Comparison
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Only the texture entries decide equality, compared through ContentEquals.
            if (item is IfcSurfaceStyleWithTextures instance)
                return
                    Textures.ContentEquals(instance.Textures);
            return false;
        }
        static UInt32 ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> textures_1)
        {
            // A fresh CRC accumulator over the one entry, so entities with equal content get equal
            // hashes.
            Crc32 crc = new Crc32();
            ImportExtensions.Add(crc, textures_1);
            return crc.Inverse;
        }
        #endregion
        #region Deep Comparison
        /// <summary>
        /// This entity is attached to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, Boolean callAsAddOn)
        {
            var crc = new Crc32();
            // The texture references are hashed through ImportDeepComparison together with the
            // database and the add-on map, not added as raw numbers.
            ImportDeepComparison.AddDeepHash(crc, Database, Textures, addOns);
            List<IfcId>? itemAddOns;
            // Add-ons recorded under this entity's own id are used, or null when there is no map
            // or no entry for it. Their set hash is folded in, so a difference in add-ons changes
            // the result.
            itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var out_6) ? out_6 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            return crc.Inverse;
        }
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, Boolean callAsAddOn)
        {
            // Returns false for null or any other type, and then for differing texture references
            // compared across the two databases.
            if (item == null)
                return false;
            if (!(item is IfcSurfaceStyleWithTextures))
                return false;
            var instance = (IfcSurfaceStyleWithTextures)item;
            if (!ImportDeepComparison.DeepEquals(Database, Textures, thisAddOns, instance.Database, instance.Textures, itemAddOns))
                return false;
            List<IfcId>? thisItemAddOns;
            // Each side looks up its add-ons under its own id in its own map, because the two
            // entities can live in different databases under different ids.
            thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var out_7) ? out_7 : null;
            List<IfcId>? otherItemAddOns;
            otherItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var out_8) ? out_8 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, instance.Database, otherItemAddOns, itemAddOns, true);
        }
        #endregion
    }
}
