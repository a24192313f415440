/*
 * Wraps a reparametrised composite curve segment from IFC4 or IFC4x3. It extends
 * CompositeCurveSegment with a ParamLength. The reading constructors map an absent SameSense or
 * ParamLength to null and an absent ParentCurve to IfcId.Null. Spawn takes non-nullable sameSense
 * and paramLength, writes the entity into the database that matches db.Version, and returns a
 * wrapper built from its arguments and the new id.
 */
using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class ReparametrisedCompositeCurveSegment : CompositeCurveSegment
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.ReparametrisedCompositeCurveSegment;
        /// <summary>
        /// Null when the source entity has no ParamLength; entities made by Spawn always have one.
        /// </summary>
        public readonly double? ParamLength;

        /// <summary>
        /// SameSense becomes null and ParentCurve becomes IfcId.Null when absent. Transition goes
        /// through Convert() without a HasValue test.
        /// </summary>
        public ReparametrisedCompositeCurveSegment(Ifc4.IfcReparametrisedCompositeCurveSegment item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Transition.Convert(), item.SameSense.HasValue ? item.SameSense.Value : null, item.ParentCurve.HasValue ? item.ParentCurve.Value : IfcId.Null, item.ParamLength.HasValue ? item.ParamLength.Value : null) { }
        public ReparametrisedCompositeCurveSegment(Ifc4x3Add2.IfcReparametrisedCompositeCurveSegment item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Transition.Convert(), item.SameSense.HasValue ? item.SameSense.Value : null, item.ParentCurve.HasValue ? item.ParentCurve.Value : IfcId.Null, item.ParamLength.HasValue ? item.ParamLength.Value : null) { }
        /// <summary>
        /// Transition, SameSense and ParentCurve go to CompositeCurveSegment; only ParamLength is
        /// kept here.
        /// </summary>
        private ReparametrisedCompositeCurveSegment(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcTransitionCode transition, bool? sameSense, IfcId parentCurve, double? paramLength) : base(version, ifcId, transition, sameSense, parentCurve) { ParamLength = paramLength; }

        /// <summary>
        /// sameSense and paramLength are non-nullable, so a spawned segment always has both written
        /// as values. parentCurve may be IfcId.Null, which writes a Null entry. Example:
        /// paramLength 2.5 and sameSense false produce Value entries 2.5 and false, and the wrapper
        /// reports ParamLength 2.5.
        /// </summary>
        public static ReparametrisedCompositeCurveSegment Spawn(Database db,
            IfcTransitionCode transition,
            bool sameSense,
            IfcId parentCurve,
            double paramLength)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcReparametrisedCompositeCurveSegment does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // transition is converted to the IFC4 enum rather than wrapped in an entry.
                    // The four arguments follow the entity's attribute order.
                    Ifc4.IfcReparametrisedCompositeCurveSegment ic = Ifc4.IfcReparametrisedCompositeCurveSegment.Spawn(db.Database4,
                        transition.ConvertTo4(),
                        new Entry<bool>(DataEntry.Value, sameSense),
                        parentCurve.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, parentCurve),
                        new Entry<double>(DataEntry.Value, paramLength));
                    return new ReparametrisedCompositeCurveSegment(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ic.IfcId, transition, sameSense, parentCurve, paramLength);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    // Mirrors the IFC4 branch using the 4x3 database and ConvertTo4x3Add2; keep
                    // both in step.
                    Ifc4x3Add2.IfcReparametrisedCompositeCurveSegment i = Ifc4x3Add2.IfcReparametrisedCompositeCurveSegment.Spawn(db.Database4x3Add2,
                        transition.ConvertTo4x3Add2(),
                        new Entry<bool>(DataEntry.Value, sameSense),
                        parentCurve.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, parentCurve),
                        new Entry<double>(DataEntry.Value, paramLength));
                    return new ReparametrisedCompositeCurveSegment(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, transition, sameSense, parentCurve, paramLength);
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
