/*
 * Wraps a rational B-spline curve with knots from IFC4 or IFC4x3. It adds WeightsData to
 * everything BSplineCurveWithKnots holds. The reading constructors map absent attributes to null
 * or LOGICAL.NULL and convert the curve form and knot type enums into this library's own types.
 * Spawn does the reverse. It wraps each optional argument in a Value or Null entry, converts the
 * enums to the target schema's types, creates the entity in the database picked by db.Version, and
 * returns a wrapper built from the caller's arguments and the new id.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class RationalBSplineCurveWithKnots : BSplineCurveWithKnots
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.RationalBSplineCurveWithKnots;
        /// <summary>
        /// Null when the entity has no WeightsData; the count is not compared here with the number
        /// of control points.
        /// </summary>
        public readonly ReadOnlyCollection<double> WeightsData;

        /// <summary>
        /// CurveForm and KnotSpec go through Convert() without a HasValue test, unlike the other
        /// attributes, so how an unset enum is handled depends on that conversion.
        /// </summary>
        public RationalBSplineCurveWithKnots(Ifc4.IfcRationalBSplineCurveWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Degree.HasValue ? item.Degree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.CurveForm.Convert(), item.ClosedCurve.HasValue ? item.ClosedCurve.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.KnotMultiplicities.HasValue ? item.KnotMultiplicities.Value : null, item.Knots.HasValue ? item.Knots.Value : null, item.KnotSpec.Convert(), item.WeightsData.HasValue ? item.WeightsData.Value : null) { }
        public RationalBSplineCurveWithKnots(Ifc4x3Add2.IfcRationalBSplineCurveWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Degree.HasValue ? item.Degree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.CurveForm.Convert(), item.ClosedCurve.HasValue ? item.ClosedCurve.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.KnotMultiplicities.HasValue ? item.KnotMultiplicities.Value : null, item.Knots.HasValue ? item.Knots.Value : null, item.KnotSpec.Convert(), item.WeightsData.HasValue ? item.WeightsData.Value : null) { }
        /// <summary>
        /// Passes every argument except weightsData to BSplineCurveWithKnots in order. degree stays
        /// int? here, so an entity read without a Degree keeps null.
        /// </summary>
        private RationalBSplineCurveWithKnots(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, int? degree, ReadOnlyCollection<IfcId> controlPointsList, IfcBSplineCurveForm curveForm, LOGICAL closedCurve, LOGICAL selfIntersect, ReadOnlyCollection<int> knotMultiplicities, ReadOnlyCollection<double> knots, IfcKnotType knotSpec, ReadOnlyCollection<double> weightsData) : base(version, ifcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect, knotMultiplicities, knots, knotSpec) { WeightsData = weightsData; }

        /// <summary>
        /// Unlike the reading constructors, degree is a plain int, so Spawn always writes a Degree
        /// value. The collections may be null and the two LOGICAL flags may be LOGICAL.NULL to
        /// leave those attributes unset. Example: degree 3, knots null and closedCurve LOGICAL.NULL
        /// write Degree = 3 plus Null entries for Knots and ClosedCurve. The returned wrapper then
        /// reports Degree 3, Knots null and ClosedCurve LOGICAL.NULL.
        /// </summary>
        public static RationalBSplineCurveWithKnots Spawn(Database db,
            int degree,
            ReadOnlyCollection<IfcId> controlPointsList,
            IfcBSplineCurveForm curveForm,
            LOGICAL closedCurve,
            LOGICAL selfIntersect,
            ReadOnlyCollection<int> knotMultiplicities,
            ReadOnlyCollection<double> knots,
            IfcKnotType knotSpec,
            ReadOnlyCollection<double> weightsData)
        {
            switch (db.Version)
            {
                // Throws before touching the database, since this entity is not defined in
                // Ifc2x3Tc1.
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcRationalBSplineCurveWithKnots does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // Arguments are positional and follow the entity's attribute order. curveForm
                    // and knotSpec are converted to the IFC4 enum types rather than wrapped in
                    // entries.
                    Ifc4.IfcRationalBSplineCurveWithKnots ic = Ifc4.IfcRationalBSplineCurveWithKnots.Spawn(db.Database4,
                        new Entry<int>(DataEntry.Value, degree),
                        controlPointsList == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, controlPointsList),
                        curveForm.ConvertTo4(),
                        closedCurve == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, closedCurve),
                        selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                        knotMultiplicities == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, knotMultiplicities),
                        knots == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, knots),
                        knotSpec.ConvertTo4(),
                        weightsData == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, weightsData));
                    // Returns the caller's values, not values read back from the created entity;
                    // only the id comes from ic.
                    return new RationalBSplineCurveWithKnots(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ic.IfcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect, knotMultiplicities, knots, knotSpec, weightsData);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    // Mirrors the IFC4 branch using the 4x3 database and the ConvertTo4x3Add2
                    // conversions. Keep both argument lists in step.
                    Ifc4x3Add2.IfcRationalBSplineCurveWithKnots i = Ifc4x3Add2.IfcRationalBSplineCurveWithKnots.Spawn(db.Database4x3Add2,
                        new Entry<int>(DataEntry.Value, degree),
                        controlPointsList == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, controlPointsList),
                        curveForm.ConvertTo4x3Add2(),
                        closedCurve == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, closedCurve),
                        selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                        knotMultiplicities == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, knotMultiplicities),
                        knots == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, knots),
                        knotSpec.ConvertTo4x3Add2(),
                        weightsData == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, weightsData));
                    return new RationalBSplineCurveWithKnots(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, degree, controlPointsList, curveForm, closedCurve, selfIntersect, knotMultiplicities, knots, knotSpec, weightsData);
                // Any other version value throws NotImplementedException, with the version's name
                // as the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
