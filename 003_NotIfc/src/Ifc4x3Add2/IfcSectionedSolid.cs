/*
 * Defines an abstract solid built from a directrix reference and a list of cross-section
 * references, plus a sealed horizontal variant that adds a list of position references. The base
 * stores the two shared fields and reports their non-null ids as references. The derived class
 * extends those references with its third list. It also supplies construction, Spawn lookup, text
 * parsing, output, copying, hashing and comparison over all three fields. Content hash, deep hash
 * and both equality checks cover directrix, cross sections and positions in that order. The public
 * constructor registers the entity in its database as soon as it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
   /// <summary>Entity Name : IfcSectionedSolid<see cref="http://www.buildingsmart-tech.org/ifc/IFC4x3/add2/html/schema/ifcgeometryresource/lexical/ifcsectionedsolid.htm"/></summary>
   public abstract class IfcSectionedSolid : IfcSolidModel
   {
      /// <summary>
      /// Fields are Entry values, so an unset field (DataEntry.Null) stays distinct from a set one;
      /// only entries flagged DataEntry.Value are followed as references.
      /// </summary>
      public readonly Entry<IfcId> Directrix;
      public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> CrossSections;

      /// <summary>
      /// Protected, so only derived classes build it, passing a hash they computed over all their
      /// fields, including ones this base does not hold.
      /// </summary>
      protected IfcSectionedSolid(IfcDatabase database, IfcId id, 
      Entry<IfcId> directrix, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections, uint contentHash) : base(database, id, contentHash)
      {
         Directrix = directrix;
         CrossSections = crossSections;
      }
      /// <summary>
      /// Yields the directrix first, then each cross section in list order. It skips unset entries,
      /// a null list and null ids; for example, directrix 5 with sections (8, null, 9) yields 5, 8,
      /// 9.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
      {
         if(Directrix.Data == DataEntry.Value && !Directrix.Value.IsNull) yield return Directrix.Value;
         if(CrossSections.Data == DataEntry.Value && CrossSections.Value != null) { foreach(IfcId id in CrossSections.Value.Where(id => !id.IsNull)) yield return id; }
      }
   }
   /// <summary>Entity Name : IfcSectionedSolidHorizontal<see cref="http://www.buildingsmart-tech.org/ifc/IFC4x3/add2/html/schema/ifcgeometryresource/lexical/ifcsectionedsolidhorizontal.htm"/></summary>
   public sealed class IfcSectionedSolidHorizontal : IfcSectionedSolid
   {
      /// <summary>
      /// Third id list of the horizontal variant; it is parsed, hashed, compared and reported after
      /// CrossSections.
      /// </summary>
      public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> CrossSectionPositions;

      public override IfcClassId ClassId() { return IfcClassId.IfcSectionedSolidHorizontal; }
      /// <summary>
      /// Computes the hash over all three fields and calls AddToDatabase, so the parser and
      /// AddCopyTo only need to construct the entity to register it.
      /// </summary>
      public IfcSectionedSolidHorizontal(IfcDatabase database, IfcId id, 
      Entry<IfcId> directrix,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions) : this(database, id, directrix, crossSections, crossSectionPositions, ComputeContentHash(directrix, crossSections, crossSectionPositions)) { AddToDatabase(); }

      /// <summary>
      /// Accepts a ready hash and leaves registration to the caller, which Spawn needs both for its
      /// unregistered probe and for the real entity.
      /// </summary>
      private IfcSectionedSolidHorizontal(IfcDatabase database, IfcId id, 
      Entry<IfcId> directrix,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions, uint contentHash) : base(database, id, directrix, crossSections, contentHash)
      {
         CrossSectionPositions = crossSectionPositions;
      }
      /// <summary>
      /// Will check if exact entity exists.  IfcId value is ignored AND all secondary inverse re-direted entities are disregarded.  All other parameters must equal to return entity, otherwise created.
      /// </summary>
      /// <returns>Existing entity with ParameterCount parameters equal to passed values. Otherwise new entity.</returns>
      public static IfcSectionedSolidHorizontal Spawn(IfcDatabase db, Entry<IfcId> directrix, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions)
      {
         // The same hash serves the probe and any new entity, so it is computed only once.
         uint hash = ComputeContentHash(directrix, crossSections, crossSectionPositions);
         // The probe has a null database and IfcId.Null; it is never added and only serves as the
         // lookup key.
         IfcSectionedSolidHorizontal value = new IfcSectionedSolidHorizontal(null, IfcId.Null, directrix, crossSections, crossSectionPositions, hash);
         System.Collections.Generic.IEnumerable<IfcId> ids = db.ExistingIfcId(value);
         // A returned sequence means matches were found; the smallest id wins, so ids 30 and 14
         // give the entity with id 14, and the database is left unchanged.
         if(ids != null)
            return (IfcSectionedSolidHorizontal)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
         // A new id is the current maximum plus one, e.g. 99 gives 100; AddToDatabase follows
         // because the private constructor does not register.
         value = new IfcSectionedSolidHorizontal(db, new IfcId(db.MaxIfcId() + 1), directrix, crossSections, crossSectionPositions, hash);
         value.AddToDatabase();
         return value;
      }
      /// <summary>
      /// Fields are taken by index: 0 directrix, 1 cross sections, 2 positions; the guid parameter
      /// plays no part in the result.
      /// </summary>
      public static (bool, IfcBase) TrySectionedSolidHorizontalFromIfcString(IfcDatabase database, IfcId id, QGuid guid, System.Collections.Generic.List<string> data)
      {
         bool success = true;
         // Missing trailing fields are read as "$", the STEP unset token, instead of indexing past
         // the end of data.
         string str = (0 < data.Count ? data[0] : "$");
         Entry<IfcId> directrix_1;
         // Directrix is parsed as a plain id here, not as a select.
         if(!ImportIO.TryFromIfcString(str, out directrix_1))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSectionedSolidHorizontal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
            directrix_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         str = (1 < data.Count ? data[1] : "$");
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections_2;
         if(!ImportIO.TryFromIfcString(str, out crossSections_2))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSectionedSolidHorizontal " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
            // A failed list falls back to a Null entry holding ImportIO.EmptyIfcIdCollection
            // instead of a null list, and success is cleared after the error is logged.
            crossSections_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         str = (2 < data.Count ? data[2] : "$");
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions_3;
         if(!ImportIO.TryFromIfcString(str, out crossSectionPositions_3))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcSectionedSolidHorizontal " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
            crossSectionPositions_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         // The entity is built and registered even when some field failed; only the returned flag
         // reports the failure.
         return (success, new IfcSectionedSolidHorizontal(database, id, directrix_1, crossSections_2, crossSectionPositions_3));
      }
      
      public override string ToString()
      {
         // Emits the three fields in parse order, so the output lists them the same way the parser
         // reads them.
         return this.IfcId.ToIfcString() + "= IFCSECTIONEDSOLIDHORIZONTAL(" + Directrix.ToIfcString() + "," + CrossSections.ToIfcString() + "," + CrossSectionPositions.ToIfcString() + ");";
      }
      /// <summary>
      /// The base yields the directrix and cross sections; positions follow with the same filters
      /// on unset entries, a null list and null ids.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach(IfcId id in base.ReferencedIfcIds())
            yield return id;
         if(CrossSectionPositions.Data == DataEntry.Value && CrossSectionPositions.Value != null) { foreach(IfcId id in CrossSectionPositions.Value.Where(id => !id.IsNull)) yield return id; }
      }
      /// <summary>
      /// All three reference fields are remapped through map before the public constructor
      /// registers the copy in other.
      /// </summary>
      public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId id = this.IfcId.IfcIdCopy(map);
         Entry<IfcId> directrix = Directrix.IfcIdCopy(map);
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections = CrossSections.IfcIdCopy(map);
         Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions = CrossSectionPositions.IfcIdCopy(map);
         IfcSectionedSolidHorizontal value = new IfcSectionedSolidHorizontal(other, id, directrix, crossSections, crossSectionPositions);
      }
      public override bool SameData(IIfcBase item) { return SameContent(item); }
      /// <summary>
      /// A null or different-typed item gives false. Directrix is compared directly and the two
      /// lists through ContentEquals, in hash order, stopping at the first difference.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if(item == null || !(item is IfcSectionedSolidHorizontal))
            return false;
         IfcSectionedSolidHorizontal o = (IfcSectionedSolidHorizontal)item;
         if(Directrix != o.Directrix) return false;
         if(!CrossSections.ContentEquals(o.CrossSections)) return false;
         return CrossSectionPositions.ContentEquals(o.CrossSectionPositions);
      }
      /// <summary>
      /// The single id goes through ImportIO.Add and the lists through ImportExtensions.Add. Keep
      /// the order directrix, sections, positions, or stored hashes stop matching new ones.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> directrix, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSections,
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> crossSectionPositions)
      {
         Crc32 crc = new Crc32();
         ImportIO.Add(crc, directrix);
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
      /// Each field is hashed through the entities it refers to in Database, which must be an
      /// IfcDataStorage or the cast throws. The add-on ids recorded under this entity's id are
      /// folded in afterwards; there are none when addOns is null or lacks the key.
      /// </summary>
      public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 crc = new Crc32();
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Directrix, addOns);
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, CrossSections, addOns);
         ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, CrossSectionPositions, addOns);
         System.Collections.Generic.List<IfcId> directed;
         System.Collections.Generic.List<IfcId> ids = (addOns != null && addOns.TryGetValue(this.IfcId, out directed) ? directed : null);
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
         return crc.Inverse;
      }
      /// <summary>
      /// Mirrors DeepHash: the three fields are compared through their referenced entities in each
      /// side's own database, then each side's add-on list is looked up by its own id. Adding a
      /// field to one method without the other would break the link between equal results and equal
      /// hashes.
      /// </summary>
      public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if(item == null || !(item is IfcSectionedSolidHorizontal))
            return false;
         IfcSectionedSolidHorizontal o = (IfcSectionedSolidHorizontal)item;
         if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Directrix, thisAddOns, (IfcDataStorage)o.Database, o.Directrix, itemAddOns)) return false;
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
