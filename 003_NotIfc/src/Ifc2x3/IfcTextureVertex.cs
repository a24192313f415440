/*
 * Holds a single attribute, a list of doubles, that refers to no other object. Parsing, Spawn
 * deduplication, copying and comparison follow the pattern of the entities that hold references,
 * but every step that would translate or resolve ids is gone. ReferencedIfcIds is empty, AddCopyTo
 * reuses Coordinates unchanged, and DeepHash hashes the numbers directly. The hash from
 * ComputeContentHash and the ContentEquals test in SameContent must agree for Spawn to find
 * existing vertices.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcTextureVertex : IfcBase
   {
      public readonly Entry<ReadOnlyCollection<double>> Coordinates;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcTextureVertex;
      }
      /// <summary>
      /// Order matters: the hash is computed first, then the fields are set, and the object is
      /// registered last.
      /// </summary>
      public IfcTextureVertex(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1)
         : this(database, id, coordinates_1, ComputeContentHash(coordinates_1))
      {
         AddToDatabase();
      }
      private IfcTextureVertex(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1, uint contentHash)
         : base(database, id, contentHash)
      {
         Coordinates = coordinates_1;
      }
      public static IfcTextureVertex Spawn(IfcDatabase db, Entry<ReadOnlyCollection<double>> coordinates_1)
      {
         var contentHash = ComputeContentHash(coordinates_1);
         var sameContent = db.ExistingIfcId(new IfcTextureVertex(null, IfcId.Null, coordinates_1, contentHash));
         // When matches exist the smallest id is taken, so #3 and #5 give #3; otherwise a new
         // object gets an id one past MaxIfcId.
         if (sameContent != null)
         {
            // use existing instance
            return (IfcTextureVertex)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
         }
         else
         {
            // spawn new instance
            var newInstance = new IfcTextureVertex(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, contentHash);
            // Needed because the private constructor leaves the object unregistered.
            newInstance.AddToDatabase();
            return newInstance;
         }
      }
      public static (bool, IfcBase) TryTextureVertexFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
      {
         var success = true;
         string attr;
         // A missing value defaults to "$".
         attr = data.Count > 0 ? data[0] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<ReadOnlyCollection<double>> coordinates_1))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcTextureVertex " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + attr);
            // On failure a Null entry with an empty double list takes its place, and the vertex is
            // still created and registered.
            coordinates_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
         }
         var ifc = new IfcTextureVertex(database, id, coordinates_1);
         return (success, ifc);
      }
      public override string ToString()
      {
         return IfcId.ToIfcString() + "= IFCTEXTUREVERTEX("
            + (Coordinates).ToIfcString() + ");";
      }
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         return Enumerable.Empty<IfcId>();
      }
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         var newId = IfcId.IfcIdCopy(map);
         // Only the object's own id is mapped. Coordinates holds no ids, so the same entry is
         // passed to the copy, which the public constructor registers in other.
         var new_ = new IfcTextureVertex(other, newId, Coordinates);
      }
      public override bool SameData(IIfcBase item)
      {
         return SameContent(item);
      }
      public override bool SameContent(IIfcBase item)
      {
         if (item != null && item is IfcTextureVertex ifcTv)
         {
            return (Coordinates).ContentEquals(ifcTv.Coordinates);
         }
         return false;
      }
      private static uint ComputeContentHash(Entry<ReadOnlyCollection<double>> coordinates_1)
      {
         var crc = new Crc32();
         crc.Add(coordinates_1);
         return crc.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Crc32();
         // Coordinates are hashed as they are, since nothing needs resolving, followed by the hash
         // of any add-ons listed under this id.
         crc.Add(Coordinates);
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
         var ifcTv = item as IfcTextureVertex;
         if (ifcTv == null)
         {
            return false;
         }
         // A plain content comparison is enough for the numbers; only the add-on sets are compared
         // through the databases.
         if (!(Coordinates).ContentEquals((ifcTv.Coordinates)))
         {
            return false;
         }
         var thisAddOnsT = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsL) ? thisAddOnsL : null;
         var itemAddOnsT = itemAddOns != null && itemAddOns.TryGetValue(ifcTv.IfcId, out var itemAddOnsL) ? itemAddOnsL : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsT, thisAddOns, ifcTv.Database, itemAddOnsT, itemAddOns, true);
      }
   }
}
