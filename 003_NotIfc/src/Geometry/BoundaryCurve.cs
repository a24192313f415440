/*
 * Wraps a boundary curve entity that adds no fields of its own; its segments and self-intersection
 * flag live in CompositeCurveOnSurface, and only RepresentationItemId sets it apart. The entity
 * constructors read IFC4 or IFC4x3 entities, Spawn writes one into the database for db.Version,
 * and both routes meet in the protected constructor.
 */
using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
   public class BoundaryCurve : CompositeCurveOnSurface
   {
      public override RepresentationItemId RepresentationItemId => RepresentationItemId.BoundaryCurve;

      /// <summary>
      /// Unset Segments becomes null and unset SelfIntersect becomes LOGICAL.NULL, matching how
      /// Spawn writes those two cases.
      /// </summary>
      public BoundaryCurve(Ifc4.IfcBoundaryCurve item)
         : this(
              Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
              item.IfcId,
              item.Segments.HasValue ? item.Segments.Value : null,
              item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL
              )
      {
      }

      public BoundaryCurve(Ifc4x3Add2.IfcBoundaryCurve item)
        : this(
              Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
              item.IfcId,
              item.Segments.HasValue ? item.Segments.Value : null,
              item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL
              )
      {
      }

      /// <summary>
      /// Protected so derived curve types can chain through it; it passes everything straight to
      /// the base.
      /// </summary>
      protected BoundaryCurve(
         Obtevia.MicroIfc.IfcVersion version,
         IfcId ifcId,
         ReadOnlyCollection<IfcId> segments,
         LOGICAL selfIntersect
         )
         : base(version, ifcId, segments, selfIntersect)
      {
      }

      /// <summary>
      /// Writes the entity for db.Version and wraps its new id together with the given arguments.
      /// Null segments and a LOGICAL.NULL flag are written as null entries; any other flag value is
      /// written as a value entry.
      /// </summary>
      public static BoundaryCurve Spawn(
         Database db,
         ReadOnlyCollection<IfcId> segments,
         LOGICAL selfIntersect
         )
      {
         switch (db.Version)
         {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
               throw new Exception("Ifc2x3Tc1.IfcBoundaryCurve does not exist.");

            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
               var curveIfc4 = Ifc4.IfcBoundaryCurve.Spawn(
                  db.Database4,
                  segments is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments),
                  selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect)
                  );
               return new BoundaryCurve(
                  Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  curveIfc4.IfcId,
                  segments,
                  selfIntersect
                  );

            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
               var curveIfc4x3 = Ifc4x3Add2.IfcBoundaryCurve.Spawn(
                  db.Database4x3Add2,
                  segments is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments),
                  selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect)
                  );
               return new BoundaryCurve(
                  Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  curveIfc4x3.IfcId,
                  segments,
                  selfIntersect
                  );

            default:
               // Versions other than the three listed throw here.
               throw new NotImplementedException(db.Version.ToString());
         }
      }
   }
}
