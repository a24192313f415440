/*
 * Holds a single attribute, TextureMaps, a list of ids, and wires it into an IfcDatabase through
 * parsing, Spawn deduplication, copying and content and deep comparison. Unlike the list
 * attributes in the sibling entities, TextureMaps goes through the ExpressSet helpers in
 * ComputeContentHash, SameContent, DeepHash and DeepEquals, and these four must stay consistent
 * with each other. The public constructor registers objects, while the private one builds
 * unregistered probes for lookup.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcTextureMap : IfcTextureCoordinate
   {
      public readonly Entry<ReadOnlyCollection<IfcId>> TextureMaps;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcTextureMap;
      }
      /// <summary>
      /// Registration happens only after the private constructor has assigned TextureMaps.
      /// </summary>
      public IfcTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textureMaps_1)
         : this(database, id, textureMaps_1, ComputeContentHash(textureMaps_1))
      {
         AddToDatabase();
      }
      private IfcTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> textureMaps_1, uint contentHash)
         : base(database, id, contentHash)
      {
         TextureMaps = textureMaps_1;
      }
      public static IfcTextureMap Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> textureMaps_1)
      {
         var contentHash = ComputeContentHash(textureMaps_1);
         var sameContent = db.ExistingIfcId(new IfcTextureMap(null, IfcId.Null, textureMaps_1, contentHash));
         // A null result means no stored object matched; otherwise the lowest matching id is
         // returned, so matches #9 and #15 yield #9.
         if (sameContent != null)
         {
            // use existing instance
            return (IfcTextureMap)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
         }
         else
         {
            // spawn new instance
            var newInstance = new IfcTextureMap(db, new IfcId(db.MaxIfcId() + 1), textureMaps_1, contentHash);
            // The id is MaxIfcId() + 1. The object must be added here because the private
            // constructor does not register it.
            newInstance.AddToDatabase();
            return newInstance;
         }
      }
      public static (bool, IfcBase) TryTextureMapFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
      {
         var success = true;
         string attr;
         // A missing attribute is read as "$".
         attr = data.Count > 0 ? data[0] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<ReadOnlyCollection<IfcId>> textureMaps_1))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcTextureMap " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attr);
            // A parse failure is logged and replaced by a Null entry with an empty collection. The
            // object is still built and registered, and only the false flag reports the problem.
            textureMaps_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         var ifc = new IfcTextureMap(database, id, textureMaps_1);
         return (success, ifc);
      }
      public override string ToString()
      {
         return IfcId.ToIfcString() + "= IFCTEXTUREMAP("
            + (TextureMaps).ToIfcString() + ");";
      }
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         if ((TextureMaps).Data == DataEntry.Value)
         {
            {
               // Entries without a value, null lists and null ids contribute nothing.
               if ((TextureMaps).Value != null)
               {
                  foreach (var id in (TextureMaps).Value.Where(id => !id.IsNull))
                  {
                     yield return id;
                  }
               }
            }
         }
      }
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // The copy gets the mapped id and mapped references, and the public constructor registers
         // it in other.
         var newId = IfcId.IfcIdCopy(map);
         var textureMapsCopy = (TextureMaps).IfcIdCopy(map);
         var new_ = new IfcTextureMap(other, newId, textureMapsCopy);
      }
      public override bool SameData(IIfcBase item)
      {
         return SameContent(item);
      }
      public override bool SameContent(IIfcBase item)
      {
         if (item != null && item is IfcTextureMap ifcTm)
         {
            // Uses the ExpressSet comparison to match the AddExpressSet hash in
            // ComputeContentHash.
            return (TextureMaps).ContentEqualsExpressSet(ifcTm.TextureMaps);
         }
         return false;
      }
      private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> textureMaps_1)
      {
         var crc = new Crc32();
         crc.AddExpressSet(textureMaps_1);
         return crc.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Crc32();
         // Referenced objects are hashed by their resolved content in Database, and then the
         // add-ons stored under this id are folded in. A missing addOns map or key gives null.
         ImportDeepComparison.AddDeepHashExpressSet(crc, Database, (TextureMaps), addOns);
         var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddOnsL) ? thisAddOnsL : null;
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return crc.Inverse;
      }
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null)
         {
            return false;
         }
         var ifcTm = item as IfcTextureMap;
         if (ifcTm == null)
         {
            return false;
         }
         // Each side resolves its references in its own database, so objects from different
         // databases can compare equal.
         if (!ImportDeepComparison.DeepEqualsExpressSet(Database, (TextureMaps), thisAddOns, ifcTm.Database, (ifcTm.TextureMaps), itemAddOns))
         {
            return false;
         }
         var thisAddOnsT = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsL) ? thisAddOnsL : null;
         var itemAddOnsT = itemAddOns != null && itemAddOns.TryGetValue(ifcTm.IfcId, out var itemAddOnsL) ? itemAddOnsL : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsT, thisAddOns, ifcTm.Database, itemAddOnsT, itemAddOns, true);
      }
   }
}
