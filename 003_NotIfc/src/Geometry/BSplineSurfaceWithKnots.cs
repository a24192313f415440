/*
 * Wraps a B-spline surface with separate knot data for the U and V directions as one
 * version-neutral object. Reading uses the two public constructors, which unwrap each optional
 * attribute of an IFC4 or IFC4x3 entity. Writing uses Spawn, which creates the entity in the
 * database matching db.Version and wraps the id it returns. Both paths end in the protected
 * constructor, which passes the shared surface attributes to BSplineSurface and keeps the
 * multiplicities, knots and knot type here.
 */
using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
   public class BSplineSurfaceWithKnots : BSplineSurface
   {
      /// <summary>
      /// Null when the source attribute was unset or Spawn was given null; the U and V lists are
      /// stored independently, so one can be null while the other holds values.
      /// </summary>
      public readonly ReadOnlyCollection<int> UMultiplicities;
      public readonly ReadOnlyCollection<int> VMultiplicities;
      /// <summary>
      /// Stored as given; this class does not compare knot counts with UMultiplicities or with the
      /// control point grid.
      /// </summary>
      public readonly ReadOnlyCollection<double> UKnots;
      public readonly ReadOnlyCollection<double> VKnots;
      /// <summary>
      /// One knot type covers both directions.
      /// </summary>
      public readonly IfcKnotType KnotSpec;

      /// <summary>
      /// Overrides the BSplineSurface value so callers can tell the two kinds apart by id.
      /// </summary>
      public override RepresentationItemId RepresentationItemId => RepresentationItemId.BSplineSurfaceWithKnots;

      /// <summary>
      /// Reads an IFC4 entity: unset degrees and lists become null, and an unset UClosed, VClosed
      /// or SelfIntersect becomes LOGICAL.NULL. SurfaceForm and KnotSpec are always converted, with
      /// no unset case.
      /// </summary>
      public BSplineSurfaceWithKnots(Ifc4.IfcBSplineSurfaceWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.UDegree.HasValue ? item.UDegree.Value : null, item.VDegree.HasValue ? item.VDegree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.SurfaceForm.Convert(), item.UClosed.HasValue ? item.UClosed.Value : LOGICAL.NULL, item.VClosed.HasValue ? item.VClosed.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.UMultiplicities.HasValue ? item.UMultiplicities.Value : null, item.VMultiplicities.HasValue ? item.VMultiplicities.Value : null, item.UKnots.HasValue ? item.UKnots.Value : null, item.VKnots.HasValue ? item.VKnots.Value : null, item.KnotSpec.Convert()) { }
      /// <summary>
      /// Same unwrapping as the IFC4 constructor, tagged Ifc4x3Add2 and converting that version's
      /// enum types.
      /// </summary>
      public BSplineSurfaceWithKnots(Ifc4x3Add2.IfcBSplineSurfaceWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.UDegree.HasValue ? item.UDegree.Value : null, item.VDegree.HasValue ? item.VDegree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.SurfaceForm.Convert(), item.UClosed.HasValue ? item.UClosed.Value : LOGICAL.NULL, item.VClosed.HasValue ? item.VClosed.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.UMultiplicities.HasValue ? item.UMultiplicities.Value : null, item.VMultiplicities.HasValue ? item.VMultiplicities.Value : null, item.UKnots.HasValue ? item.UKnots.Value : null, item.VKnots.HasValue ? item.VKnots.Value : null, item.KnotSpec.Convert()) { }
      /// <summary>
      /// Protected so derived types can chain through it; the first nine arguments go to the base
      /// and the last five stay on this class.
      /// </summary>
      protected BSplineSurfaceWithKnots(
         Obtevia.MicroIfc.IfcVersion version,
         IfcId ifcId,
         int? uDegree,
         int? vDegree,
         ReadOnlyCollection<ReadOnlyCollection<IfcId>> controlPointsList,
         IfcBSplineSurfaceForm surfaceForm,
         LOGICAL uClosed,
         LOGICAL vClosed,
         LOGICAL selfIntersect,
         ReadOnlyCollection<int> uMultiplicities,
         ReadOnlyCollection<int> vMultiplicities,
         ReadOnlyCollection<double> uKnots,
         ReadOnlyCollection<double> vKnots,
         IfcKnotType knotSpec
         )
         : base(version, ifcId, uDegree, vDegree, controlPointsList, surfaceForm, uClosed, vClosed, selfIntersect)
      {
         UMultiplicities = uMultiplicities;
         VMultiplicities = vMultiplicities;
         UKnots = uKnots;
         VKnots = vKnots;
         KnotSpec = knotSpec;
      }

      /// <summary>
      /// Writes the entity for db.Version, then returns a wrapper built from the arguments rather
      /// than read back. Both degrees are always written as values; each null list and each
      /// LOGICAL.NULL flag becomes a null entry. Example: uKnots = [0, 0.5, 1] with vKnots = null
      /// writes a value UKnots entry and a null VKnots entry, and the wrapper keeps the same two
      /// values.
      /// </summary>
      public static BSplineSurfaceWithKnots Spawn(
         Database db,
         int uDegree,
         int vDegree,
         ReadOnlyCollection<ReadOnlyCollection<IfcId>> controlPointsList,
         IfcBSplineSurfaceForm surfaceForm,
         LOGICAL uClosed,
         LOGICAL vClosed,
         LOGICAL selfIntersect,
         ReadOnlyCollection<int> uMultiplicities,
         ReadOnlyCollection<int> vMultiplicities,
         ReadOnlyCollection<double> uKnots,
         ReadOnlyCollection<double> vKnots,
         IfcKnotType knotSpec
         )
      {
         switch (db.Version)
         {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
               // The throw comes before any write, so nothing is added to the database.
               throw new Exception("Ifc2x3Tc1.IfcBSplineSurfaceWithKnots does not exist.");

            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
               // Arguments must follow the IFC4 Spawn order exactly; each U and V pair has the
               // same type, so swapping them would still compile.
               var surfaceIfc4 = Ifc4.IfcBSplineSurfaceWithKnots.Spawn(
                  db.Database4,
                  new Entry<int>(DataEntry.Value, uDegree),
                  new Entry<int>(DataEntry.Value, vDegree),
                  controlPointsList is null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Value, controlPointsList),
                  surfaceForm.ConvertTo4(),
                  uClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, uClosed),
                  vClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, vClosed),
                  selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                  uMultiplicities is null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, uMultiplicities),
                  vMultiplicities is null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, vMultiplicities),
                  uKnots is null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, uKnots),
                  vKnots is null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, vKnots),
                  knotSpec.ConvertTo4()
                  );
               // Uses the id the database just assigned, so the wrapper points at the entity
               // written above.
               return new BSplineSurfaceWithKnots(
                  Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  surfaceIfc4.IfcId,
                  uDegree,
                  vDegree,
                  controlPointsList,
                  surfaceForm,
                  uClosed,
                  vClosed,
                  selfIntersect,
                  uMultiplicities,
                  vMultiplicities,
                  uKnots,
                  vKnots,
                  knotSpec
                  );

            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
               // Mirrors the IFC4 branch but targets the Ifc4x3Add2 database and converts both
               // enums with the 4x3 converters.
               var surfaceIfc4x3 = Ifc4x3Add2.IfcBSplineSurfaceWithKnots.Spawn(
                  db.Database4x3Add2,
                  new Entry<int>(DataEntry.Value, uDegree),
                  new Entry<int>(DataEntry.Value, vDegree),
                  controlPointsList is null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Value, controlPointsList),
                  surfaceForm.ConvertTo4x3Add2(),
                  uClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, uClosed),
                  vClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, vClosed),
                  selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                  uMultiplicities is null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, uMultiplicities),
                  vMultiplicities is null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, vMultiplicities),
                  uKnots is null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, uKnots),
                  vKnots is null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, vKnots),
                  knotSpec.ConvertTo4x3Add2()
                  );
               return new BSplineSurfaceWithKnots(
                  Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  surfaceIfc4x3.IfcId,
                  uDegree,
                  vDegree,
                  controlPointsList,
                  surfaceForm,
                  uClosed,
                  vClosed,
                  selfIntersect,
                  uMultiplicities,
                  vMultiplicities,
                  uKnots,
                  vKnots,
                  knotSpec
                  );

            default:
               // Any other version value ends here, with the version name as the message.
               throw new NotImplementedException(db.Version.ToString());
         }
      }
   }
}
