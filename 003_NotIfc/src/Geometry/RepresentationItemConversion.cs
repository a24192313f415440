/*
 * Converts a representation item from one of three IFC schema object models (Ifc2x3, Ifc4,
 * Ifc4x3Add2) into a schema-neutral RepresentationItem wrapper. The compiler picks the Convert
 * overload from the static schema type of the argument. That overload switches on the item's
 * ClassId(), casts the item to the schema class named by the matched id, and passes it to the
 * wrapper's constructor. The overloads share no state and need no setup or call order, and every
 * successful call returns a newly constructed wrapper. An id with no case throws
 * NotImplementedException carrying the id's string form.
 */
using System;
using NotIfc;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Static and internal, so no instance is ever made and only code in this assembly can call
    /// Convert. The three overloads differ only in the namespace of their parameter. A caller
    /// holding an Ifc4 item is therefore bound to the Ifc4 table at compile time and cannot reach
    /// the Ifc2x3 or Ifc4x3Add2 tables by accident.
    /// </summary>
    static internal class RepresentationItemConversion
    {
        /// <summary>
        /// Ifc2x3 table. ClassId() decides the result, not the static type of item, so the id must
        /// agree with the object's real class. If the id says IfcCircle but the object is not an
        /// Ifc2x3.IfcCircle, the cast throws InvalidCastException before any wrapper is built.
        /// Unlike the other two tables, this one sends several annotation, dimension and terminator
        /// ids to StyledItem and has a separate entry for Ifc2DCompositeCurve.
        /// </summary>
        public static RepresentationItem Convert(Ifc2x3.IfcRepresentationItem item)
        {
            // Ids are matched by equality, with no walk up the class hierarchy. A subclass reaches
            // a wrapper only when its own id has a label, even if its base class is listed, which
            // is why each StyledItem-bound id below needs its own label. Case order does not
            // change the result, and C# rejects duplicate labels, so each id appears at most once
            // per switch.
            switch (item.ClassId())
            {
                // Ifc2DCompositeCurve has no wrapper of its own. The item is cast to
                // IfcCompositeCurve and given to the same CompositeCurve constructor as the
                // IfcCompositeCurve label further down, so both ids produce a CompositeCurve. The
                // cast succeeds only when the runtime object is an Ifc2x3.IfcCompositeCurve or
                // derives from it.
                case Ifc2x3.IfcClassId.Ifc2DCompositeCurve: return new CompositeCurve((Ifc2x3.IfcCompositeCurve)item);
                // Worked trace: for an item whose ClassId() is IfcAnnotationCurveOccurrence, this
                // label matches, the item is cast to Ifc2x3.IfcStyledItem, and new StyledItem(...)
                // is returned. The cast's target type is what selects the StyledItem constructor
                // overload at compile time. The returned wrapper is typed StyledItem, so its type
                // alone does not tell a curve occurrence from a plain styled item.
                case Ifc2x3.IfcClassId.IfcAnnotationCurveOccurrence: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                // Unlike the occurrence ids around it, IfcAnnotationFillArea has its own wrapper.
                // AnnotationFillArea also appears in the Ifc4 and Ifc4x3Add2 tables, so that class
                // needs one constructor per schema's IfcAnnotationFillArea.
                case Ifc2x3.IfcClassId.IfcAnnotationFillArea: return new AnnotationFillArea((Ifc2x3.IfcAnnotationFillArea)item);
                // Fill area, surface, symbol and text occurrences follow the same route as the
                // curve occurrence above. Each is cast to Ifc2x3.IfcStyledItem and wrapped as
                // StyledItem. A change to how occurrences convert has to be repeated on every one
                // of these labels, because they are not stacked into one shared case.
                case Ifc2x3.IfcClassId.IfcAnnotationFillAreaOccurrence: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcAnnotationOccurrence: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                // IfcAnnotationSurface gets an AnnotationSurface wrapper only in this table.
                // Neither of the other two switches has a label for it.
                case Ifc2x3.IfcClassId.IfcAnnotationSurface: return new AnnotationSurface((Ifc2x3.IfcAnnotationSurface)item);
                case Ifc2x3.IfcClassId.IfcAnnotationSurfaceOccurrence: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcAnnotationSymbolOccurrence: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcAnnotationTextOccurrence: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                // The placement ids map one-to-one onto wrappers of the same name. Axis1Placement,
                // Axis2Placement2D and Axis2Placement3D stay separate result types rather than one
                // shared placement type.
                case Ifc2x3.IfcClassId.IfcAxis1Placement: return new Axis1Placement((Ifc2x3.IfcAxis1Placement)item);
                case Ifc2x3.IfcClassId.IfcAxis2Placement2D: return new Axis2Placement2D((Ifc2x3.IfcAxis2Placement2D)item);
                case Ifc2x3.IfcClassId.IfcAxis2Placement3D: return new Axis2Placement3D((Ifc2x3.IfcAxis2Placement3D)item);
                // BezierCurve here, and RationalBezierCurve further down, appear only in this
                // table. The Ifc4 and Ifc4x3Add2 tables list BSplineCurveWithKnots and
                // RationalBSplineCurveWithKnots instead, which are different wrapper classes. A
                // change made in the Bezier wrappers therefore does not reach items read through
                // the other two schemas.
                case Ifc2x3.IfcClassId.IfcBezierCurve: return new BezierCurve((Ifc2x3.IfcBezierCurve)item);
                case Ifc2x3.IfcClassId.IfcBlock: return new Block((Ifc2x3.IfcBlock)item);
                case Ifc2x3.IfcClassId.IfcBooleanClippingResult: return new BooleanClippingResult((Ifc2x3.IfcBooleanClippingResult)item);
                case Ifc2x3.IfcClassId.IfcBooleanResult: return new BooleanResult((Ifc2x3.IfcBooleanResult)item);
                // IfcBoundedSurface has its own case here, producing a BoundedSurface wrapper, and
                // the other two tables have no such label. Other surface ids such as
                // IfcCurveBoundedPlane and IfcRectangularTrimmedSurface still reach their own
                // wrappers, because matching is by exact id, not by base class.
                case Ifc2x3.IfcClassId.IfcBoundedSurface: return new BoundedSurface((Ifc2x3.IfcBoundedSurface)item);
                case Ifc2x3.IfcClassId.IfcBoundingBox: return new BoundingBox((Ifc2x3.IfcBoundingBox)item);
                case Ifc2x3.IfcClassId.IfcBoxedHalfSpace: return new BoxedHalfSpace((Ifc2x3.IfcBoxedHalfSpace)item);
                // IfcCartesianPoint goes to the same CartesianPoint class in each of the three
                // tables, through one constructor per schema type. Any per-schema handling of a
                // point lives in those constructors; this switch forwards the item unchanged.
                case Ifc2x3.IfcClassId.IfcCartesianPoint: return new CartesianPoint((Ifc2x3.IfcCartesianPoint)item);
                // The uniform and nonUniform transformation operators, in 2D and 3D, each go to
                // their own wrapper class. A nonUniform item is never passed to a uniform
                // wrapper's constructor, so a change to nonUniform handling belongs in the
                // nonUniform wrappers.
                case Ifc2x3.IfcClassId.IfcCartesianTransformationOperator2D: return new CartesianTransformationOperator2D((Ifc2x3.IfcCartesianTransformationOperator2D)item);
                case Ifc2x3.IfcClassId.IfcCartesianTransformationOperator2DnonUniform: return new CartesianTransformationOperator2DnonUniform((Ifc2x3.IfcCartesianTransformationOperator2DnonUniform)item);
                case Ifc2x3.IfcClassId.IfcCartesianTransformationOperator3D: return new CartesianTransformationOperator3D((Ifc2x3.IfcCartesianTransformationOperator3D)item);
                case Ifc2x3.IfcClassId.IfcCartesianTransformationOperator3DnonUniform: return new CartesianTransformationOperator3DnonUniform((Ifc2x3.IfcCartesianTransformationOperator3DnonUniform)item);
                case Ifc2x3.IfcClassId.IfcCircle: return new Circle((Ifc2x3.IfcCircle)item);
                // ClosedShell, OpenShell and ConnectedFaceSet are separate labels. A shell item
                // therefore becomes the wrapper named by its own id rather than a generic
                // ConnectedFaceSet.
                case Ifc2x3.IfcClassId.IfcClosedShell: return new ClosedShell((Ifc2x3.IfcClosedShell)item);
                case Ifc2x3.IfcClassId.IfcCompositeCurve: return new CompositeCurve((Ifc2x3.IfcCompositeCurve)item);
                case Ifc2x3.IfcClassId.IfcCompositeCurveSegment: return new CompositeCurveSegment((Ifc2x3.IfcCompositeCurveSegment)item);
                case Ifc2x3.IfcClassId.IfcConnectedFaceSet: return new ConnectedFaceSet((Ifc2x3.IfcConnectedFaceSet)item);
                case Ifc2x3.IfcClassId.IfcCsgSolid: return new CsgSolid((Ifc2x3.IfcCsgSolid)item);
                case Ifc2x3.IfcClassId.IfcCurveBoundedPlane: return new CurveBoundedPlane((Ifc2x3.IfcCurveBoundedPlane)item);
                // IfcDefinedSymbol has a DefinedSymbol wrapper only in this table.
                case Ifc2x3.IfcClassId.IfcDefinedSymbol: return new DefinedSymbol((Ifc2x3.IfcDefinedSymbol)item);
                // IfcDimensionCurve and IfcDimensionCurveTerminator go to StyledItem like the
                // annotation occurrences. To give either a dedicated wrapper, this label's cast
                // and constructor must change. Until then, such a wrapper class would never be
                // produced for this id.
                case Ifc2x3.IfcClassId.IfcDimensionCurve: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcDimensionCurveTerminator: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcDirection: return new Direction((Ifc2x3.IfcDirection)item);
                // Topology items (edges, loops, vertices) are matched one id per wrapper. Edge,
                // EdgeCurve, OrientedEdge and Subedge stay distinct results even where one id's
                // object could also be cast to another's class.
                case Ifc2x3.IfcClassId.IfcEdge: return new Edge((Ifc2x3.IfcEdge)item);
                case Ifc2x3.IfcClassId.IfcEdgeCurve: return new EdgeCurve((Ifc2x3.IfcEdgeCurve)item);
                case Ifc2x3.IfcClassId.IfcEdgeLoop: return new EdgeLoop((Ifc2x3.IfcEdgeLoop)item);
                case Ifc2x3.IfcClassId.IfcEllipse: return new Ellipse((Ifc2x3.IfcEllipse)item);
                case Ifc2x3.IfcClassId.IfcExtrudedAreaSolid: return new ExtrudedAreaSolid((Ifc2x3.IfcExtrudedAreaSolid)item);
                // FaceOuterBound has its own label separate from FaceBound, so an outer bound
                // comes back as a FaceOuterBound wrapper, not as FaceBound.
                case Ifc2x3.IfcClassId.IfcFace: return new Face((Ifc2x3.IfcFace)item);
                case Ifc2x3.IfcClassId.IfcFaceBasedSurfaceModel: return new FaceBasedSurfaceModel((Ifc2x3.IfcFaceBasedSurfaceModel)item);
                case Ifc2x3.IfcClassId.IfcFaceBound: return new FaceBound((Ifc2x3.IfcFaceBound)item);
                case Ifc2x3.IfcClassId.IfcFaceOuterBound: return new FaceOuterBound((Ifc2x3.IfcFaceOuterBound)item);
                case Ifc2x3.IfcClassId.IfcFaceSurface: return new FaceSurface((Ifc2x3.IfcFaceSurface)item);
                case Ifc2x3.IfcClassId.IfcFacetedBrep: return new FacetedBrep((Ifc2x3.IfcFacetedBrep)item);
                case Ifc2x3.IfcClassId.IfcFacetedBrepWithVoids: return new FacetedBrepWithVoids((Ifc2x3.IfcFacetedBrepWithVoids)item);
                // Only IfcFillAreaStyleHatching maps to the same wrapper name in every table. The
                // tile-symbol entry on the next line appears in this table only.
                case Ifc2x3.IfcClassId.IfcFillAreaStyleHatching: return new FillAreaStyleHatching((Ifc2x3.IfcFillAreaStyleHatching)item);
                // FillAreaStyleTileSymbolWithStyle, like OneDirectionRepeatFactor and
                // TwoDirectionRepeatFactor further down, is produced only by this Ifc2x3 table. No
                // label in the Ifc4 or Ifc4x3Add2 tables yields these wrappers.
                case Ifc2x3.IfcClassId.IfcFillAreaStyleTileSymbolWithStyle: return new FillAreaStyleTileSymbolWithStyle((Ifc2x3.IfcFillAreaStyleTileSymbolWithStyle)item);
                case Ifc2x3.IfcClassId.IfcGeometricCurveSet: return new GeometricCurveSet((Ifc2x3.IfcGeometricCurveSet)item);
                case Ifc2x3.IfcClassId.IfcGeometricSet: return new GeometricSet((Ifc2x3.IfcGeometricSet)item);
                case Ifc2x3.IfcClassId.IfcHalfSpaceSolid: return new HalfSpaceSolid((Ifc2x3.IfcHalfSpaceSolid)item);
                // The five light source ids map to five wrapper classes. The same five labels
                // recur in the Ifc4 and Ifc4x3Add2 tables, so each light wrapper carries three
                // constructors.
                case Ifc2x3.IfcClassId.IfcLightSourceAmbient: return new LightSourceAmbient((Ifc2x3.IfcLightSourceAmbient)item);
                case Ifc2x3.IfcClassId.IfcLightSourceDirectional: return new LightSourceDirectional((Ifc2x3.IfcLightSourceDirectional)item);
                case Ifc2x3.IfcClassId.IfcLightSourceGoniometric: return new LightSourceGoniometric((Ifc2x3.IfcLightSourceGoniometric)item);
                case Ifc2x3.IfcClassId.IfcLightSourcePositional: return new LightSourcePositional((Ifc2x3.IfcLightSourcePositional)item);
                case Ifc2x3.IfcClassId.IfcLightSourceSpot: return new LightSourceSpot((Ifc2x3.IfcLightSourceSpot)item);
                case Ifc2x3.IfcClassId.IfcLine: return new Line((Ifc2x3.IfcLine)item);
                case Ifc2x3.IfcClassId.IfcLoop: return new Loop((Ifc2x3.IfcLoop)item);
                // MappedItem is built like any other entry: the item is cast and handed to its
                // constructor in a single step. This switch does not itself convert anything the
                // mapped item refers to.
                case Ifc2x3.IfcClassId.IfcMappedItem: return new MappedItem((Ifc2x3.IfcMappedItem)item);
                case Ifc2x3.IfcClassId.IfcOffsetCurve2D: return new OffsetCurve2D((Ifc2x3.IfcOffsetCurve2D)item);
                case Ifc2x3.IfcClassId.IfcOffsetCurve3D: return new OffsetCurve3D((Ifc2x3.IfcOffsetCurve3D)item);
                case Ifc2x3.IfcClassId.IfcOneDirectionRepeatFactor: return new OneDirectionRepeatFactor((Ifc2x3.IfcOneDirectionRepeatFactor)item);
                case Ifc2x3.IfcClassId.IfcOpenShell: return new OpenShell((Ifc2x3.IfcOpenShell)item);
                case Ifc2x3.IfcClassId.IfcOrientedEdge: return new OrientedEdge((Ifc2x3.IfcOrientedEdge)item);
                case Ifc2x3.IfcClassId.IfcPath: return new Path((Ifc2x3.IfcPath)item);
                case Ifc2x3.IfcClassId.IfcPlanarBox: return new PlanarBox((Ifc2x3.IfcPlanarBox)item);
                case Ifc2x3.IfcClassId.IfcPlanarExtent: return new PlanarExtent((Ifc2x3.IfcPlanarExtent)item);
                case Ifc2x3.IfcClassId.IfcPlane: return new Plane((Ifc2x3.IfcPlane)item);
                case Ifc2x3.IfcClassId.IfcPointOnCurve: return new PointOnCurve((Ifc2x3.IfcPointOnCurve)item);
                case Ifc2x3.IfcClassId.IfcPointOnSurface: return new PointOnSurface((Ifc2x3.IfcPointOnSurface)item);
                case Ifc2x3.IfcClassId.IfcPolygonalBoundedHalfSpace: return new PolygonalBoundedHalfSpace((Ifc2x3.IfcPolygonalBoundedHalfSpace)item);
                case Ifc2x3.IfcClassId.IfcPolyline: return new Polyline((Ifc2x3.IfcPolyline)item);
                case Ifc2x3.IfcClassId.IfcPolyLoop: return new PolyLoop((Ifc2x3.IfcPolyLoop)item);
                // IfcProjectionCurve is another id routed through the IfcStyledItem cast to
                // StyledItem. The runtime object must derive from Ifc2x3.IfcStyledItem or the cast
                // throws.
                case Ifc2x3.IfcClassId.IfcProjectionCurve: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcRationalBezierCurve: return new RationalBezierCurve((Ifc2x3.IfcRationalBezierCurve)item);
                case Ifc2x3.IfcClassId.IfcRectangularPyramid: return new RectangularPyramid((Ifc2x3.IfcRectangularPyramid)item);
                case Ifc2x3.IfcClassId.IfcRectangularTrimmedSurface: return new RectangularTrimmedSurface((Ifc2x3.IfcRectangularTrimmedSurface)item);
                case Ifc2x3.IfcClassId.IfcRevolvedAreaSolid: return new RevolvedAreaSolid((Ifc2x3.IfcRevolvedAreaSolid)item);
                case Ifc2x3.IfcClassId.IfcRightCircularCone: return new RightCircularCone((Ifc2x3.IfcRightCircularCone)item);
                case Ifc2x3.IfcClassId.IfcRightCircularCylinder: return new RightCircularCylinder((Ifc2x3.IfcRightCircularCylinder)item);
                case Ifc2x3.IfcClassId.IfcSectionedSpine: return new SectionedSpine((Ifc2x3.IfcSectionedSpine)item);
                case Ifc2x3.IfcClassId.IfcShellBasedSurfaceModel: return new ShellBasedSurfaceModel((Ifc2x3.IfcShellBasedSurfaceModel)item);
                case Ifc2x3.IfcClassId.IfcSphere: return new Sphere((Ifc2x3.IfcSphere)item);
                // The plain IfcStyledItem id. Here the cast target is exactly the class named by
                // the id, whereas the other StyledItem labels in this table cast an object of a
                // different id to this class.
                case Ifc2x3.IfcClassId.IfcStyledItem: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcSubedge: return new Subedge((Ifc2x3.IfcSubedge)item);
                case Ifc2x3.IfcClassId.IfcSurfaceCurveSweptAreaSolid: return new SurfaceCurveSweptAreaSolid((Ifc2x3.IfcSurfaceCurveSweptAreaSolid)item);
                case Ifc2x3.IfcClassId.IfcSurfaceOfLinearExtrusion: return new SurfaceOfLinearExtrusion((Ifc2x3.IfcSurfaceOfLinearExtrusion)item);
                case Ifc2x3.IfcClassId.IfcSurfaceOfRevolution: return new SurfaceOfRevolution((Ifc2x3.IfcSurfaceOfRevolution)item);
                case Ifc2x3.IfcClassId.IfcSweptDiskSolid: return new SweptDiskSolid((Ifc2x3.IfcSweptDiskSolid)item);
                // IfcTerminatorSymbol is the last of the ids in this table that yield StyledItem.
                // Like the others, it needs its own label because matching is exact.
                case Ifc2x3.IfcClassId.IfcTerminatorSymbol: return new StyledItem((Ifc2x3.IfcStyledItem)item);
                case Ifc2x3.IfcClassId.IfcTextLiteral: return new TextLiteral((Ifc2x3.IfcTextLiteral)item);
                case Ifc2x3.IfcClassId.IfcTextLiteralWithExtent: return new TextLiteralWithExtent((Ifc2x3.IfcTextLiteralWithExtent)item);
                case Ifc2x3.IfcClassId.IfcTrimmedCurve: return new TrimmedCurve((Ifc2x3.IfcTrimmedCurve)item);
                // TwoDirectionRepeatFactor and OneDirectionRepeatFactor are separate wrappers,
                // each reached only from this table.
                case Ifc2x3.IfcClassId.IfcTwoDirectionRepeatFactor: return new TwoDirectionRepeatFactor((Ifc2x3.IfcTwoDirectionRepeatFactor)item);
                case Ifc2x3.IfcClassId.IfcVector: return new Vector((Ifc2x3.IfcVector)item);
                case Ifc2x3.IfcClassId.IfcVertex: return new Vertex((Ifc2x3.IfcVertex)item);
                case Ifc2x3.IfcClassId.IfcVertexLoop: return new VertexLoop((Ifc2x3.IfcVertexLoop)item);
                case Ifc2x3.IfcClassId.IfcVertexPoint: return new VertexPoint((Ifc2x3.IfcVertexPoint)item);
                // An id with no label above throws NotImplementedException whose message is the
                // id's ToString(). An unsupported entity fails the whole call rather than
                // returning null, so a caller that wants to skip such items has to catch this
                // exception. ClassId() is called a second time to build the message.
                default: throw new NotImplementedException(item.ClassId().ToString());
            }
        }
        /// <summary>
        /// Ifc4 table. No annotation occurrence, dimension, projection or terminator ids appear
        /// here, so IfcStyledItem is the only id that yields StyledItem. Compared with the Ifc2x3
        /// table, it adds cases for advanced B-rep and face, B-spline with knots, point lists,
        /// indexed curves and faces, face sets, tapered solids and several analytic surfaces.
        /// </summary>
        public static RepresentationItem Convert(Ifc4.IfcRepresentationItem item)
        {
            // Same exact-equality dispatch, against Ifc4.IfcClassId. Each cast must name the Ifc4
            // class, because that static type is what binds the wrapper's Ifc4 constructor
            // overload rather than its Ifc2x3 one.
            switch (item.ClassId())
            {
                // AdvancedBrep and AdvancedBrepWithVoids are separate labels. An item with voids
                // comes back as AdvancedBrepWithVoids, not as AdvancedBrep.
                case Ifc4.IfcClassId.IfcAdvancedBrep: return new AdvancedBrep((Ifc4.IfcAdvancedBrep)item);
                case Ifc4.IfcClassId.IfcAdvancedBrepWithVoids: return new AdvancedBrepWithVoids((Ifc4.IfcAdvancedBrepWithVoids)item);
                case Ifc4.IfcClassId.IfcAdvancedFace: return new AdvancedFace((Ifc4.IfcAdvancedFace)item);
                case Ifc4.IfcClassId.IfcAnnotationFillArea: return new AnnotationFillArea((Ifc4.IfcAnnotationFillArea)item);
                case Ifc4.IfcClassId.IfcAxis1Placement: return new Axis1Placement((Ifc4.IfcAxis1Placement)item);
                case Ifc4.IfcClassId.IfcAxis2Placement2D: return new Axis2Placement2D((Ifc4.IfcAxis2Placement2D)item);
                case Ifc4.IfcClassId.IfcAxis2Placement3D: return new Axis2Placement3D((Ifc4.IfcAxis2Placement3D)item);
                case Ifc4.IfcClassId.IfcBlock: return new Block((Ifc4.IfcBlock)item);
                case Ifc4.IfcClassId.IfcBooleanClippingResult: return new BooleanClippingResult((Ifc4.IfcBooleanClippingResult)item);
                case Ifc4.IfcClassId.IfcBooleanResult: return new BooleanResult((Ifc4.IfcBooleanResult)item);
                case Ifc4.IfcClassId.IfcBoundaryCurve: return new BoundaryCurve((Ifc4.IfcBoundaryCurve)item);
                case Ifc4.IfcClassId.IfcBoundingBox: return new BoundingBox((Ifc4.IfcBoundingBox)item);
                case Ifc4.IfcClassId.IfcBoxedHalfSpace: return new BoxedHalfSpace((Ifc4.IfcBoxedHalfSpace)item);
                // The B-spline labels name the with-knots classes. The rational variants have
                // their own labels further down and are not sent to these wrappers.
                case Ifc4.IfcClassId.IfcBSplineCurveWithKnots: return new BSplineCurveWithKnots((Ifc4.IfcBSplineCurveWithKnots)item);
                case Ifc4.IfcClassId.IfcBSplineSurfaceWithKnots: return new BSplineSurfaceWithKnots((Ifc4.IfcBSplineSurfaceWithKnots)item);
                case Ifc4.IfcClassId.IfcCartesianPoint: return new CartesianPoint((Ifc4.IfcCartesianPoint)item);
                // Point lists are converted as items in their own right. An indexed curve or face
                // set that uses a list is converted through its own label, and this switch does
                // not link the two results.
                case Ifc4.IfcClassId.IfcCartesianPointList2D: return new CartesianPointList2D((Ifc4.IfcCartesianPointList2D)item);
                case Ifc4.IfcClassId.IfcCartesianPointList3D: return new CartesianPointList3D((Ifc4.IfcCartesianPointList3D)item);
                case Ifc4.IfcClassId.IfcCartesianTransformationOperator2D: return new CartesianTransformationOperator2D((Ifc4.IfcCartesianTransformationOperator2D)item);
                case Ifc4.IfcClassId.IfcCartesianTransformationOperator2DnonUniform: return new CartesianTransformationOperator2DnonUniform((Ifc4.IfcCartesianTransformationOperator2DnonUniform)item);
                case Ifc4.IfcClassId.IfcCartesianTransformationOperator3D: return new CartesianTransformationOperator3D((Ifc4.IfcCartesianTransformationOperator3D)item);
                case Ifc4.IfcClassId.IfcCartesianTransformationOperator3DnonUniform: return new CartesianTransformationOperator3DnonUniform((Ifc4.IfcCartesianTransformationOperator3DnonUniform)item);
                case Ifc4.IfcClassId.IfcCircle: return new Circle((Ifc4.IfcCircle)item);
                case Ifc4.IfcClassId.IfcClosedShell: return new ClosedShell((Ifc4.IfcClosedShell)item);
                case Ifc4.IfcClassId.IfcCompositeCurve: return new CompositeCurve((Ifc4.IfcCompositeCurve)item);
                // CompositeCurveOnSurface is matched separately from CompositeCurve, so it becomes
                // its own wrapper rather than a CompositeCurve.
                case Ifc4.IfcClassId.IfcCompositeCurveOnSurface: return new CompositeCurveOnSurface((Ifc4.IfcCompositeCurveOnSurface)item);
                case Ifc4.IfcClassId.IfcCompositeCurveSegment: return new CompositeCurveSegment((Ifc4.IfcCompositeCurveSegment)item);
                case Ifc4.IfcClassId.IfcConnectedFaceSet: return new ConnectedFaceSet((Ifc4.IfcConnectedFaceSet)item);
                case Ifc4.IfcClassId.IfcCsgSolid: return new CsgSolid((Ifc4.IfcCsgSolid)item);
                case Ifc4.IfcClassId.IfcCurveBoundedPlane: return new CurveBoundedPlane((Ifc4.IfcCurveBoundedPlane)item);
                case Ifc4.IfcClassId.IfcCurveBoundedSurface: return new CurveBoundedSurface((Ifc4.IfcCurveBoundedSurface)item);
                case Ifc4.IfcClassId.IfcCylindricalSurface: return new CylindricalSurface((Ifc4.IfcCylindricalSurface)item);
                case Ifc4.IfcClassId.IfcDirection: return new Direction((Ifc4.IfcDirection)item);
                case Ifc4.IfcClassId.IfcEdge: return new Edge((Ifc4.IfcEdge)item);
                case Ifc4.IfcClassId.IfcEdgeCurve: return new EdgeCurve((Ifc4.IfcEdgeCurve)item);
                case Ifc4.IfcClassId.IfcEdgeLoop: return new EdgeLoop((Ifc4.IfcEdgeLoop)item);
                case Ifc4.IfcClassId.IfcEllipse: return new Ellipse((Ifc4.IfcEllipse)item);
                case Ifc4.IfcClassId.IfcExtrudedAreaSolid: return new ExtrudedAreaSolid((Ifc4.IfcExtrudedAreaSolid)item);
                // ExtrudedAreaSolidTapered has a label separate from ExtrudedAreaSolid, and
                // RevolvedAreaSolidTapered likewise further down. Tapered items never pass through
                // the untapered wrappers' constructors.
                case Ifc4.IfcClassId.IfcExtrudedAreaSolidTapered: return new ExtrudedAreaSolidTapered((Ifc4.IfcExtrudedAreaSolidTapered)item);
                case Ifc4.IfcClassId.IfcFace: return new Face((Ifc4.IfcFace)item);
                case Ifc4.IfcClassId.IfcFaceBasedSurfaceModel: return new FaceBasedSurfaceModel((Ifc4.IfcFaceBasedSurfaceModel)item);
                case Ifc4.IfcClassId.IfcFaceBound: return new FaceBound((Ifc4.IfcFaceBound)item);
                case Ifc4.IfcClassId.IfcFaceOuterBound: return new FaceOuterBound((Ifc4.IfcFaceOuterBound)item);
                case Ifc4.IfcClassId.IfcFaceSurface: return new FaceSurface((Ifc4.IfcFaceSurface)item);
                case Ifc4.IfcClassId.IfcFacetedBrep: return new FacetedBrep((Ifc4.IfcFacetedBrep)item);
                case Ifc4.IfcClassId.IfcFacetedBrepWithVoids: return new FacetedBrepWithVoids((Ifc4.IfcFacetedBrepWithVoids)item);
                case Ifc4.IfcClassId.IfcFillAreaStyleHatching: return new FillAreaStyleHatching((Ifc4.IfcFillAreaStyleHatching)item);
                case Ifc4.IfcClassId.IfcFixedReferenceSweptAreaSolid: return new FixedReferenceSweptAreaSolid((Ifc4.IfcFixedReferenceSweptAreaSolid)item);
                case Ifc4.IfcClassId.IfcGeometricCurveSet: return new GeometricCurveSet((Ifc4.IfcGeometricCurveSet)item);
                case Ifc4.IfcClassId.IfcGeometricSet: return new GeometricSet((Ifc4.IfcGeometricSet)item);
                case Ifc4.IfcClassId.IfcHalfSpaceSolid: return new HalfSpaceSolid((Ifc4.IfcHalfSpaceSolid)item);
                // IndexedPolyCurve, IndexedPolygonalFace and IndexedPolygonalFaceWithVoids each
                // map to their own wrapper. A face with voids is not folded into
                // IndexedPolygonalFace.
                case Ifc4.IfcClassId.IfcIndexedPolyCurve: return new IndexedPolyCurve((Ifc4.IfcIndexedPolyCurve)item);
                case Ifc4.IfcClassId.IfcIndexedPolygonalFace: return new IndexedPolygonalFace((Ifc4.IfcIndexedPolygonalFace)item);
                case Ifc4.IfcClassId.IfcIndexedPolygonalFaceWithVoids: return new IndexedPolygonalFaceWithVoids((Ifc4.IfcIndexedPolygonalFaceWithVoids)item);
                case Ifc4.IfcClassId.IfcIntersectionCurve: return new IntersectionCurve((Ifc4.IfcIntersectionCurve)item);
                case Ifc4.IfcClassId.IfcLightSourceAmbient: return new LightSourceAmbient((Ifc4.IfcLightSourceAmbient)item);
                case Ifc4.IfcClassId.IfcLightSourceDirectional: return new LightSourceDirectional((Ifc4.IfcLightSourceDirectional)item);
                case Ifc4.IfcClassId.IfcLightSourceGoniometric: return new LightSourceGoniometric((Ifc4.IfcLightSourceGoniometric)item);
                case Ifc4.IfcClassId.IfcLightSourcePositional: return new LightSourcePositional((Ifc4.IfcLightSourcePositional)item);
                case Ifc4.IfcClassId.IfcLightSourceSpot: return new LightSourceSpot((Ifc4.IfcLightSourceSpot)item);
                case Ifc4.IfcClassId.IfcLine: return new Line((Ifc4.IfcLine)item);
                case Ifc4.IfcClassId.IfcLoop: return new Loop((Ifc4.IfcLoop)item);
                case Ifc4.IfcClassId.IfcMappedItem: return new MappedItem((Ifc4.IfcMappedItem)item);
                case Ifc4.IfcClassId.IfcOffsetCurve2D: return new OffsetCurve2D((Ifc4.IfcOffsetCurve2D)item);
                case Ifc4.IfcClassId.IfcOffsetCurve3D: return new OffsetCurve3D((Ifc4.IfcOffsetCurve3D)item);
                case Ifc4.IfcClassId.IfcOpenShell: return new OpenShell((Ifc4.IfcOpenShell)item);
                case Ifc4.IfcClassId.IfcOrientedEdge: return new OrientedEdge((Ifc4.IfcOrientedEdge)item);
                // OuterBoundaryCurve and BoundaryCurve are distinct labels, so an outer boundary
                // comes back as OuterBoundaryCurve.
                case Ifc4.IfcClassId.IfcOuterBoundaryCurve: return new OuterBoundaryCurve((Ifc4.IfcOuterBoundaryCurve)item);
                case Ifc4.IfcClassId.IfcPath: return new Path((Ifc4.IfcPath)item);
                case Ifc4.IfcClassId.IfcPcurve: return new Pcurve((Ifc4.IfcPcurve)item);
                case Ifc4.IfcClassId.IfcPlanarBox: return new PlanarBox((Ifc4.IfcPlanarBox)item);
                case Ifc4.IfcClassId.IfcPlanarExtent: return new PlanarExtent((Ifc4.IfcPlanarExtent)item);
                case Ifc4.IfcClassId.IfcPlane: return new Plane((Ifc4.IfcPlane)item);
                case Ifc4.IfcClassId.IfcPointOnCurve: return new PointOnCurve((Ifc4.IfcPointOnCurve)item);
                case Ifc4.IfcClassId.IfcPointOnSurface: return new PointOnSurface((Ifc4.IfcPointOnSurface)item);
                case Ifc4.IfcClassId.IfcPolygonalBoundedHalfSpace: return new PolygonalBoundedHalfSpace((Ifc4.IfcPolygonalBoundedHalfSpace)item);
                case Ifc4.IfcClassId.IfcPolygonalFaceSet: return new PolygonalFaceSet((Ifc4.IfcPolygonalFaceSet)item);
                case Ifc4.IfcClassId.IfcPolyline: return new Polyline((Ifc4.IfcPolyline)item);
                case Ifc4.IfcClassId.IfcPolyLoop: return new PolyLoop((Ifc4.IfcPolyLoop)item);
                case Ifc4.IfcClassId.IfcRationalBSplineCurveWithKnots: return new RationalBSplineCurveWithKnots((Ifc4.IfcRationalBSplineCurveWithKnots)item);
                case Ifc4.IfcClassId.IfcRationalBSplineSurfaceWithKnots: return new RationalBSplineSurfaceWithKnots((Ifc4.IfcRationalBSplineSurfaceWithKnots)item);
                case Ifc4.IfcClassId.IfcRectangularPyramid: return new RectangularPyramid((Ifc4.IfcRectangularPyramid)item);
                case Ifc4.IfcClassId.IfcRectangularTrimmedSurface: return new RectangularTrimmedSurface((Ifc4.IfcRectangularTrimmedSurface)item);
                // ReparametrisedCompositeCurveSegment is matched separately from
                // CompositeCurveSegment and yields its own wrapper type.
                case Ifc4.IfcClassId.IfcReparametrisedCompositeCurveSegment: return new ReparametrisedCompositeCurveSegment((Ifc4.IfcReparametrisedCompositeCurveSegment)item);
                case Ifc4.IfcClassId.IfcRevolvedAreaSolid: return new RevolvedAreaSolid((Ifc4.IfcRevolvedAreaSolid)item);
                case Ifc4.IfcClassId.IfcRevolvedAreaSolidTapered: return new RevolvedAreaSolidTapered((Ifc4.IfcRevolvedAreaSolidTapered)item);
                case Ifc4.IfcClassId.IfcRightCircularCone: return new RightCircularCone((Ifc4.IfcRightCircularCone)item);
                case Ifc4.IfcClassId.IfcRightCircularCylinder: return new RightCircularCylinder((Ifc4.IfcRightCircularCylinder)item);
                case Ifc4.IfcClassId.IfcSeamCurve: return new SeamCurve((Ifc4.IfcSeamCurve)item);
                case Ifc4.IfcClassId.IfcSectionedSpine: return new SectionedSpine((Ifc4.IfcSectionedSpine)item);
                case Ifc4.IfcClassId.IfcShellBasedSurfaceModel: return new ShellBasedSurfaceModel((Ifc4.IfcShellBasedSurfaceModel)item);
                case Ifc4.IfcClassId.IfcSphere: return new Sphere((Ifc4.IfcSphere)item);
                case Ifc4.IfcClassId.IfcSphericalSurface: return new SphericalSurface((Ifc4.IfcSphericalSurface)item);
                case Ifc4.IfcClassId.IfcStyledItem: return new StyledItem((Ifc4.IfcStyledItem)item);
                case Ifc4.IfcClassId.IfcSubedge: return new Subedge((Ifc4.IfcSubedge)item);
                case Ifc4.IfcClassId.IfcSurfaceCurve: return new SurfaceCurve((Ifc4.IfcSurfaceCurve)item);
                case Ifc4.IfcClassId.IfcSurfaceCurveSweptAreaSolid: return new SurfaceCurveSweptAreaSolid((Ifc4.IfcSurfaceCurveSweptAreaSolid)item);
                case Ifc4.IfcClassId.IfcSurfaceOfLinearExtrusion: return new SurfaceOfLinearExtrusion((Ifc4.IfcSurfaceOfLinearExtrusion)item);
                case Ifc4.IfcClassId.IfcSurfaceOfRevolution: return new SurfaceOfRevolution((Ifc4.IfcSurfaceOfRevolution)item);
                case Ifc4.IfcClassId.IfcSweptDiskSolid: return new SweptDiskSolid((Ifc4.IfcSweptDiskSolid)item);
                // SweptDiskSolidPolygonal has its own label, separate from SweptDiskSolid.
                case Ifc4.IfcClassId.IfcSweptDiskSolidPolygonal: return new SweptDiskSolidPolygonal((Ifc4.IfcSweptDiskSolidPolygonal)item);
                case Ifc4.IfcClassId.IfcTextLiteral: return new TextLiteral((Ifc4.IfcTextLiteral)item);
                case Ifc4.IfcClassId.IfcTextLiteralWithExtent: return new TextLiteralWithExtent((Ifc4.IfcTextLiteralWithExtent)item);
                case Ifc4.IfcClassId.IfcToroidalSurface: return new ToroidalSurface((Ifc4.IfcToroidalSurface)item);
                // TriangulatedFaceSet and PolygonalFaceSet are separate results. Changes to one
                // face-set wrapper do not affect items of the other id.
                case Ifc4.IfcClassId.IfcTriangulatedFaceSet: return new TriangulatedFaceSet((Ifc4.IfcTriangulatedFaceSet)item);
                case Ifc4.IfcClassId.IfcTrimmedCurve: return new TrimmedCurve((Ifc4.IfcTrimmedCurve)item);
                case Ifc4.IfcClassId.IfcVector: return new Vector((Ifc4.IfcVector)item);
                case Ifc4.IfcClassId.IfcVertex: return new Vertex((Ifc4.IfcVertex)item);
                case Ifc4.IfcClassId.IfcVertexLoop: return new VertexLoop((Ifc4.IfcVertexLoop)item);
                case Ifc4.IfcClassId.IfcVertexPoint: return new VertexPoint((Ifc4.IfcVertexPoint)item);
                // Any Ifc4 id with no label ends here, including names that have a case only in
                // the Ifc2x3 table. The message carries the Ifc4 id's string form, so the
                // unsupported entity type can be read from the exception.
                default: throw new NotImplementedException(item.ClassId().ToString());
            }
        }
        /// <summary>
        /// Ifc4x3Add2 table. Compared with the Ifc4 table, it has extra cases for
        /// Axis2PlacementLinear, clothoid and spiral curves, CurveSegment, GradientCurve,
        /// SegmentedReferenceCurve, OffsetCurveByDistances, PointByDistanceExpression,
        /// PolynomialCurve, DirectrixDerivedReferenceSweptAreaSolid, SectionedSolidHorizontal,
        /// SectionedSurface and TriangulatedIrregularNetwork.
        /// </summary>
        public static RepresentationItem Convert(Ifc4x3Add2.IfcRepresentationItem item)
        {
            // Dispatch on Ifc4x3Add2.IfcClassId. Wrapper classes are shared with the other tables
            // wherever the names match, so Circle here is the same class as Circle in the Ifc4
            // table, reached through a different constructor overload.
            switch (item.ClassId())
            {
                case Ifc4x3Add2.IfcClassId.IfcAdvancedBrep: return new AdvancedBrep((Ifc4x3Add2.IfcAdvancedBrep)item);
                case Ifc4x3Add2.IfcClassId.IfcAdvancedBrepWithVoids: return new AdvancedBrepWithVoids((Ifc4x3Add2.IfcAdvancedBrepWithVoids)item);
                case Ifc4x3Add2.IfcClassId.IfcAdvancedFace: return new AdvancedFace((Ifc4x3Add2.IfcAdvancedFace)item);
                case Ifc4x3Add2.IfcClassId.IfcAnnotationFillArea: return new AnnotationFillArea((Ifc4x3Add2.IfcAnnotationFillArea)item);
                case Ifc4x3Add2.IfcClassId.IfcAxis1Placement: return new Axis1Placement((Ifc4x3Add2.IfcAxis1Placement)item);
                case Ifc4x3Add2.IfcClassId.IfcAxis2Placement2D: return new Axis2Placement2D((Ifc4x3Add2.IfcAxis2Placement2D)item);
                case Ifc4x3Add2.IfcClassId.IfcAxis2Placement3D: return new Axis2Placement3D((Ifc4x3Add2.IfcAxis2Placement3D)item);
                // Axis2PlacementLinear is the only placement wrapper found in this table alone. It
                // is a separate result type, not one of the 2D or 3D placement wrappers.
                case Ifc4x3Add2.IfcClassId.IfcAxis2PlacementLinear: return new Axis2PlacementLinear((Ifc4x3Add2.IfcAxis2PlacementLinear)item);
                case Ifc4x3Add2.IfcClassId.IfcBlock: return new Block((Ifc4x3Add2.IfcBlock)item);
                case Ifc4x3Add2.IfcClassId.IfcBooleanClippingResult: return new BooleanClippingResult((Ifc4x3Add2.IfcBooleanClippingResult)item);
                case Ifc4x3Add2.IfcClassId.IfcBooleanResult: return new BooleanResult((Ifc4x3Add2.IfcBooleanResult)item);
                case Ifc4x3Add2.IfcClassId.IfcBoundaryCurve: return new BoundaryCurve((Ifc4x3Add2.IfcBoundaryCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcBoundingBox: return new BoundingBox((Ifc4x3Add2.IfcBoundingBox)item);
                case Ifc4x3Add2.IfcClassId.IfcBoxedHalfSpace: return new BoxedHalfSpace((Ifc4x3Add2.IfcBoxedHalfSpace)item);
                case Ifc4x3Add2.IfcClassId.IfcBSplineCurveWithKnots: return new BSplineCurveWithKnots((Ifc4x3Add2.IfcBSplineCurveWithKnots)item);
                case Ifc4x3Add2.IfcClassId.IfcBSplineSurfaceWithKnots: return new BSplineSurfaceWithKnots((Ifc4x3Add2.IfcBSplineSurfaceWithKnots)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianPoint: return new CartesianPoint((Ifc4x3Add2.IfcCartesianPoint)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianPointList2D: return new CartesianPointList2D((Ifc4x3Add2.IfcCartesianPointList2D)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianPointList3D: return new CartesianPointList3D((Ifc4x3Add2.IfcCartesianPointList3D)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianTransformationOperator2D: return new CartesianTransformationOperator2D((Ifc4x3Add2.IfcCartesianTransformationOperator2D)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianTransformationOperator2DnonUniform: return new CartesianTransformationOperator2DnonUniform((Ifc4x3Add2.IfcCartesianTransformationOperator2DnonUniform)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianTransformationOperator3D: return new CartesianTransformationOperator3D((Ifc4x3Add2.IfcCartesianTransformationOperator3D)item);
                case Ifc4x3Add2.IfcClassId.IfcCartesianTransformationOperator3DnonUniform: return new CartesianTransformationOperator3DnonUniform((Ifc4x3Add2.IfcCartesianTransformationOperator3DnonUniform)item);
                case Ifc4x3Add2.IfcClassId.IfcCircle: return new Circle((Ifc4x3Add2.IfcCircle)item);
                case Ifc4x3Add2.IfcClassId.IfcClosedShell: return new ClosedShell((Ifc4x3Add2.IfcClosedShell)item);
                // Clothoid, CosineSpiral, SineSpiral and the second, third and seventh order
                // polynomial spirals each have their own label and wrapper. None shares a case
                // with another, so each wrapper needs a constructor for its own Ifc4x3Add2 type.
                case Ifc4x3Add2.IfcClassId.IfcClothoid: return new Clothoid((Ifc4x3Add2.IfcClothoid)item);
                case Ifc4x3Add2.IfcClassId.IfcCompositeCurve: return new CompositeCurve((Ifc4x3Add2.IfcCompositeCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcCompositeCurveOnSurface: return new CompositeCurveOnSurface((Ifc4x3Add2.IfcCompositeCurveOnSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcCompositeCurveSegment: return new CompositeCurveSegment((Ifc4x3Add2.IfcCompositeCurveSegment)item);
                case Ifc4x3Add2.IfcClassId.IfcConnectedFaceSet: return new ConnectedFaceSet((Ifc4x3Add2.IfcConnectedFaceSet)item);
                case Ifc4x3Add2.IfcClassId.IfcCosineSpiral: return new CosineSpiral((Ifc4x3Add2.IfcCosineSpiral)item);
                case Ifc4x3Add2.IfcClassId.IfcCsgSolid: return new CsgSolid((Ifc4x3Add2.IfcCsgSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcCurveBoundedPlane: return new CurveBoundedPlane((Ifc4x3Add2.IfcCurveBoundedPlane)item);
                case Ifc4x3Add2.IfcClassId.IfcCurveBoundedSurface: return new CurveBoundedSurface((Ifc4x3Add2.IfcCurveBoundedSurface)item);
                // CurveSegment is matched separately from CompositeCurveSegment and
                // ReparametrisedCompositeCurveSegment and produces its own wrapper.
                case Ifc4x3Add2.IfcClassId.IfcCurveSegment: return new CurveSegment((Ifc4x3Add2.IfcCurveSegment)item);
                case Ifc4x3Add2.IfcClassId.IfcCylindricalSurface: return new CylindricalSurface((Ifc4x3Add2.IfcCylindricalSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcDirection: return new Direction((Ifc4x3Add2.IfcDirection)item);
                // DirectrixDerivedReferenceSweptAreaSolid has a label separate from
                // FixedReferenceSweptAreaSolid, so the two swept solids come back as different
                // wrapper types.
                case Ifc4x3Add2.IfcClassId.IfcDirectrixDerivedReferenceSweptAreaSolid: return new DirectrixDerivedReferenceSweptAreaSolid((Ifc4x3Add2.IfcDirectrixDerivedReferenceSweptAreaSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcEdge: return new Edge((Ifc4x3Add2.IfcEdge)item);
                case Ifc4x3Add2.IfcClassId.IfcEdgeCurve: return new EdgeCurve((Ifc4x3Add2.IfcEdgeCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcEdgeLoop: return new EdgeLoop((Ifc4x3Add2.IfcEdgeLoop)item);
                case Ifc4x3Add2.IfcClassId.IfcEllipse: return new Ellipse((Ifc4x3Add2.IfcEllipse)item);
                case Ifc4x3Add2.IfcClassId.IfcExtrudedAreaSolid: return new ExtrudedAreaSolid((Ifc4x3Add2.IfcExtrudedAreaSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcExtrudedAreaSolidTapered: return new ExtrudedAreaSolidTapered((Ifc4x3Add2.IfcExtrudedAreaSolidTapered)item);
                case Ifc4x3Add2.IfcClassId.IfcFace: return new Face((Ifc4x3Add2.IfcFace)item);
                case Ifc4x3Add2.IfcClassId.IfcFaceBasedSurfaceModel: return new FaceBasedSurfaceModel((Ifc4x3Add2.IfcFaceBasedSurfaceModel)item);
                case Ifc4x3Add2.IfcClassId.IfcFaceBound: return new FaceBound((Ifc4x3Add2.IfcFaceBound)item);
                case Ifc4x3Add2.IfcClassId.IfcFaceOuterBound: return new FaceOuterBound((Ifc4x3Add2.IfcFaceOuterBound)item);
                case Ifc4x3Add2.IfcClassId.IfcFaceSurface: return new FaceSurface((Ifc4x3Add2.IfcFaceSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcFacetedBrep: return new FacetedBrep((Ifc4x3Add2.IfcFacetedBrep)item);
                case Ifc4x3Add2.IfcClassId.IfcFacetedBrepWithVoids: return new FacetedBrepWithVoids((Ifc4x3Add2.IfcFacetedBrepWithVoids)item);
                case Ifc4x3Add2.IfcClassId.IfcFillAreaStyleHatching: return new FillAreaStyleHatching((Ifc4x3Add2.IfcFillAreaStyleHatching)item);
                case Ifc4x3Add2.IfcClassId.IfcFixedReferenceSweptAreaSolid: return new FixedReferenceSweptAreaSolid((Ifc4x3Add2.IfcFixedReferenceSweptAreaSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcGeometricCurveSet: return new GeometricCurveSet((Ifc4x3Add2.IfcGeometricCurveSet)item);
                case Ifc4x3Add2.IfcClassId.IfcGeometricSet: return new GeometricSet((Ifc4x3Add2.IfcGeometricSet)item);
                // GradientCurve, and SegmentedReferenceCurve further down, are separate labels
                // from CompositeCurve. Because matching is exact, neither is caught by the
                // CompositeCurve case.
                case Ifc4x3Add2.IfcClassId.IfcGradientCurve: return new GradientCurve((Ifc4x3Add2.IfcGradientCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcHalfSpaceSolid: return new HalfSpaceSolid((Ifc4x3Add2.IfcHalfSpaceSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcIndexedPolyCurve: return new IndexedPolyCurve((Ifc4x3Add2.IfcIndexedPolyCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcIndexedPolygonalFace: return new IndexedPolygonalFace((Ifc4x3Add2.IfcIndexedPolygonalFace)item);
                case Ifc4x3Add2.IfcClassId.IfcIndexedPolygonalFaceWithVoids: return new IndexedPolygonalFaceWithVoids((Ifc4x3Add2.IfcIndexedPolygonalFaceWithVoids)item);
                case Ifc4x3Add2.IfcClassId.IfcIntersectionCurve: return new IntersectionCurve((Ifc4x3Add2.IfcIntersectionCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcLightSourceAmbient: return new LightSourceAmbient((Ifc4x3Add2.IfcLightSourceAmbient)item);
                case Ifc4x3Add2.IfcClassId.IfcLightSourceDirectional: return new LightSourceDirectional((Ifc4x3Add2.IfcLightSourceDirectional)item);
                case Ifc4x3Add2.IfcClassId.IfcLightSourceGoniometric: return new LightSourceGoniometric((Ifc4x3Add2.IfcLightSourceGoniometric)item);
                case Ifc4x3Add2.IfcClassId.IfcLightSourcePositional: return new LightSourcePositional((Ifc4x3Add2.IfcLightSourcePositional)item);
                case Ifc4x3Add2.IfcClassId.IfcLightSourceSpot: return new LightSourceSpot((Ifc4x3Add2.IfcLightSourceSpot)item);
                case Ifc4x3Add2.IfcClassId.IfcLine: return new Line((Ifc4x3Add2.IfcLine)item);
                case Ifc4x3Add2.IfcClassId.IfcLoop: return new Loop((Ifc4x3Add2.IfcLoop)item);
                case Ifc4x3Add2.IfcClassId.IfcMappedItem: return new MappedItem((Ifc4x3Add2.IfcMappedItem)item);
                case Ifc4x3Add2.IfcClassId.IfcOffsetCurve2D: return new OffsetCurve2D((Ifc4x3Add2.IfcOffsetCurve2D)item);
                case Ifc4x3Add2.IfcClassId.IfcOffsetCurve3D: return new OffsetCurve3D((Ifc4x3Add2.IfcOffsetCurve3D)item);
                // OffsetCurveByDistances is matched separately from OffsetCurve2D and
                // OffsetCurve3D and yields its own wrapper.
                case Ifc4x3Add2.IfcClassId.IfcOffsetCurveByDistances: return new OffsetCurveByDistances((Ifc4x3Add2.IfcOffsetCurveByDistances)item);
                case Ifc4x3Add2.IfcClassId.IfcOpenShell: return new OpenShell((Ifc4x3Add2.IfcOpenShell)item);
                case Ifc4x3Add2.IfcClassId.IfcOrientedEdge: return new OrientedEdge((Ifc4x3Add2.IfcOrientedEdge)item);
                case Ifc4x3Add2.IfcClassId.IfcOuterBoundaryCurve: return new OuterBoundaryCurve((Ifc4x3Add2.IfcOuterBoundaryCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcPath: return new Path((Ifc4x3Add2.IfcPath)item);
                case Ifc4x3Add2.IfcClassId.IfcPcurve: return new Pcurve((Ifc4x3Add2.IfcPcurve)item);
                case Ifc4x3Add2.IfcClassId.IfcPlanarBox: return new PlanarBox((Ifc4x3Add2.IfcPlanarBox)item);
                case Ifc4x3Add2.IfcClassId.IfcPlanarExtent: return new PlanarExtent((Ifc4x3Add2.IfcPlanarExtent)item);
                case Ifc4x3Add2.IfcClassId.IfcPlane: return new Plane((Ifc4x3Add2.IfcPlane)item);
                // PointByDistanceExpression is its own label, distinct from PointOnCurve and
                // PointOnSurface, and yields its own wrapper.
                case Ifc4x3Add2.IfcClassId.IfcPointByDistanceExpression: return new PointByDistanceExpression((Ifc4x3Add2.IfcPointByDistanceExpression)item);
                case Ifc4x3Add2.IfcClassId.IfcPointOnCurve: return new PointOnCurve((Ifc4x3Add2.IfcPointOnCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcPointOnSurface: return new PointOnSurface((Ifc4x3Add2.IfcPointOnSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcPolygonalBoundedHalfSpace: return new PolygonalBoundedHalfSpace((Ifc4x3Add2.IfcPolygonalBoundedHalfSpace)item);
                case Ifc4x3Add2.IfcClassId.IfcPolygonalFaceSet: return new PolygonalFaceSet((Ifc4x3Add2.IfcPolygonalFaceSet)item);
                case Ifc4x3Add2.IfcClassId.IfcPolyline: return new Polyline((Ifc4x3Add2.IfcPolyline)item);
                case Ifc4x3Add2.IfcClassId.IfcPolyLoop: return new PolyLoop((Ifc4x3Add2.IfcPolyLoop)item);
                case Ifc4x3Add2.IfcClassId.IfcPolynomialCurve: return new PolynomialCurve((Ifc4x3Add2.IfcPolynomialCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcRationalBSplineCurveWithKnots: return new RationalBSplineCurveWithKnots((Ifc4x3Add2.IfcRationalBSplineCurveWithKnots)item);
                case Ifc4x3Add2.IfcClassId.IfcRationalBSplineSurfaceWithKnots: return new RationalBSplineSurfaceWithKnots((Ifc4x3Add2.IfcRationalBSplineSurfaceWithKnots)item);
                case Ifc4x3Add2.IfcClassId.IfcRectangularPyramid: return new RectangularPyramid((Ifc4x3Add2.IfcRectangularPyramid)item);
                case Ifc4x3Add2.IfcClassId.IfcRectangularTrimmedSurface: return new RectangularTrimmedSurface((Ifc4x3Add2.IfcRectangularTrimmedSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcReparametrisedCompositeCurveSegment: return new ReparametrisedCompositeCurveSegment((Ifc4x3Add2.IfcReparametrisedCompositeCurveSegment)item);
                case Ifc4x3Add2.IfcClassId.IfcRevolvedAreaSolid: return new RevolvedAreaSolid((Ifc4x3Add2.IfcRevolvedAreaSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcRevolvedAreaSolidTapered: return new RevolvedAreaSolidTapered((Ifc4x3Add2.IfcRevolvedAreaSolidTapered)item);
                case Ifc4x3Add2.IfcClassId.IfcRightCircularCone: return new RightCircularCone((Ifc4x3Add2.IfcRightCircularCone)item);
                case Ifc4x3Add2.IfcClassId.IfcRightCircularCylinder: return new RightCircularCylinder((Ifc4x3Add2.IfcRightCircularCylinder)item);
                case Ifc4x3Add2.IfcClassId.IfcSeamCurve: return new SeamCurve((Ifc4x3Add2.IfcSeamCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcSecondOrderPolynomialSpiral: return new SecondOrderPolynomialSpiral((Ifc4x3Add2.IfcSecondOrderPolynomialSpiral)item);
                // SectionedSolidHorizontal, SectionedSpine and SectionedSurface are three separate
                // results, each with its own constructor for the Ifc4x3Add2 type.
                case Ifc4x3Add2.IfcClassId.IfcSectionedSolidHorizontal: return new SectionedSolidHorizontal((Ifc4x3Add2.IfcSectionedSolidHorizontal)item);
                case Ifc4x3Add2.IfcClassId.IfcSectionedSpine: return new SectionedSpine((Ifc4x3Add2.IfcSectionedSpine)item);
                case Ifc4x3Add2.IfcClassId.IfcSectionedSurface: return new SectionedSurface((Ifc4x3Add2.IfcSectionedSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcSegmentedReferenceCurve: return new SegmentedReferenceCurve((Ifc4x3Add2.IfcSegmentedReferenceCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcSeventhOrderPolynomialSpiral: return new SeventhOrderPolynomialSpiral((Ifc4x3Add2.IfcSeventhOrderPolynomialSpiral)item);
                case Ifc4x3Add2.IfcClassId.IfcShellBasedSurfaceModel: return new ShellBasedSurfaceModel((Ifc4x3Add2.IfcShellBasedSurfaceModel)item);
                case Ifc4x3Add2.IfcClassId.IfcSineSpiral: return new SineSpiral((Ifc4x3Add2.IfcSineSpiral)item);
                case Ifc4x3Add2.IfcClassId.IfcSphere: return new Sphere((Ifc4x3Add2.IfcSphere)item);
                case Ifc4x3Add2.IfcClassId.IfcSphericalSurface: return new SphericalSurface((Ifc4x3Add2.IfcSphericalSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcStyledItem: return new StyledItem((Ifc4x3Add2.IfcStyledItem)item);
                case Ifc4x3Add2.IfcClassId.IfcSubedge: return new Subedge((Ifc4x3Add2.IfcSubedge)item);
                case Ifc4x3Add2.IfcClassId.IfcSurfaceCurve: return new SurfaceCurve((Ifc4x3Add2.IfcSurfaceCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcSurfaceCurveSweptAreaSolid: return new SurfaceCurveSweptAreaSolid((Ifc4x3Add2.IfcSurfaceCurveSweptAreaSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcSurfaceOfLinearExtrusion: return new SurfaceOfLinearExtrusion((Ifc4x3Add2.IfcSurfaceOfLinearExtrusion)item);
                case Ifc4x3Add2.IfcClassId.IfcSurfaceOfRevolution: return new SurfaceOfRevolution((Ifc4x3Add2.IfcSurfaceOfRevolution)item);
                case Ifc4x3Add2.IfcClassId.IfcSweptDiskSolid: return new SweptDiskSolid((Ifc4x3Add2.IfcSweptDiskSolid)item);
                case Ifc4x3Add2.IfcClassId.IfcSweptDiskSolidPolygonal: return new SweptDiskSolidPolygonal((Ifc4x3Add2.IfcSweptDiskSolidPolygonal)item);
                case Ifc4x3Add2.IfcClassId.IfcTextLiteral: return new TextLiteral((Ifc4x3Add2.IfcTextLiteral)item);
                case Ifc4x3Add2.IfcClassId.IfcTextLiteralWithExtent: return new TextLiteralWithExtent((Ifc4x3Add2.IfcTextLiteralWithExtent)item);
                case Ifc4x3Add2.IfcClassId.IfcThirdOrderPolynomialSpiral: return new ThirdOrderPolynomialSpiral((Ifc4x3Add2.IfcThirdOrderPolynomialSpiral)item);
                case Ifc4x3Add2.IfcClassId.IfcToroidalSurface: return new ToroidalSurface((Ifc4x3Add2.IfcToroidalSurface)item);
                case Ifc4x3Add2.IfcClassId.IfcTriangulatedFaceSet: return new TriangulatedFaceSet((Ifc4x3Add2.IfcTriangulatedFaceSet)item);
                // TriangulatedIrregularNetwork has its own label. Matching is exact, so it is not
                // caught by the TriangulatedFaceSet case and comes back as its own wrapper.
                case Ifc4x3Add2.IfcClassId.IfcTriangulatedIrregularNetwork: return new TriangulatedIrregularNetwork((Ifc4x3Add2.IfcTriangulatedIrregularNetwork)item);
                case Ifc4x3Add2.IfcClassId.IfcTrimmedCurve: return new TrimmedCurve((Ifc4x3Add2.IfcTrimmedCurve)item);
                case Ifc4x3Add2.IfcClassId.IfcVector: return new Vector((Ifc4x3Add2.IfcVector)item);
                case Ifc4x3Add2.IfcClassId.IfcVertex: return new Vertex((Ifc4x3Add2.IfcVertex)item);
                case Ifc4x3Add2.IfcClassId.IfcVertexLoop: return new VertexLoop((Ifc4x3Add2.IfcVertexLoop)item);
                case Ifc4x3Add2.IfcClassId.IfcVertexPoint: return new VertexPoint((Ifc4x3Add2.IfcVertexPoint)item);
                // As in the other two tables, an id with no label throws NotImplementedException
                // named by the id's string form. Supporting a new entity means adding a label here
                // and a wrapper constructor that takes the Ifc4x3Add2 class.
                default: throw new NotImplementedException(item.ClassId().ToString());
            }
        }
    }
}
