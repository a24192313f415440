/*
 * Defines an entity made of a spine curve reference and two id lists, cross sections and
 * cross-section positions. It is registered in an IfcDatabase when built through its public
 * constructor or through Spawn. The parser turns an indexed list of field strings into an entity
 * plus a success flag. ToString writes the fields back in the same order. Copying remaps every
 * reference through an id map into another database. Content hashing, SameContent, DeepHash and
 * DeepEquals all cover the spine curve, cross sections and positions in that order and must stay
 * aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
   /// <summary>Entity Name : IfcSectionedSpine<see cref="http://www.buildingsmart-tech.org/ifc/IFC4x3/add2/html/schema/ifcgeometryresource/lexical/ifcsectionedspine.htm"/></summary>
   public sealed class IfcSectionedSpine : IfcGeometricRepresentationItem
   {
      /// <summary>
      /// Each field is an Entry, so an unset value is kept as DataEntry.Null rather than lost;
      /// references are only reported for DataEntry.Value entries.
      /// </summary>
      public readonly Entry<IfcId> SpineCurve;
      public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> CrossSections;
      public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> CrossSectionPositions;

      public override IfcClassId ClassId() { return IfcClassId.IfcSectionedSpine; }
      /// <summary>
      /// Builds the hash from the arguments and calls AddToDatabase, so constructing through here
      /// adds the entity to database at once.
      /// </summary>
      public IfcSectionedSpine(IfcDatabase database, IfcId id, 
      Entry<IfcId> spineCurve,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions) : this(database, id, spineCurve, crossSections, crossSectionPositions, ComputeContentHash(spineCurve, crossSections, crossSectionPositions)) { AddToDatabase(); }

      /// <summary>
      /// Skips registration and takes the hash as given, so Spawn can build a throwaway probe and
      /// then the real entity without hashing twice.
      /// </summary>
      private IfcSectionedSpine(IfcDatabase database, IfcId id, 
      Entry<IfcId> spineCurve,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions, uint contentHash) : base(database, id, contentHash)
      {
         SpineCurve = spineCurve;
         CrossSections = crossSections;
         CrossSectionPositions = crossSectionPositions;
      }
      /// <summary>
      /// Will check if exact entity exists.  IfcId value is ignored AND all secondary inverse re-direted entities are disregarded.  All other parameters must equal to return entity, otherwise created.
      /// </summary>
      /// <returns>Existing entity with ParameterCount parameters equal to passed values. Otherwise new entity.</returns>
      public static IfcSectionedSpine Spawn(IfcDatabase db, 
      Entry<IfcId> spineCurve, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions)
      {
         uint hash = ComputeContentHash(spineCurve, crossSections, crossSectionPositions);
         // The probe's null database and IfcId.Null keep it out of every database; it exists only
         // to be handed to ExistingIfcId.
         IfcSectionedSpine value = new IfcSectionedSpine(null, IfcId.Null, spineCurve, crossSections, crossSectionPositions, hash);
         System.Collections.Generic.IEnumerable<IfcId> ids = db.ExistingIfcId(value);
         // If matches come back, the one with the lowest id is returned and nothing is added; ids
         // 21 and 3 give the entity with id 3.
         if(ids != null)
            return (IfcSectionedSpine)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
         // No match means a fresh id one above the current maximum (e.g. 8 gives 9), followed by
         // an explicit AddToDatabase.
         value = new IfcSectionedSpine(db, new IfcId(db.MaxIfcId() + 1), spineCurve, crossSections, crossSectionPositions, hash);
         value.AddToDatabase();
         return value;
      }
      /// <summary>
      /// Reads index 0 as the spine curve and indexes 1 and 2 as the two lists.
      /// </summary>
      public static (bool, IfcBase) TrySectionedSpineFromIfcString(IfcDatabase database, IfcId id, QGuid guid, System.Collections.Generic.List<string> data)
      {
         bool success = true;
         // An absent field is read as "$", the STEP unset token, so a short data list still parses
         // each field.
         string str = (0 < data.Count ? data[0] : "$");
         Entry<IfcId> spineCurve_1;
         if(!ImportIO.TryFromIfcString(str, out spineCurve_1))
         {
            // A failed field clears success, logs an error naming the entity id and the offending
            // text, and substitutes a Null entry so the remaining fields are still read.
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSectionedSpine " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
            spineCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         str = (1 < data.Count ? data[1] : "$");
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections_2;
         if(!ImportIO.TryFromIfcString(str, out crossSections_2))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSectionedSpine " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
            // Failed lists default to ImportIO.EmptyIfcIdCollection, keeping the stored value
            // non-null.
            crossSections_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         str = (2 < data.Count ? data[2] : "$");
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions_3;
         if(!ImportIO.TryFromIfcString(str, out crossSectionPositions_3))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSectionedSpine " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
            crossSectionPositions_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         // Construction here registers the entity in database even if success is false.
         return (success, new IfcSectionedSpine(database, id, spineCurve_1, crossSections_2, crossSectionPositions_3));
      }
      
      public override string ToString()
      {
         // Field order matches the parser's, so the output lists spine curve, sections and
         // positions as they were read.
         return this.IfcId.ToIfcString() + "= IFCSECTIONEDSPINE(" + SpineCurve.ToIfcString() + "," + CrossSections.ToIfcString() + "," + CrossSectionPositions.ToIfcString() + ");";
      }
      public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Yields the spine curve, then the cross sections, then the positions; unset entries,
         // null lists and null ids are skipped, so sections (4, null) and positions (6) give 4 and
         // 6 after the curve.
         if(SpineCurve.Data == DataEntry.Value && !SpineCurve.Value.IsNull) yield return SpineCurve.Value;
         if(CrossSections.Data == DataEntry.Value && CrossSections.Value != null) { foreach(IfcId id in CrossSections.Value.Where(id => !id.IsNull)) yield return id; }
         if(CrossSectionPositions.Data == DataEntry.Value && CrossSectionPositions.Value != null) { foreach(IfcId id in CrossSectionPositions.Value.Where(id => !id.IsNull)) yield return id; }
      }
      /// <summary>
      /// Remaps the id and all three reference fields through map; the public constructor then
      /// registers the copy in other.
      /// </summary>
      public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id = this.IfcId.IfcIdCopy(map);
         Entry<IfcId> spineCurve = SpineCurve.IfcIdCopy(map);
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections = CrossSections.IfcIdCopy(map);
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions = CrossSectionPositions.IfcIdCopy(map);
         IfcSectionedSpine value = new IfcSectionedSpine(other, id, spineCurve, crossSections, crossSectionPositions);
      }
      public override bool SameData(IIfcBase item) { return SameContent(item); }
      /// <summary>
      /// Returns false for null or another type. The spine curve is compared directly and both
      /// lists through ContentEquals, stopping at the first mismatch.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null || !(item is IfcSectionedSpine))
            return false;
         IfcSectionedSpine o = (IfcSectionedSpine)item;
         if(SpineCurve != o.SpineCurve) return false;
         if(!CrossSections.ContentEquals(o.CrossSections)) return false;
         return CrossSectionPositions.ContentEquals(o.CrossSectionPositions);
      }
      /// <summary>
      /// CRC-32 over spine curve, sections and positions in that order; SameContent checks the same
      /// three fields, so equal content yields equal hashes.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> spineCurve, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions)
      {
         Crc32 crc = new Crc32();
         ImportIO.Add(crc, spineCurve);
         ImportExtensions.Add(crc, crossSections);
         ImportExtensions.Add(crc, crossSectionPositions);
         return crc.Inverse;
      }

      /// <summary>
      /// Reports no entities that this one is attached to.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
      {
         return System.Linq.Enumerable.Empty<IfcId>();
      }
      /// <summary>
      /// Each field is hashed by what it references in Database, which is cast to IfcDataStorage
      /// and throws if it is another type. The add-on ids filed under this entity's id are added
      /// last, or none when addOns is null or has no such key.
      /// </summary>
      public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 crc = new Crc32();
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, SpineCurve, addOns);
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, CrossSections, addOns);
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, CrossSectionPositions, addOns);
         System.Collections.Generic.List<IfcId> directed;
         System.Collections.Generic.List<IfcId> ids = (addOns != null && addOns.TryGetValue(this.IfcId, out directed) ? directed : null);
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
         return crc.Inverse;
      }
      /// <summary>
      /// Follows DeepHash's steps, comparing each field through the entities it refers to in each
      /// side's database. It then compares the add-on lists found under each side's own id, so any
      /// field added to one method must be added to the other.
      /// </summary>
      public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if(item == null || !(item is IfcSectionedSpine))
            return false;
         IfcSectionedSpine o = (IfcSectionedSpine)item;
         if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SpineCurve, thisAddOns, (IfcDataStorage)o.Database, o.SpineCurve, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, CrossSections, thisAddOns, (IfcDataStorage)o.Database, o.CrossSections, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, CrossSectionPositions, thisAddOns, (IfcDataStorage)o.Database, o.CrossSectionPositions, itemAddOns)) return false;
         System.Collections.Generic.List<IfcId> thisDirected;
         System.Collections.Generic.List<IfcId> thisIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisDirected) ? thisDirected : null);
         System.Collections.Generic.List<IfcId> itemDirected;
         System.Collections.Generic.List<IfcId> itemIds = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out itemDirected) ? itemDirected : null);
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, o.Database, itemIds, itemAddOns, true);
      }
   }
}
