/*
 * Wraps a B-spline curve entity that carries explicit knot data, in either of two schema versions,
 * as one version-neutral object. Reading goes through the two public constructors, which unwrap
 * each optional attribute of a version-specific entity. Writing goes through Spawn, which creates
 * the entity in the database matching db.Version and then builds the wrapper around the id it gets
 * back. Both paths end in the protected constructor, which hands the shared curve attributes to
 * BSplineCurve and keeps the three knot fields here.
 */
using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
   public class BSplineCurveWithKnots : BSplineCurve
   {
      /// <summary>
      /// Null when read from an entity whose attribute was unset, or when Spawn was given null;
      /// Spawn records that case as a null entry, not as an empty list.
      /// </summary>
      public readonly ReadOnlyCollection<int> KnotMultiplicities;
      /// <summary>
      /// Follows the same null rule as KnotMultiplicities; this class stores both lists as given
      /// and does not compare them with each other.
      /// </summary>
      public readonly ReadOnlyCollection<double> Knots;
      public readonly IfcKnotType KnotSpec;

      /// <summary>
      /// Overrides the BSplineCurve value, so callers can tell this kind apart by id instead of by
      /// a type test.
      /// </summary>
      public override RepresentationItemId RepresentationItemId => RepresentationItemId.BSplineCurveWithKnots;

      /// <summary>
      /// Reads an IFC4 entity: each optional list or degree without a value becomes null, and an
      /// unset ClosedCurve or SelfIntersect becomes LOGICAL.NULL, so absence carries through into
      /// the wrapper. CurveForm and KnotSpec are always converted, with no unset case.
      /// </summary>
      public BSplineCurveWithKnots(Ifc4.IfcBSplineCurveWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Degree.HasValue ? item.Degree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.CurveForm.Convert(), item.ClosedCurve.HasValue ? item.ClosedCurve.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.KnotMultiplicities.HasValue ? item.KnotMultiplicities.Value : null, item.Knots.HasValue ? item.Knots.Value : null, item.KnotSpec.Convert()) { }
      /// <summary>
      /// Same unwrapping as the IFC4 constructor, but tags the wrapper Ifc4x3Add2 and converts the
      /// enums from that version's types.
      /// </summary>
      public BSplineCurveWithKnots(Ifc4x3Add2.IfcBSplineCurveWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Degree.HasValue ? item.Degree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.CurveForm.Convert(), item.ClosedCurve.HasValue ? item.ClosedCurve.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.KnotMultiplicities.HasValue ? item.KnotMultiplicities.Value : null, item.Knots.HasValue ? item.Knots.Value : null, item.KnotSpec.Convert()) { }
      /// <summary>
      /// Protected so derived curve types can chain through it with their own extra attributes;
      /// outside code builds instances through the entity constructors or Spawn.
      /// </summary>
      protected BSplineCurveWithKnots(
         Obtevia.MicroIfc.IfcVersion version,
         IfcId ifcId,
         int? degree,
         ReadOnlyCollection<IfcId> controlPointsList,
         IfcBSplineCurveForm curveForm,
         LOGICAL closedCurve,
         LOGICAL selfIntersect,
         ReadOnlyCollection<int> knotMultiplicities,
         ReadOnlyCollection<double> knots,
         IfcKnotType knotSpec
         )
         : base(version, ifcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect)
      {
         KnotMultiplicities = knotMultiplicities;
         Knots = knots;
         KnotSpec = knotSpec;
      }

      /// <summary>
      /// Writes the entity for db.Version, then returns a wrapper whose fields come from the
      /// arguments rather than from reading the new entity back. Degree is always written as a
      /// value; each null list and each LOGICAL.NULL flag becomes a null entry. Example:
      /// closedCurve = LOGICAL.NULL with knots = [0, 1] writes a null ClosedCurve entry and a value
      /// Knots entry.
      /// </summary>
      public static BSplineCurveWithKnots Spawn(
         Database db,
         int degree,
         ReadOnlyCollection<IfcId> controlPointsList,
         IfcBSplineCurveForm curveForm,
         LOGICAL closedCurve,
         LOGICAL selfIntersect,
         ReadOnlyCollection<int> knotMultiplicities,
         ReadOnlyCollection<double> knots,
         IfcKnotType knotSpec
         )
      {
         switch (db.Version)
         {
            case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
               // The throw comes before any write, so the database is left unchanged for this
               // version.
               throw new Exception("Ifc2x3Tc1.IfcBSplineCurveWithKnots does not exist.");

            case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
               var curveIfc4 = Ifc4.IfcBSplineCurveWithKnots.Spawn(
                  db.Database4,
                  new Entry<int>(DataEntry.Value, degree),
                  controlPointsList is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, controlPointsList),
                  curveForm.ConvertTo4(),
                  closedCurve == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, closedCurve),
                  selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                  knotMultiplicities is null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, knotMultiplicities),
                  knots is null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, knots),
                  knotSpec.ConvertTo4()
                  );
               // Takes the id the database just assigned, so the wrapper refers to the entity
               // written above.
               return new BSplineCurveWithKnots(
                  Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  curveIfc4.IfcId,
                  degree,
                  controlPointsList,
                  curveForm,
                  closedCurve,
                  selfIntersect,
                  knotMultiplicities,
                  knots,
                  knotSpec
                  );

            case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
               var curveIfc4X3 = Ifc4x3Add2.IfcBSplineCurveWithKnots.Spawn(
                  db.Database4x3Add2,
                  new Entry<int>(DataEntry.Value, degree),
                  controlPointsList is null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, controlPointsList),
                  curveForm.ConvertTo4x3Add2(),
                  closedCurve == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, closedCurve),
                  selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                  knotMultiplicities is null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, knotMultiplicities),
                  knots is null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, knots),
                  knotSpec.ConvertTo4x3Add2()
                  );
               return new BSplineCurveWithKnots(
                  Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  curveIfc4X3.IfcId,
                  degree,
                  controlPointsList,
                  curveForm,
                  closedCurve,
                  selfIntersect,
                  knotMultiplicities,
                  knots,
                  knotSpec
                  );

            default:
               // Any version value outside the three listed ends here, with the version name as
               // the message.
               throw new NotImplementedException(db.Version.ToString());
         }
      }
   }
}
