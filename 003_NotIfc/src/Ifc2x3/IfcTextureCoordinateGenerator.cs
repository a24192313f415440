/*
 * Holds a Mode id and a Parameter id list and ties them into an IfcDatabase. Objects enter the
 * database in three ways: TryTextureCoordinateGeneratorFromIfcString parses a record, Spawn reuses
 * a matching object or creates one, and AddCopyTo copies one. Each way ends in a constructor that
 * registers the object. A CRC content hash of both attributes goes to the base class and must
 * agree with SameContent. DeepHash and DeepEquals compare what the references resolve to, together
 * with any attached add-ons, across databases.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcTextureCoordinateGenerator : IfcTextureCoordinate
   {
      public readonly Entry<IfcId> Mode;
      public readonly Entry<ReadOnlyCollection<IfcId>> Parameter;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcTextureCoordinateGenerator;
      }
      /// <summary>
      /// Computes the content hash before any field is set, and registers the object only after the
      /// private constructor has assigned Mode and Parameter.
      /// </summary>
      public IfcTextureCoordinateGenerator(IfcDatabase database, IfcId id, Entry<IfcId> mode_1, Entry<ReadOnlyCollection<IfcId>> parameter_2)
         : this(database, id, mode_1, parameter_2, ComputeContentHash(mode_1, parameter_2))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Does not register the object; Spawn calls it with a null database and IfcId.Null to build
      /// a probe used only for lookup.
      /// </summary>
      private IfcTextureCoordinateGenerator(IfcDatabase database, IfcId id, Entry<IfcId> mode_1, Entry<ReadOnlyCollection<IfcId>> parameter_2, uint contentHash)
         : base(database, id, contentHash)
      {
         Mode = mode_1;
         Parameter = parameter_2;
      }
      public static IfcTextureCoordinateGenerator Spawn(IfcDatabase db, Entry<IfcId> mode_1, Entry<ReadOnlyCollection<IfcId>> parameter_2)
      {
         var contentHash = ComputeContentHash(mode_1, parameter_2);
         // The probe carries the same hash as the requested content, and a null result means
         // nothing stored matched.
         var sameContent = db.ExistingIfcId(new IfcTextureCoordinateGenerator(null, IfcId.Null, mode_1, parameter_2, contentHash));
         // When several stored objects match, the smallest id wins: matches #12 and #7 return #7.
         if (sameContent != null)
         {
            // use existing instance
            return (IfcTextureCoordinateGenerator)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
         }
         else
         {
            // spawn new instance
            var newInstance = new IfcTextureCoordinateGenerator(db, new IfcId(db.MaxIfcId() + 1), mode_1, parameter_2, contentHash);
            // The new id is one past the current maximum, so 41 when MaxIfcId returns 40.
            // Registration happens here because the private constructor skipped it.
            newInstance.AddToDatabase();
            return newInstance;
         }
      }
      public static (bool, IfcBase) TryTextureCoordinateGeneratorFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
      {
         var success = true;
         string attr;
         // An attribute missing from a short record is read as "$", so a record with only one
         // value still reads Parameter from "$".
         attr = data.Count > 0 ? data[0] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> mode_1))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
            // On failure the error is reported and a Null placeholder is used so construction can
            // go on; the caller learns of the failure only through the false flag.
            mode_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         attr = data.Count > 1 ? data[1] : "$";
         // Parameter is parsed as a select and needs the database for that, unlike Mode.
         if (!ImportIO.TrySelectFromIfcString(attr, database, out Entry<ReadOnlyCollection<IfcId>> parameter_2))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcTextureCoordinateGenerator " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + attr);
            parameter_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         // The public constructor registers the object under the id from the file, even when
         // success is false.
         var ifc = new IfcTextureCoordinateGenerator(database, id, mode_1, parameter_2);
         return (success, ifc);
      }
      public override string ToString()
      {
         return IfcId.ToIfcString() + "= IFCTEXTURECOORDINATEGENERATOR("
            + ImportIO.SelectToIfcString(Mode, Database) + ","
            + ImportIO.SelectToIfcString(Parameter, Database) + ");";
      }
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Only an entry that holds a value and a non-null id is reported; Null entries yield
         // nothing.
         if ((Mode).Data == DataEntry.Value)
         {
            var id = (Mode).Value;
            if (!id.IsNull)
            {
               yield return (Mode).Value;
            }
         }
         if ((Parameter).Data == DataEntry.Value)
         {
            {
               if ((Parameter).Value != null)
               {
                  // Null ids inside the list are skipped, and a null list yields nothing.
                  foreach (var id in (Parameter).Value.Where(id => !id.IsNull))
                  {
                     yield return id;
                  }
               }
            }
         }
      }
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // Every id, both the object's own and the referenced ones, is translated through map. The
         // public constructor adds the copy to other, so nothing is returned.
         var newId = IfcId.IfcIdCopy(map);
         var modeCopy = (Mode).IfcIdCopy(map);
         var parameterCopy = (Parameter).IfcIdCopy(map);
         var new_ = new IfcTextureCoordinateGenerator(other, newId, modeCopy, parameterCopy);
      }
      public override bool SameData(IIfcBase item)
      {
         return SameContent(item);
      }
      public override bool SameContent(IIfcBase item)
      {
         if (item != null && item is IfcTextureCoordinateGenerator ifcCt)
         {
            // Mode is compared with == and Parameter with ContentEquals. Keep this in step with
            // ComputeContentHash, because Spawn relies on the hash for its lookup.
            return (Mode == ifcCt.Mode)
               && (Parameter).ContentEquals(ifcCt.Parameter);
         }
         return false;
      }
      private static uint ComputeContentHash(Entry<IfcId> mode_1, Entry<ReadOnlyCollection<IfcId>> parameter_2)
      {
         var crc = new Crc32();
         ImportIO.Add(crc, mode_1);
         crc.Add(parameter_2);
         return crc.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }
      /// <summary>
      /// Hashes what Mode and Parameter resolve to in Database rather than their raw ids. It then
      /// folds in the hash of the add-ons stored under this object's id in addOns, using null when
      /// the map or key is missing. callAsAddOn does not change the result here.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Crc32();
         ImportDeepComparison.AddDeepHash(crc, Database, (Mode), addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, (Parameter), addOns);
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
         var ifcCc = item as IfcTextureCoordinateGenerator;
         if (ifcCc == null)
         {
            return false;
         }
         // Mirrors DeepHash: each side resolves its references in its own database, and then the
         // two add-on sets are compared.
         if (!ImportDeepComparison.DeepEquals(Database, (Mode), thisAddOns, ifcCc.Database, (ifcCc.Mode), itemAddOns))
         {
            return false;
         }
         if (!ImportDeepComparison.DeepEquals(Database, (Parameter), thisAddOns, ifcCc.Database, (ifcCc.Parameter), itemAddOns))
         {
            return false;
         }
         var thisAddOnsT = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsL) ? thisAddOnsL : null;
         var itemAddOnsT = itemAddOns != null && itemAddOns.TryGetValue(ifcCc.IfcId, out var itemAddOnsL) ? itemAddOnsL : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsT, thisAddOns, ifcCc.Database, itemAddOnsT, itemAddOns, true);
      }
   }
}
