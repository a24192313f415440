/*
 * Builds, parses, writes, copies and compares a swept solid made of six reference attributes. It
 * declares no fields of its own, so all six are stored by its base classes. Spawn returns a
 * database object with a matching hash probe if one exists, and otherwise creates and registers
 * one. The parser reads the attributes in the same position order as the constructor, ToString and
 * ComputeContentHash, so the order must stay aligned across all of them. SameContent compares ids
 * directly, while DeepHash and DeepEquals go through each reference to what it points at and to
 * the add-on sets.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcDirectrixDerivedReferenceSweptAreaSolid : IfcFixedReferenceSweptAreaSolid                    // ENTITY
  {
    #region Ifc4x3Add2IfcDirectrixDerivedReferenceSweptAreaSolid

    public override IfcClassId  ClassId() 
         { 
         return IfcClassId.IfcDirectrixDerivedReferenceSweptAreaSolid ;
         }


   #endregion Ifc4x3Add2IfcDirectrixDerivedReferenceSweptAreaSolid

   #region Constructors

   /// <summary>
   /// Hashes all six attributes before chaining, then registers the object. Callers must pass an id
   /// not yet in use.
   /// </summary>
   public IfcDirectrixDerivedReferenceSweptAreaSolid
      (
      IfcDatabase database, IfcId id,
      Entry<IfcId> sweptArea_1,
      Entry<IfcId> position_2,
      Entry<IfcId> directrix_3,
      Entry<IfcId> startParam_4,
      Entry<IfcId> endParam_5,
      Entry<IfcId> fixedReference_6
      )
      : this
      (
      database, id,
      sweptArea_1,
      position_2,
      directrix_3,
      startParam_4,
      endParam_5,
      fixedReference_6,
      ComputeContentHash( sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6 )
      )
   {
      AddToDatabase() ;
   }

   /// <summary>
   /// Passes everything to the base class without registering, which Spawn's lookup probe relies
   /// on.
   /// </summary>
   private IfcDirectrixDerivedReferenceSweptAreaSolid
      (
      IfcDatabase database, IfcId id,
      Entry<IfcId> sweptArea_1,
      Entry<IfcId> position_2,
      Entry<IfcId> directrix_3,
      Entry<IfcId> startParam_4,
      Entry<IfcId> endParam_5,
      Entry<IfcId> fixedReference_6,
      uint contentHash
      )
      : base( database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6, contentHash )
   { }

   /// <summary>
   /// The probe has a null database and IfcId.Null. If the database reports ids for it, the lowest
   /// is reused: 7 and 19 give object 7. Otherwise the new id is MaxIfcId()+1, so a database whose
   /// largest id is 30 gets 31.
   /// </summary>
   public static IfcDirectrixDerivedReferenceSweptAreaSolid Spawn
      (
      IfcDatabase db, 
      Entry<IfcId> sweptArea_1,
      Entry<IfcId> position_2,
      Entry<IfcId> directrix_3,
      Entry<IfcId> startParam_4,
      Entry<IfcId> endParam_5,
      Entry<IfcId> fixedReference_6
      )
   {
      // The same hash feeds the probe and the new object, so the lookup and the stored value
      // agree.
      var hash = ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6);

      var existing =
         db.ExistingIfcId(new IfcDirectrixDerivedReferenceSweptAreaSolid
            (
            null, IfcId.Null,
            sweptArea_1,
            position_2,
            directrix_3,
            startParam_4,
            endParam_5,
            fixedReference_6,
            hash
            )) ;
      if (null != existing)
         return (IfcDirectrixDerivedReferenceSweptAreaSolid)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

      var result = 
         new IfcDirectrixDerivedReferenceSweptAreaSolid
            (
            db, 
            new IfcId(db.MaxIfcId() + 1),
            sweptArea_1,
            position_2,
            directrix_3,
            startParam_4,
            endParam_5,
            fixedReference_6,
            hash
            )  ;
      result.AddToDatabase() ;
      return result  ;
   }

  #endregion Constructors

  #region Members

   public static ( bool, IfcBase ) TryDirectrixDerivedReferenceSweptAreaSolidFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
      {
      string slice;
      bool success = true;

      // Attribute positions are fixed: 0 is SweptArea, 1 Position, 2 Directrix, 3 StartParam, 4
      // EndParam and 5 FixedReference. With only four strings, positions 4 and 5 are read as "$",
      // the STEP unset token.
      slice = 0 < data.Count ? data[ 0 ] : "$";
      Entry<IfcId> sweptArea_1;
      if ( false == ImportIO.TryFromIfcString( slice, out sweptArea_1 ))
         {
         // A parse failure only clears success and logs at debug level. The attribute becomes an
         // unset null id and parsing goes on, so every failing attribute is reported.
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirectrixDerivedReferenceSweptAreaSolid {ImportIO.ToIfcString( id )} : Cannot parse Entry<IfcId> from {slice}" ) ;
         sweptArea_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

      slice = 1 < data.Count ? data[ 1 ] : "$";
      Entry<IfcId> position_2;
      if ( false == ImportIO.TryFromIfcString( slice, out position_2 ))
         {
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirectrixDerivedReferenceSweptAreaSolid {ImportIO.ToIfcString( id )} : Cannot parse Entry<IfcId> from {slice}" ) ;
         position_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

      slice = 2 < data.Count ? data[ 2 ] : "$";
      Entry<IfcId> directrix_3;
      if ( false == ImportIO.TryFromIfcString( slice, out directrix_3 ))
         {
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirectrixDerivedReferenceSweptAreaSolid {ImportIO.ToIfcString( id )} : Cannot parse Entry<IfcId> from {slice}" ) ;
         directrix_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

      slice = 3 < data.Count ? data[ 3 ] : "$";
      Entry<IfcId> startParam_4;
      // StartParam and EndParam are select values. Their parser is given the database, unlike the
      // plain reference parsers, and ToString writes them back through SelectToIfcString with the
      // same database.
      if ( false == ImportIO.TrySelectFromIfcString( slice, database, out startParam_4 ))
         {
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirectrixDerivedReferenceSweptAreaSolid {ImportIO.ToIfcString( id )} : Cannot parse Entry<SELECT (IfcId)> from {slice}" ) ;
         startParam_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

      slice = 4 < data.Count ? data[ 4 ] : "$";
      Entry<IfcId> endParam_5;
      if ( false == ImportIO.TrySelectFromIfcString( slice, database, out endParam_5 ))
         {
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirectrixDerivedReferenceSweptAreaSolid {ImportIO.ToIfcString( id )} : Cannot parse Entry<SELECT (IfcId)> from {slice}" ) ;
         endParam_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }
      
      slice = 5 < data.Count ? data[ 5 ] : "$";
      Entry<IfcId> fixedReference_6;
      if ( false == ImportIO.TryFromIfcString( slice, out fixedReference_6 ))
         {
         success = false;
         Messages.Handle( Obtevia.Messages.Type.Debug, $"IfcDirectrixDerivedReferenceSweptAreaSolid {ImportIO.ToIfcString( id )} : Cannot parse Entry<IfcId> from {slice}" ) ;
         fixedReference_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
         }

      // Built through the public constructor, so the object is registered under id even when
      // success is false.
      return
         (
         success, new IfcDirectrixDerivedReferenceSweptAreaSolid
            (
            database, id,
            sweptArea_1,
            position_2,
            directrix_3,
            startParam_4,
            endParam_5,
            fixedReference_6
            )
         )  ;
      }

   /// <summary>
   /// Writes the attributes in parse order. Changing the order here without changing the parser
   /// breaks round trips.
   /// </summary>
   public override string ToString()
               {
               return
                  $"{ImportIO.ToIfcString(IfcId)}= IFCDIRECTRIXDERIVEDREFERENCESWEPTAREASOLID("
                  + $"{ImportIO.ToIfcString(SweptArea)},"
                  + $"{ImportIO.ToIfcString(Position)},"
                  + $"{ImportIO.ToIfcString(Directrix)},"
                  + $"{ImportIO.SelectToIfcString(StartParam, Database)},"
                  + $"{ImportIO.SelectToIfcString(EndParam, Database)},"
                  + $"{ImportIO.ToIfcString(FixedReference)});" 
                  ;
               }

   /// <summary>
   /// Adds no references of its own, because every attribute lives in a base class.
   /// </summary>
   public override IEnumerable<IfcId> ReferencedIfcIds()
            {
            foreach ( var referenced in base.ReferencedIfcIds() )
               {
               yield return referenced ;
               }
            }

   #endregion Members

   #region Duplicate check/removal/copy

   public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
      {
      // Every id is remapped through map, including this object's own id. The public constructor
      // then registers the copy in other.
      IfcId id = IfcId.IfcIdCopy( map ) ;
      Entry< IfcId > sweptArea_1 = SweptArea.IfcIdCopy( map ) ;
      Entry< IfcId > position_2 = Position.IfcIdCopy( map ) ;
      Entry< IfcId > directrix_3 = Directrix.IfcIdCopy( map ) ;
      Entry< IfcId > startParam_4 = StartParam.IfcIdCopy( map ) ;
      Entry< IfcId > endParam_5 = EndParam.IfcIdCopy( map ) ;
      Entry< IfcId > fixedReference_6 = FixedReference.IfcIdCopy( map ) ;
      new IfcDirectrixDerivedReferenceSweptAreaSolid( other, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6 ) ;
      }

   public override bool SameData( IIfcBase item )
      {
      return
         SameContent( item ) ;
      }

   public override bool SameContent( IIfcBase item )
      {
      // Compares the entries with ==, so it looks at ids and entry state, not at the objects they
      // point to. Two solids pointing to equal but separately stored profiles differ here;
      // DeepEquals treats them as equal.
      return
          null != item
             && item is IfcDirectrixDerivedReferenceSweptAreaSolid typed
             && SweptArea == typed.SweptArea
             && Position == typed.Position
             && Directrix == typed.Directrix
             && StartParam == typed.StartParam
             && EndParam == typed.EndParam
             && FixedReference == typed.FixedReference
             ;
      }

    private static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<IfcId> startParam_4, Entry<IfcId> endParam_5, Entry<IfcId> fixedReference_6)
      {
        // Hashes the six entries in attribute order. Swapping two of them gives a different hash.
        var c = new Obtevia.Crc32();
        ImportIO.Add(c, sweptArea_1);
        ImportIO.Add(c, position_2);
        ImportIO.Add(c, directrix_3);
        ImportIO.Add(c, startParam_4);
        ImportIO.Add(c, endParam_5);
        ImportIO.Add(c, fixedReference_6);
        return c.Inverse;
      }
    #endregion Duplicate check/removal/copy

    #region Deep Comparison Functions (auto generated)

    public override IEnumerable<IfcId> AddOnTo()
      {
      return Enumerable.Empty<IfcId>() ;
      }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
      {
      // Hashes each reference through what it points at in this database, then the add-on set
      // under this id, in a fixed order that DeepEquals mirrors.
      Crc32 c = new Crc32();
      ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, SweptArea, addOns);
      ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, Position, addOns);
      ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, Directrix, addOns);
      ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, StartParam, addOns);
      ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, EndParam, addOns);
      ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, FixedReference, addOns);
      var addOn = (addOns is null || !addOns.TryGetValue(IfcId, out List<IfcId> foundAddOn) ? null : foundAddOn);
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      return c.Inverse;
      }

    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
      {
      // Stops at the first attribute that differs. Each side resolves its own references in its
      // own database and add-on map, so objects from two databases can compare equal.
      if (item is null) return false;
      if (!(item is IfcDirectrixDerivedReferenceSweptAreaSolid other)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SweptArea, thisAddOns, (IfcDataStorage)other.Database, other.SweptArea, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)other.Database, other.Position, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Directrix, thisAddOns, (IfcDataStorage)other.Database, other.Directrix, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, StartParam, thisAddOns, (IfcDataStorage)other.Database, other.StartParam, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EndParam, thisAddOns, (IfcDataStorage)other.Database, other.EndParam, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, FixedReference, thisAddOns, (IfcDataStorage)other.Database, other.FixedReference, itemAddOns)) return false;
      var addOn = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> foundAddOn) ? null : foundAddOn);
      var otherAddOn = (itemAddOns is null || !itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFoundAddOn) ? null : otherFoundAddOn);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns,true);
      }
    #endregion Deep Comparison Functions (auto generated)
  }
}
