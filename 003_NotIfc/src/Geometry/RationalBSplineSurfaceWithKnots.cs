/*
 * Wraps a rational B-spline surface with knots from IFC4 or IFC4x3, adding a nested WeightsData
 * list to what BSplineSurfaceWithKnots holds. Each attribute comes as a pair for the u and v
 * directions: degrees, closure flags, multiplicities and knots. The reading constructors map
 * absent attributes to null or LOGICAL.NULL and convert the surface form and knot type enums.
 * Spawn wraps each argument in a Value or Null entry, converts the enums to the schema chosen by
 * db.Version, and writes the entity to that schema's database. It returns a wrapper holding the
 * caller's arguments and the new id.
 */
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class RationalBSplineSurfaceWithKnots : BSplineSurfaceWithKnots
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.RationalBSplineSurfaceWithKnots;
        /// <summary>
        /// Nested in the same way as ControlPointsList; null when the entity has no WeightsData.
        /// </summary>
        public readonly ReadOnlyCollection<ReadOnlyCollection<double>> WeightsData;

        /// <summary>
        /// UDegree and VDegree map to null when absent, the three LOGICAL flags map to
        /// LOGICAL.NULL, and the knot and multiplicity lists map to null. SurfaceForm and KnotSpec
        /// go through Convert() directly, without a HasValue test.
        /// </summary>
        public RationalBSplineSurfaceWithKnots(Ifc4.IfcRationalBSplineSurfaceWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.UDegree.HasValue ? item.UDegree.Value : null, item.VDegree.HasValue ? item.VDegree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.SurfaceForm.Convert(), item.UClosed.HasValue ? item.UClosed.Value : LOGICAL.NULL, item.VClosed.HasValue ? item.VClosed.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.UMultiplicities.HasValue ? item.UMultiplicities.Value : null, item.VMultiplicities.HasValue ? item.VMultiplicities.Value : null, item.UKnots.HasValue ? item.UKnots.Value : null, item.VKnots.HasValue ? item.VKnots.Value : null, item.KnotSpec.Convert(), item.WeightsData.HasValue ? item.WeightsData.Value : null) { }
        public RationalBSplineSurfaceWithKnots(Ifc4x3Add2.IfcRationalBSplineSurfaceWithKnots item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.UDegree.HasValue ? item.UDegree.Value : null, item.VDegree.HasValue ? item.VDegree.Value : null, item.ControlPointsList.HasValue ? item.ControlPointsList.Value : null, item.SurfaceForm.Convert(), item.UClosed.HasValue ? item.UClosed.Value : LOGICAL.NULL, item.VClosed.HasValue ? item.VClosed.Value : LOGICAL.NULL, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL, item.UMultiplicities.HasValue ? item.UMultiplicities.Value : null, item.VMultiplicities.HasValue ? item.VMultiplicities.Value : null, item.UKnots.HasValue ? item.UKnots.Value : null, item.VKnots.HasValue ? item.VKnots.Value : null, item.KnotSpec.Convert(), item.WeightsData.HasValue ? item.WeightsData.Value : null) { }
        /// <summary>
        /// Only weightsData is stored on this type; the other fourteen arguments go to
        /// BSplineSurfaceWithKnots in the same order.
        /// </summary>
        private RationalBSplineSurfaceWithKnots(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, int? uDegree, int? vDegree, ReadOnlyCollection<ReadOnlyCollection<IfcId>> controlPointsList, IfcBSplineSurfaceForm surfaceForm, LOGICAL uClosed, LOGICAL vClosed, LOGICAL selfIntersect, ReadOnlyCollection<int> uMultiplicities, ReadOnlyCollection<int> vMultiplicities, ReadOnlyCollection<double> uKnots, ReadOnlyCollection<double> vKnots, IfcKnotType knotSpec, ReadOnlyCollection<ReadOnlyCollection<double>> weightsData) : base(version, ifcId, uDegree, vDegree, controlPointsList, surfaceForm, uClosed, vClosed, selfIntersect, uMultiplicities, vMultiplicities, uKnots, vKnots, knotSpec) { WeightsData = weightsData; }

        /// <summary>
        /// Both degrees are plain ints and are always written as values. Null is checked only at
        /// the top level of the nested lists: a non-null controlPointsList or weightsData is
        /// written whole, with its inner rows as they are. Example: uDegree 3, vDegree 2 and uKnots
        /// null write UDegree = 3, VDegree = 2 and a Null UKnots entry.
        /// </summary>
        public static RationalBSplineSurfaceWithKnots Spawn(Database db,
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
            IfcKnotType knotSpec,
            ReadOnlyCollection<ReadOnlyCollection<double>> weightsData)
        {
            // Dispatches on the database's version, so the same call builds whichever schema that
            // database holds.
            switch (db.Version)
            {
                // Throws before anything is written, since this entity is not defined in
                // Ifc2x3Tc1.
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcRationalBSplineSurfaceWithKnots does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // Argument order matters: u precedes v in each pair. Swapping uMultiplicities
                    // with vMultiplicities, or uKnots with vKnots, would compile without error
                    // because their types match.
                    Ifc4.IfcRationalBSplineSurfaceWithKnots ic = Ifc4.IfcRationalBSplineSurfaceWithKnots.Spawn(db.Database4,
                        new Entry<int>(DataEntry.Value, uDegree),
                        new Entry<int>(DataEntry.Value, vDegree),
                        controlPointsList == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Value, controlPointsList),
                        surfaceForm.ConvertTo4(),
                        uClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, uClosed),
                        vClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, vClosed),
                        selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                        uMultiplicities == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, uMultiplicities),
                        vMultiplicities == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, vMultiplicities),
                        uKnots == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, uKnots),
                        vKnots == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, vKnots),
                        knotSpec.ConvertTo4(),
                        weightsData == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, weightsData));
                    // The wrapper holds the caller's collections and values; only the id is taken
                    // from the created entity.
                    return new RationalBSplineSurfaceWithKnots(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ic.IfcId, uDegree, vDegree, controlPointsList, surfaceForm, uClosed, vClosed, selfIntersect, uMultiplicities, vMultiplicities, uKnots, vKnots, knotSpec, weightsData);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    // Same argument list as the IFC4 branch, with the 4x3 conversions for
                    // surfaceForm and knotSpec and the 4x3 database.
                    Ifc4x3Add2.IfcRationalBSplineSurfaceWithKnots i = Ifc4x3Add2.IfcRationalBSplineSurfaceWithKnots.Spawn(db.Database4x3Add2,
                        new Entry<int>(DataEntry.Value, uDegree),
                        new Entry<int>(DataEntry.Value, vDegree),
                        controlPointsList == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Value, controlPointsList),
                        surfaceForm.ConvertTo4x3Add2(),
                        uClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, uClosed),
                        vClosed == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, vClosed),
                        selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
                        uMultiplicities == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, uMultiplicities),
                        vMultiplicities == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, vMultiplicities),
                        uKnots == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, uKnots),
                        vKnots == null ? new Entry<ReadOnlyCollection<double>>(DataEntry.Null) : new Entry<ReadOnlyCollection<double>>(DataEntry.Value, vKnots),
                        knotSpec.ConvertTo4x3Add2(),
                        weightsData == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value, weightsData));
                    // Tags the wrapper Ifc4x3Add2 so that its id is paired with the database it
                    // was written to.
                    return new RationalBSplineSurfaceWithKnots(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, uDegree, vDegree, controlPointsList, surfaceForm, uClosed, vClosed, selfIntersect, uMultiplicities, vMultiplicities, uKnots, vKnots, knotSpec, weightsData);
                // Any other version value throws NotImplementedException, with the version's name
                // as the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
