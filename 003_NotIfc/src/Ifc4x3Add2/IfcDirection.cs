/*
 * Represents a direction as a list of ratio numbers, with a parser, writer, copier and comparers
 * built around that list. Objects come into being in one of three ways. Spawn reuses a matching
 * object already in the database or adds a new one. TryDirectionFromIfcString builds one from its
 * attribute strings. AddCopyTo rebuilds one in another database. The content hash computed from
 * the ratios is passed to the base class, and SameContent compares the same ratios, so the two
 * checks stay consistent.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcDirection : IfcGeometricRepresentationItem, IIfcGridPlacementDirectionSelect, IIfcVectorOrDirection                    // ENTITY
  {
    #region Ifc4x3Add2IfcDirection
    /// <summary>
    /// The entry's Data flag tells a present list from an unset one, and this list is the only
    /// content hashed and compared.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<double>> DirectionRatios;

    public override IfcClassId  ClassId() 
         { 
         return IfcClassId.IfcDirection ;
         }


   #endregion Ifc4x3Add2IfcDirection

   #region Constructors

   /// <summary>
   /// Computes the hash itself and then registers the object, so use it only when the id is already
   /// chosen, as the parser and AddCopyTo do.
   /// </summary>
   public IfcDirection
      (
      IfcDatabase database, IfcId id,
      Entry<ReadOnlyCollection<double>> directionRatios_1
      )
      : this
      (
      database, id,
      directionRatios_1,
      ComputeContentHash(directionRatios_1)
      )
   {
      AddToDatabase() ;
   }

   /// <summary>
   /// Stores the fields without calling AddToDatabase. This lets Spawn build a probe with a null
   /// database and IfcId.Null that is never registered.
   /// </summary>
   private IfcDirection
      (
      IfcDatabase database, IfcId id,
      Entry<ReadOnlyCollection<double>> directionRatios_1,
      uint contentHash
      )
      : base( database, id, contentHash )
   {
      DirectionRatios = directionRatios_1 ;
   }

   /// <summary>
   /// The probe carries the precomputed hash. If the database reports ids for it, the smallest is
   /// returned: ids 12 and 40 give object 12. Otherwise the new object gets MaxIfcId()+1 (58 when
   /// the largest is 57) and is added here, because the private constructor does not add it.
   /// </summary>
   public static IfcDirection Spawn
      (
      IfcDatabase db,
      Entry<ReadOnlyCollection<double>> directionRatios_1
      )
   {
      var hash = ComputeContentHash(directionRatios_1);
      var existing =
         db.ExistingIfcId(new IfcDirection
            (
            null, IfcId.Null,
            directionRatios_1,
            hash
            )) ;
      if (null != existing)
         return (IfcDirection)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      var result = new IfcDirection
         (
         db, new IfcId(db.MaxIfcId() + 1),
         directionRatios_1,
         hash
         )  ;
      result.AddToDatabase() ;
      return result  ;
   }

  #endregion Constructors

  #region Members

   public static ( bool, IfcBase ) TryDirectionFromIfcString
      (
      IfcDatabase database,
      IfcId id, Obtevia.QGuid c,
      List<string> data
      )
   {
      string slice;
      bool success = true;
      // A missing attribute reads as "$", the STEP token for an unset value.
      slice = 0 < data.Count ? data[ 0 ] : "$";
      Entry<ReadOnlyCollection<double>> directionRatios_1;
      if (false == ImportIO.TryFromIfcString( slice, out directionRatios_1 ))
      {
         // The object is still built, with an unset entry and an empty list, and registered by the
         // public constructor. Only the false flag tells the caller that parsing failed.
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirection {ImportIO.ToIfcString( id )} : Cannot parse Entry<ReadOnlyCollection<double>> from {slice}" ) ;
         directionRatios_1 = new Entry<ReadOnlyCollection<double>>( DataEntry.Null, ImportIO.EmptyDoubleCollection );
      }
      return
         (
         success, new IfcDirection
            (
            database, id,
            directionRatios_1
            )
         )  ;
    }

   public override string ToString()
               {
               return
                  $"{ImportIO.ToIfcString(IfcId)}= IFCDIRECTION("
                  + $"{ImportIO.ToIfcString( DirectionRatios )});" 
                  ;
               }

   /// <summary>
   /// Numbers only, so there is nothing to report.
   /// </summary>
   public override IEnumerable<IfcId> ReferencedIfcIds()
            {
            return
               Enumerable.Empty<IfcId>() ;
            }

   #endregion Members

   #region Duplicate check/removal/copy

   public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
      {
      // Only the id goes through map. The ratios hold no ids, so they are handed over as they are,
      // and the public constructor registers the object in other.
      IfcId id = IfcId.IfcIdCopy( map ) ;
      new IfcDirection( other, id, DirectionRatios ) ;
      }

   public override bool SameData( IIfcBase item )
      {
      return
         SameContent( item ) ;
      }

   /// <summary>
   /// Compares by type and ratio content, not by id, matching what ComputeContentHash covers.
   /// </summary>
   public override bool SameContent( IIfcBase item )
      {
      return
          null != item
             && item is IfcDirection typed
             && DirectionRatios.ContentEquals( typed.DirectionRatios ) 
             ;
      }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<double>> directionRatios_1)
      {
        var c = new Obtevia.Crc32();
        c.Add(directionRatios_1);
        return c.Inverse;
      }
    #endregion Duplicate check/removal/copy

    #region Deep Comparison Functions (auto generated)

    public override IEnumerable<IfcId> AddOnTo()
      {
      return Enumerable.Empty<IfcId>() ;
      }

    /// <summary>
    /// Adds the hash of the add-on set stored under this id. With no map or no entry, that set is
    /// looked up from null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
      {
      Crc32 c = new Crc32();
      c.Add(DirectionRatios);
      var addOn = (addOns is null || !addOns.TryGetValue(IfcId, out List<IfcId> foundAddOn) ? null : foundAddOn);
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      return c.Inverse;
      }

    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
      {
      if (item is null) return false;
      if (!(item is IfcDirection other)) return false;
      if (!ImportExtensions.ContentEquals(DirectionRatios, other.DirectionRatios)) return false;
      var addOn = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> foundAddOn) ? null : foundAddOn);
      var otherAddOn = (itemAddOns is null || !itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFoundAddOn) ? null : otherFoundAddOn);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns,true);
      }
    #endregion Deep Comparison Functions (auto generated)
  }
}
