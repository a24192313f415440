/*
 * Holds the directrix, start and end parameter references shared by directrix-based swept solids.
 * It reports them after the references of its base class. Derived classes compute the content hash
 * and pass it through this constructor, and they do their own registration, parsing and
 * comparison.
 */
using NotIfc;
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{                                               // ENTITY ABSTRACT SUPERTYPE OF (ONEOF  (IfcDirectrixDerivedReferenceSweptAreaSolid))
  public abstract class IfcDirectrixCurveSweptAreaSolid : IfcSweptAreaSolid
  {
    #region Ifc4x3Add2IfcDirectrixCurveSweptAreaSolid
    public readonly Entry< IfcId > Directrix ;
    public readonly Entry< IfcId > StartParam ;
    public readonly Entry< IfcId > EndParam ;


   #endregion Ifc4x3Add2IfcDirectrixCurveSweptAreaSolid

  #region Constructors

   /// <summary>
   /// Only stores the three references. The hash is supplied by the derived class.
   /// </summary>
   protected IfcDirectrixCurveSweptAreaSolid
      (
      IfcDatabase database,
      IfcId id,
      Entry< IfcId > sweptArea_1,
      Entry< IfcId > position_2,
      Entry< IfcId > directrix_3,
      Entry< IfcId > startParam_4,
      Entry< IfcId > endParam_5,
      uint contentHash
      )
      : base( database, id, sweptArea_1, position_2, contentHash )
      {
      Directrix = directrix_3 ;
      StartParam = startParam_4 ;
      EndParam = endParam_5 ;
      }
  #endregion Constructors

  #region Members

   /// <summary>
   /// Yields the base references first, then Directrix, StartParam and EndParam in that order. A
   /// field is included only when its entry holds a value and that id is not null, so an unset or
   /// null reference is skipped.
   /// </summary>
   public override IEnumerable<IfcId> ReferencedIfcIds()
            {
            foreach ( var referenced in base.ReferencedIfcIds() )
               {
               yield return referenced ;
               }
			IfcId slice;
         if ( Directrix.Data == DataEntry.Value )
            {
            slice = Directrix.Value ;
            if ( false == slice.IsNull )
               {
               yield return Directrix.Value ;
               }
            }
         if ( StartParam.Data == DataEntry.Value )
            {
            slice = StartParam.Value ;
            if ( false == slice.IsNull )
               {
               yield return StartParam.Value ;
               }
            }
         if ( EndParam.Data == DataEntry.Value )
            {
            slice = EndParam.Value ;
            if ( false == slice.IsNull )
               {
               yield return EndParam.Value ;
               }
            }
            }
   #endregion Members

   }
}
