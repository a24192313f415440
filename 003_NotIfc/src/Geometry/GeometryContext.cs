/*
 * Gathers the model-wide inputs that geometry code reads: the database, its representation
 * contexts, a map from product entity id to global id, a set of named workarounds, and tolerances
 * and unit sizes. Every value is set once in the constructor from the database and a unit table.
 * OneMeter, OneMillimeter, OneFoot and DeflectionTolerance are expressed in the model's default
 * length unit, so callers can compare them directly with model coordinates. The angle factor
 * starts from the unit table and may be forced to degrees by what the curves in the model contain.
 */
using NotIfc.Ifc2x3;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System;
using NotIfc.IfcCommon;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using OblaVio;
using Obtevia.Units;

namespace NotIfc.Geometry
{
    public struct GeometryContext
    {
        public readonly Database Database;
        public readonly HashSet<GeometricRepresentationContext> RepresentationContextCollection;
        /// <summary>
        /// Keyed by the numeric entity id of each product; ToDictionary throws if two products
        /// share an id.
        /// </summary>
        public readonly Dictionary<int, QGuid> ProductIfcLabelToGuid;
        /// <summary>
        /// Empty after construction; ApplyWorkAround only tests membership, using the set's default
        /// case-sensitive string comparison.
        /// </summary>
        public readonly HashSet<string> WorkArounds;
        public readonly double Precision;
        public readonly double AngleToRadiansConversionFactor;
        public readonly double OneFoot;
        public readonly double OneMeter;
        public readonly double OneMillimeter;
        public readonly double DeflectionTolerance;
        public readonly double DeflectionAngle;

        public bool ApplyWorkAround(string workAroundName)
        {
            return WorkArounds.Contains(workAroundName);
        }

        public GeometryContext(Database db, UnitTable unitTable)
        {
            Database = db;
            RepresentationContextCollection = db.AllGeometricRepresentationContexts.ToHashSet();
            WorkArounds = new HashSet<string>();
            ProductIfcLabelToGuid = Database.AllProducts.ToDictionary(p => p.IfcId.Id, p => p.GlobalId);
            DeflectionAngle = 0.5; // degrees

            Precision = 0.00001;
            // Precision stays 0.00001 unless a context whose type is "model", ignoring case, has a
            // precision. The first such context found wins, and a HashSet has no defined
            // enumeration order, so with several candidates the pick is not fixed.
            foreach (GeometricRepresentationContext grc in RepresentationContextCollection.Where(gc => gc.ContextType != null && string.Compare(gc.ContextType, "model", true) == 0))
            {
                if (grc.Precision != null)
                {
                    Precision = grc.Precision.Value;
                    break;
                }
            }

            var defaultAngle = unitTable.DefaultUnit(MeasureType.Angle);
            AngleToRadiansConversionFactor = defaultAngle.Conversion;
            // Snaps a factor within 1e-9 of π/180 to that exact double, so degree values convert
            // the same however the unit table computed the factor.
            if (OblaVio.MathUtilities.DoubleCompare.Equal(AngleToRadiansConversionFactor, 0.017453292519943295, 0.000000001))
                AngleToRadiansConversionFactor = 0.017453292519943295;

            if (!unitTable.HasOverride(MeasureType.Angle))
            {
                // Check for trimmed circle arc for angle conversion; if we find any, assume they are in degrees.
                // Does this work or not for all models? It doesn't work if there is only an arc with an angle greater 2pi
                if (db.AllTrimmedCurves
                    .Where (trimmedCurve => !trimmedCurve.BasisCurve.IsNull && db.GetObject(trimmedCurve.BasisCurve) is Conic)
                    .Where(trimmedCurve => trimmedCurve.MasterRepresentation == IfcCommon.IfcTrimmingPreference.PARAMETER)
                    .Any (trimmedCurve => trimmedCurve.Trim1.Concat(trimmedCurve.Trim2).Any(item => (db.GetObject(item) is ParameterValue pv && pv.Value > 2*Math.PI)))) 
                {
                    AngleToRadiansConversionFactor = 0.017453292519943295;
                }
            }

            // One SI metre in model length units: with millimetres as the default length unit this
            // is 1000, which makes OneMillimeter 1.
            OneMeter = 1d.ConvertFromSI(unitTable.DefaultUnit(MeasureType.Length));
            OneMillimeter = OneMeter / 1000;
            Unit millimeter = new Unit(UnitName.Millimeter);
            Unit foot = new Unit(UnitName.Foot);
            // Gets a foot in millimetres (304.8) and then scales by OneMillimeter; with metre
            // units that is 304.8 × 0.001 = 0.3048.
            1d.TryConvert(foot, millimeter, out OneFoot);
            OneFoot *= OneMillimeter;

            // Five millimetres in model units, for example 0.005 when the model is in metres.
            DeflectionTolerance = OneMillimeter * 5; // Decrease this if warning 'Deflection for SplineCurveWithKnots exceeded the specified tolerance of' occurs
        }
    }
}
