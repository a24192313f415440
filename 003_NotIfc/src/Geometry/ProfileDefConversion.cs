/*
 * Turns a profile definition entity from any of the three IFC schema bindings into the matching
 * schema-neutral ProfileDef wrapper. Each Convert overload reads the entity's class id, picks the
 * wrapper whose constructor takes that exact schema type, casts the entity to it and returns a new
 * wrapper. The three overloads share no state and can be called in any order. They differ only in
 * which class ids each schema lists. An id outside a list stops conversion with an exception
 * rather than returning null.
 */
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Every method here maps one entity to one newly built wrapper object, and nothing is cached
    /// between calls.
    /// </summary>
    internal static class ProfileDefConversion
    {
        /// <summary>
        /// Handles the IFC2x3 binding. Unlike the two later overloads, it has no case for a plain
        /// profile definition or a mirrored one, so an entity carrying either id falls to the
        /// default and throws.
        /// </summary>
        public static ProfileDef Convert(Ifc2x3.IfcProfileDef item)
        {
            // Dispatch compares the exact class id value, not the runtime type. Only ids written
            // as cases are converted, and a type whose id is missing throws even if it would pass
            // a type test for a listed case.
            switch (item.ClassId())
            {
                // The direct cast after a matched id relies on the id and the object's type
                // agreeing. If they disagreed, the cast would throw InvalidCastException before
                // any wrapper is built.
                case Ifc2x3.IfcClassId.IfcArbitraryClosedProfileDef: return new ArbitraryClosedProfileDef((Ifc2x3.IfcArbitraryClosedProfileDef)item);
                case Ifc2x3.IfcClassId.IfcArbitraryOpenProfileDef: return new ArbitraryOpenProfileDef((Ifc2x3.IfcArbitraryOpenProfileDef)item);
                case Ifc2x3.IfcClassId.IfcArbitraryProfileDefWithVoids: return new ArbitraryProfileDefWithVoids((Ifc2x3.IfcArbitraryProfileDefWithVoids)item);
                case Ifc2x3.IfcClassId.IfcAsymmetricIShapeProfileDef: return new AsymmetricIShapeProfileDef((Ifc2x3.IfcAsymmetricIShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcCenterLineProfileDef: return new CenterLineProfileDef((Ifc2x3.IfcCenterLineProfileDef)item);
                case Ifc2x3.IfcClassId.IfcCircleHollowProfileDef: return new CircleHollowProfileDef((Ifc2x3.IfcCircleHollowProfileDef)item);
                case Ifc2x3.IfcClassId.IfcCircleProfileDef: return new CircleProfileDef((Ifc2x3.IfcCircleProfileDef)item);
                case Ifc2x3.IfcClassId.IfcCompositeProfileDef: return new CompositeProfileDef((Ifc2x3.IfcCompositeProfileDef)item);
                // The crane rail A and F shapes have cases in this overload only; neither later
                // overload lists them.
                case Ifc2x3.IfcClassId.IfcCraneRailAShapeProfileDef: return new CraneRailAShapeProfileDef((Ifc2x3.IfcCraneRailAShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcCraneRailFShapeProfileDef: return new CraneRailFShapeProfileDef((Ifc2x3.IfcCraneRailFShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcCShapeProfileDef: return new CShapeProfileDef((Ifc2x3.IfcCShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcDerivedProfileDef: return new DerivedProfileDef((Ifc2x3.IfcDerivedProfileDef)item);
                case Ifc2x3.IfcClassId.IfcEllipseProfileDef: return new EllipseProfileDef((Ifc2x3.IfcEllipseProfileDef)item);
                case Ifc2x3.IfcClassId.IfcIShapeProfileDef: return new IShapeProfileDef((Ifc2x3.IfcIShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcLShapeProfileDef: return new LShapeProfileDef((Ifc2x3.IfcLShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcRectangleHollowProfileDef: return new RectangleHollowProfileDef((Ifc2x3.IfcRectangleHollowProfileDef)item);
                case Ifc2x3.IfcClassId.IfcRectangleProfileDef: return new RectangleProfileDef((Ifc2x3.IfcRectangleProfileDef)item);
                case Ifc2x3.IfcClassId.IfcRoundedRectangleProfileDef: return new RoundedRectangleProfileDef((Ifc2x3.IfcRoundedRectangleProfileDef)item);
                case Ifc2x3.IfcClassId.IfcTrapeziumProfileDef: return new TrapeziumProfileDef((Ifc2x3.IfcTrapeziumProfileDef)item);
                case Ifc2x3.IfcClassId.IfcTShapeProfileDef: return new TShapeProfileDef((Ifc2x3.IfcTShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcUShapeProfileDef: return new UShapeProfileDef((Ifc2x3.IfcUShapeProfileDef)item);
                case Ifc2x3.IfcClassId.IfcZShapeProfileDef: return new ZShapeProfileDef((Ifc2x3.IfcZShapeProfileDef)item);
                // The exception message is the unmatched class id's enum name, so the caller can
                // see which entity type has no wrapper. For example, an id of IfcProfileDef in
                // this schema gives the message "IfcProfileDef".
                default: throw new System.NotImplementedException(item.ClassId().ToString());
            }
        }

        /// <summary>
        /// Handles the IFC4 binding. Its list adds mirrored and plain profile definitions to the
        /// shapes shared with IFC2x3 and has no crane rail cases.
        /// </summary>
        public static ProfileDef Convert(Ifc4.IfcProfileDef item)
        {
            switch (item.ClassId())
            {
                case Ifc4.IfcClassId.IfcArbitraryClosedProfileDef: return new ArbitraryClosedProfileDef((Ifc4.IfcArbitraryClosedProfileDef)item);
                case Ifc4.IfcClassId.IfcArbitraryOpenProfileDef: return new ArbitraryOpenProfileDef((Ifc4.IfcArbitraryOpenProfileDef)item);
                case Ifc4.IfcClassId.IfcArbitraryProfileDefWithVoids: return new ArbitraryProfileDefWithVoids((Ifc4.IfcArbitraryProfileDefWithVoids)item);
                case Ifc4.IfcClassId.IfcAsymmetricIShapeProfileDef: return new AsymmetricIShapeProfileDef((Ifc4.IfcAsymmetricIShapeProfileDef)item);
                case Ifc4.IfcClassId.IfcCenterLineProfileDef: return new CenterLineProfileDef((Ifc4.IfcCenterLineProfileDef)item);
                case Ifc4.IfcClassId.IfcCircleHollowProfileDef: return new CircleHollowProfileDef((Ifc4.IfcCircleHollowProfileDef)item);
                case Ifc4.IfcClassId.IfcCircleProfileDef: return new CircleProfileDef((Ifc4.IfcCircleProfileDef)item);
                case Ifc4.IfcClassId.IfcCompositeProfileDef: return new CompositeProfileDef((Ifc4.IfcCompositeProfileDef)item);
                case Ifc4.IfcClassId.IfcCShapeProfileDef: return new CShapeProfileDef((Ifc4.IfcCShapeProfileDef)item);
                case Ifc4.IfcClassId.IfcDerivedProfileDef: return new DerivedProfileDef((Ifc4.IfcDerivedProfileDef)item);
                case Ifc4.IfcClassId.IfcEllipseProfileDef: return new EllipseProfileDef((Ifc4.IfcEllipseProfileDef)item);
                case Ifc4.IfcClassId.IfcIShapeProfileDef: return new IShapeProfileDef((Ifc4.IfcIShapeProfileDef)item);
                case Ifc4.IfcClassId.IfcLShapeProfileDef: return new LShapeProfileDef((Ifc4.IfcLShapeProfileDef)item);
                // Because matching is by exact id, a mirrored profile is routed here and never to
                // the DerivedProfileDef case above.
                case Ifc4.IfcClassId.IfcMirroredProfileDef: return new MirroredProfileDef((Ifc4.IfcMirroredProfileDef)item);
                // An entity whose id is the base IfcProfileDef itself is wrapped by the base
                // ProfileDef class with no cast, since the parameter already has that type.
                // Subtypes never land here because each has its own id.
                case Ifc4.IfcClassId.IfcProfileDef: return new ProfileDef(item);
                case Ifc4.IfcClassId.IfcRectangleHollowProfileDef: return new RectangleHollowProfileDef((Ifc4.IfcRectangleHollowProfileDef)item);
                case Ifc4.IfcClassId.IfcRectangleProfileDef: return new RectangleProfileDef((Ifc4.IfcRectangleProfileDef)item);
                case Ifc4.IfcClassId.IfcRoundedRectangleProfileDef: return new RoundedRectangleProfileDef((Ifc4.IfcRoundedRectangleProfileDef)item);
                case Ifc4.IfcClassId.IfcTrapeziumProfileDef: return new TrapeziumProfileDef((Ifc4.IfcTrapeziumProfileDef)item);
                case Ifc4.IfcClassId.IfcTShapeProfileDef: return new TShapeProfileDef((Ifc4.IfcTShapeProfileDef)item);
                case Ifc4.IfcClassId.IfcUShapeProfileDef: return new UShapeProfileDef((Ifc4.IfcUShapeProfileDef)item);
                case Ifc4.IfcClassId.IfcZShapeProfileDef: return new ZShapeProfileDef((Ifc4.IfcZShapeProfileDef)item);
                default: throw new System.NotImplementedException(item.ClassId().ToString());
            }
        }

        /// <summary>
        /// Handles the IFC4x3 Add2 binding: the same list as the IFC4 overload plus open cross
        /// profiles, each cast to this schema's entity type.
        /// </summary>
        public static ProfileDef Convert(Ifc4x3Add2.IfcProfileDef item)
        {
            switch (item.ClassId())
            {
                case Ifc4x3Add2.IfcClassId.IfcArbitraryClosedProfileDef: return new ArbitraryClosedProfileDef((Ifc4x3Add2.IfcArbitraryClosedProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcArbitraryOpenProfileDef: return new ArbitraryOpenProfileDef((Ifc4x3Add2.IfcArbitraryOpenProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcArbitraryProfileDefWithVoids: return new ArbitraryProfileDefWithVoids((Ifc4x3Add2.IfcArbitraryProfileDefWithVoids)item);
                case Ifc4x3Add2.IfcClassId.IfcAsymmetricIShapeProfileDef: return new AsymmetricIShapeProfileDef((Ifc4x3Add2.IfcAsymmetricIShapeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcCenterLineProfileDef: return new CenterLineProfileDef((Ifc4x3Add2.IfcCenterLineProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcCircleHollowProfileDef: return new CircleHollowProfileDef((Ifc4x3Add2.IfcCircleHollowProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcCircleProfileDef: return new CircleProfileDef((Ifc4x3Add2.IfcCircleProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcCompositeProfileDef: return new CompositeProfileDef((Ifc4x3Add2.IfcCompositeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcCShapeProfileDef: return new CShapeProfileDef((Ifc4x3Add2.IfcCShapeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcDerivedProfileDef: return new DerivedProfileDef((Ifc4x3Add2.IfcDerivedProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcEllipseProfileDef: return new EllipseProfileDef((Ifc4x3Add2.IfcEllipseProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcIShapeProfileDef: return new IShapeProfileDef((Ifc4x3Add2.IfcIShapeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcLShapeProfileDef: return new LShapeProfileDef((Ifc4x3Add2.IfcLShapeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcMirroredProfileDef: return new MirroredProfileDef((Ifc4x3Add2.IfcMirroredProfileDef)item);
                // Open cross profiles are converted only by this overload; neither earlier schema
                // list has a case for them.
                case Ifc4x3Add2.IfcClassId.IfcOpenCrossProfileDef: return new OpenCrossProfileDef((Ifc4x3Add2.IfcOpenCrossProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcProfileDef: return new ProfileDef(item);
                case Ifc4x3Add2.IfcClassId.IfcRectangleHollowProfileDef: return new RectangleHollowProfileDef((Ifc4x3Add2.IfcRectangleHollowProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcRectangleProfileDef: return new RectangleProfileDef((Ifc4x3Add2.IfcRectangleProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcRoundedRectangleProfileDef: return new RoundedRectangleProfileDef((Ifc4x3Add2.IfcRoundedRectangleProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcTrapeziumProfileDef: return new TrapeziumProfileDef((Ifc4x3Add2.IfcTrapeziumProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcTShapeProfileDef: return new TShapeProfileDef((Ifc4x3Add2.IfcTShapeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcUShapeProfileDef: return new UShapeProfileDef((Ifc4x3Add2.IfcUShapeProfileDef)item);
                case Ifc4x3Add2.IfcClassId.IfcZShapeProfileDef: return new ZShapeProfileDef((Ifc4x3Add2.IfcZShapeProfileDef)item);
                // As in the other overloads, an unlisted id throws NotImplementedException named
                // after that id, so callers never receive a null profile.
                default: throw new System.NotImplementedException(item.ClassId().ToString());
            }
        }
    }
}
