/*
 * Declares only enums: status and error codes, the kinds of solver operations and requested
 * solutions, fillet classifications and stages, continuity levels, and assorted switches for
 * curves, surfaces and references. Members without an explicit value are numbered from 0 in
 * declared order, so inserting or reordering a member changes the number of every member after it.
 * The default of each enum is the member numbered 0. InfoFlags and IwCurveConstraintType are bit
 * flags. Several others fix their numbers to a dimension count.
 */
using System;
namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Success is 0, so a field or local of this type that is never assigned reads as Success, not
    /// Error.
    /// </summary>
    public enum IwStatus
    {
        Success,
        Error
    }

    public enum IwSolidsSharpError
    {
        IwSolidsSharpOK
    }

    public enum IwAlgorithmMsgs
    {
        Success_Msg
    }

    /// <summary>
    /// Which optional fields of a Radiance RGBE (HDR) header were read: the program type, the
    /// gamma and the exposure.
    /// </summary>
    [Flags]
    public enum InfoFlags
    {
        /// <summary>
        /// Each member is a separate bit, so they combine with OR; a header with gamma and exposure
        /// but no program type reads as 0x06. No member is 0, so "nothing read" is the unnamed
        /// value 0.
        /// </summary>
        RGBE_VALID_PROGRAMTYPE = 0x01,
        RGBE_VALID_GAMMA = 0x02,
        RGBE_VALID_EXPOSURE = 0x04
    }

    /// <summary>
    /// The order here is the reverse of IwStatus: Failure is 0 and is the default. Converting
    /// between the two enums by number would swap their meaning, so convert by name.
    /// </summary>
    public enum ReturnStatus
    {
        Failure,
        Success
    }

    /// <summary>
    /// Unprocessed is 0, so a newly defaulted status starts as Unprocessed. The four statuses after
    /// Processed are separate outcomes, not stages in a sequence.
    /// </summary>
    public enum IwFilStatus
    {
        Unprocessed,
        Processed,
        SolverNotConverge,
        SurfaceIntersectionFailure,
        EndPointDropFailure,
        ToBeDeleted
    }

    public enum IwThrowExceptions
    {
        ComputationError,
        InvalidData,
        InvalidNullObject,
        UnhandledCase
    }

    public enum IwOrientationType
    {
        SameOrientation,
        OppositeOrientation,
        UnknownOrientation,
        NonGeometric
    }

    /// <summary>
    /// Failed is pinned at -1 and Discontinuous at 0. The remaining members count up from 1 to 11
    /// in declared order, up to MathContinuityInfinity at 11. Any comparison by value therefore
    /// follows this order, and a member inserted in the middle shifts every later number by one.
    /// </summary>
    public enum IwContinuityType
    {
        Failed = -1,
        Discontinuous = 0,
        MathContinuity0,
        NormalVectorContinuity,
        GeometricContinuity1,
        GeometricContinuity1Ruled,
        MathContinuity1,
        GeometricContinuity1And2,
        PositionTangentCurvature,
        MathContinuity1AndGeometricContinuity2,
        MathContinuity1And2,
        MathContinuity3,
        MathContinuityInfinity
    }

    /// <summary>
    /// None is 0, so a defaulted operation type means no operation. The directed, signed and
    /// projected variants are separate members and are not combinable flags.
    /// </summary>
    public enum IwSolverOperationType
    {
        None,
        Minimize,
        Maximize,
        Intersect,
        Normalize,
        DirectedMinimize,
        DirectedMaximize,
        SignedDirectedMinimize,
        SignedDirectedMinimize3D,
        ProjectedMinimize,
        ProjectedMaximize,
        ProjectedIntersect,
        ProjectedTangency,
        RayFire,
        AtGivenDistance,
        DirectedAtGivenDistance,
        AngleMinimize,
        SignedAngleMinimize,
        SignedPivotMinimize,
        IntersectWireframe,
        IntersectCurveSurface3D,
        IntersectionTest,
        FindSomething,
        FilletSolve,
        DropPoint
    }

    /// <summary>
    /// Single is 0 and is the default request.
    /// </summary>
    public enum IwSolutionRequestedType
    {
        Single,
        All,
        Nodes,
        LowestDimension,
        SingleAnswerClosest
    }

    public enum IwSolutionType
    {
        SingleValue,
        RangeOfValues,
        NodesOnly
    }

    /// <summary>
    /// Unknown is 0, so a point that has not been classified defaults to Unknown, not to Inside or
    /// Outside.
    /// </summary>
    public enum IwPointClassType
    {
        Unknown,
        Inside,
        Outside,
        Vertex,
        Edge,
        Face,
        Region,
        Vertexuse,
        Edgeuse,
        Curve
    }

    public enum IwTopologyType
    {
        IwShell,
        IwFaceuse,
        IwLoopuse,
        IwEdgeuse,
        IwVertexuse
    }

    public enum TsectIntersectionType
    {
        VERTEX
    }

    public enum IwFilletCornerType
    {
        IW_FCR_OPEN,
        IW_FCR_DEGENERATE,
        IW_FCR_1_x_1,
        IW_FCR_2_x_2,
        IW_FCR_3_x_2,
        IW_FCR_3_x_2_MIXED,
        IW_FCR_4_x_2,
        IW_FCR_4_x_3,
        IW_FCR_N_x_1,
        IW_FCR_N_x_1_CLOSED,
        IW_FCR_N_x_N_CONVEX,
        IW_FCR_N_x_N_CONCAVE
    }

    /// <summary>
    /// IW_FE_UNDEFINED (0) and IW_FE_UNKNOWN (1) are distinct values. A defaulted edge type is
    /// UNDEFINED, and code that tests for UNKNOWN will not match it.
    /// </summary>
    public enum IwFilletEdgeType
    {
        IW_FE_UNDEFINED,
        IW_FE_UNKNOWN,
        IW_FE_CROSS_SECTION,
        IW_FE_RAIL,
        IW_FE_RAIL_RAIL_INTERPOLATION,
        IW_FE_FILLET_X_SIDE_FACE,
        IW_FE_ON_EDGE,
        IW_FE_ON_EXTEND_EDGE,
        IW_FE_FILLET_X_FILLET,
        IW_FE_CLIFF_RAIL,
        IW_FE_TOPO_EDGE_ON_SIDE_FACE,
        IW_FE_RAIL_EXTENSION,
        IW_FE_PRECOMPUTED,
        IW_FE_FILLET_END,
        IW_FE_BLENDING_RAIL,
        IW_FE_SIDE_FACE,
        IW_FE_SPLIT_FACE,
        IW_FE_SETBACK_RAIL
    }

    /// <summary>
    /// Unlike the edge types, this enum has no UNDEFINED member. The default is IW_FV_UNKNOWN at 0.
    /// </summary>
    public enum IwFilletVertexType
    {
        IW_FV_UNKNOWN,
        IW_FV_RAIL_X_EDGEUSE,
        IW_FV_MATE,
        IW_FV_RAIL_X_RAIL,
        IW_FV_ON_VERTEX,
        IW_FV_RAIL_X_EXTENDED_EDGEUSE,
        IW_FV_SETBACK,
        IW_FV_FILLET_X_FILLET,
        IW_FV_RAIL_END,
        IW_FV_CLIFF_RAIL_X_EDGE,
        IW_FV_ON_CROSS_SECTION,
        IW_FV_RAIL_X_VERTEX,
        IW_FV_FILLET_X2_FILLETS
    }

    public enum IwFilletVertexStatus
    {
        IW_FVS_UNSET
    }

    public enum IwFilletGeomType
    {
        IW_FG_DEFAULT,
        IW_FG_BLENDS,
        IW_FG_CLIFF_ROLLOVER,
        IW_FG_TANGENT_ROLLOVER,
        IW_FG_CLIFF_SIDE_PATCH,
        IW_FG_CORNER_FILLET
    }

    /// <summary>
    /// Each member names the step of fillet building that failed. Corner failures come first, then
    /// edge failures, then the Exec failures of the final assembly.
    /// </summary>
    public enum IwFilletErrorType
    {
        CornerGeometryComputationFailure,
        CornerEdgeComputationFailure,
        CornerVertexComputationFailure,
        CornerTopologyAdjustmentFailure,
        CornerUnableToMakeTopology,
        EdgeSurfaceComputationFailure,
        EdgeUnableToTrimRailCurve,
        EdgeFilletFaceCreation,
        UnableToProcessRollover,
        ExecEdgesWithMoreThanTwoFaces,
        ExecErrorCreatingFilletBrep,
        ExecErrorSewingFillets,
        ExecErrorSewingToOriginalBrep
    }

    public enum IwFilletSolverType
    {
        ConstantRadius,
        ConstRadiusAssisted,
        VariableRadius,
        VariableRadiusSurfaceSurface,
        ConstantDistance,
        CurveBased
    }

    public enum IwFilletStageType
    {
        None,
        CheckSelection,
        LocalSewAndClean,
        LocalMerge,
        GlobalMerge,
        TopologyInsertion,
        CreatedFilletBrep
    }

    public enum IwFilletSurfaceGenType
    {
        IW_FSG_LINEAR,
        IW_FSG_CIRCULAR,
        IW_FSG_CIRCULAR_FORCE_G2,
        IW_FSG_BLEND_CURVE_HERMITE_CUBIC,
        IW_FSG_BLEND_CURVE_PERPENDICULAR,
        IW_FSG_BLEND_CURVE_COMPROMISE
    }

    public enum FilletCrossSectionType
    {
        Circular,
        CircularArc,
        ApproxArc,
        Chamfer,
        G1Continuity,
        G2Continuity,
        G3Continuity
    }

    public enum FilletShapeType
    {
        ConstantRadius,
        VariableRadius,
        ConstantDistance
    }

    public enum FilletObjectType
    {
        NONE,
        Edge,
        Vertex
    }

    public enum FilletLawBlending
    {
        Linear,
        LinearBlendRadii,
        CubicBlendRadii,
        InterpolateRadii
    }

    public enum IwValidityCheckType
    {
        /// <summary>
        /// CheckNone is 0, so a defaulted setting runs no validity check.
        /// </summary>
        CheckNone,
        CheckDefinition,
        CheckAll
    }

    public enum IwKnotType
    {
        UnspecifiedKnots,
        NurbsKnots,
        PiecewiseBezierKnots
    }

    public enum IwControlPointFormType
    {
        NonRational,
        EuclidianNonRational,
        EuclidianRational,
        HomogeneousRational
    }

    public enum IwCurveParameterizationType
    {
        Uniform,
        ChordLength,
        Centripetal
    }

    public enum IwCrossBoundaryType
    {
        GeometricContinuity0,
        GeometricContinuity1,
        GeometricContinuity2,
        GeometricContinuity3,
        Line,
        Circle
    }

    public enum IwProjectionType
    {
        Parallel,
        Perspective
    }

    public enum IwNurbCircleParam
    {
        Quadric,
        IW_NC_ARC_IS_REQUIRED
    }

    public enum IwLocationType
    {
        Interior,
        Pole,
        USeam,
        VSeam,
        UVSeam
    }

    public enum IwBoundaryTrimmingType
    {
        IW_BT_NONE,
        IW_BT_MINIMAL,
        IW_BT_MAXIMAL,
        IW_BT_INT_SIDEFACE,
        IW_BT_BACK_NATURAL,
        IW_BT_BLEND
    }

    public enum IwBSplineCurveForm
    {
        Unspecified,
        PolylineForm,
        CircularArc,
        EllipticArc
    }

    public enum IwOperationCategory
    {
        OperationOther,
        OperationMinimize,
        OperationMaximize,
        OperationSigned,
        FilletIntersection
    }

    public enum IwBlendCurveType
    {
        LineSegmentBlend,
        ConicBlend,
        InterpolatingBlend
    }

    public enum IwAuxDataType
    {
        None,
        AuxData,
        ObjectList,
        AnalyticCurve,
        AnalyticSurface,
        BezierCurve,
        BezierSurface,
        BezierSurfaceHead
    }

    public enum IwTerminationReasonType
    {
        FoundAnswerConverged,
        FoundAnswerClose,
        /// <summary>
        /// FoundAnswerConverged is 0, so a defaulted reason claims convergence. A result must set
        /// this field explicitly to report UnableToConverge, OutOfBounds or BadJacobian.
        /// </summary>
        UnableToConverge,
        OutOfBounds,
        BadJacobian
    }

    public enum IwSortKeyType
    {
        BySolutionValue,
        ByFirstParameter,
        ByFirstTwoParameters,
        ByAllParameters,
        ByValueWithParameter
    }

    public enum IwCurvePropertyType
    {
        PlaneIntersection,
        PlaneClassify,
        IwCurveLinearity,
        SilhouettePoint,
        SilhouetteVector,
        ParallelToVector,
        PerpendicularToVector,
        ProjectedPointMinimize,
        ProjectedPointMaximize,
        MinimizeRadiusOfCurvature,
        MaximizeRadiusOfCurvature,
        MinimizeFirstDerivative,
        MaximizeFirstDerivative,
        MinimizeDirectedAngle,
        MinimizeAngleToPlane,
        MinimizeCcwAngle
    }

    public enum IwSelectGridSideType
    {
        BottomSide,
        RightSide,
        TopSide,
        LeftSide
    }

    public enum IwPolyBooleanOperationType
    {
        Union,
        Intersection,
        Difference,
        Merge,
        PartialMerge
    }

    public enum Iw2DBooleanOperationType
    {
        Union2D,
        Intersection2D,
        Difference2D,
        Merge2D
    }

    public enum IwPolarBoxState
    {
        Unbounded,
        Point,
        CircularArc,
        Angular
    }

    public enum IwNodeGeometryType
    {
        Unknown,
        Mixed,
        Polygon
    }

    public enum IwNodeClassType
    {
        Unknown,
        Inside,
        Outside,
        OnBoundary
    }

    public enum IwConicType
    {
        Line,
        Ellipse,
        Parabola,
        Hyperbola
    }

    public enum IwAltSrfCacheType
    {
        SilhouetteCache
    }

    public enum IwTaperCurveType
    {
        SCurve
    }

    public enum IwTaperAxisToggle
    {
        XAxisYTaper,
        XAxisZTaper,
        XAxisYZTaper,
        YAxisXTaper,
        YAxisZTaper,
        YAxisXZTaper,
        ZAxisXTaper,
        ZAxisYTaper,
        ZAxisXYTaper
    }

    /// <summary>
    /// This enum has no named members. Its only values are integers cast to it, and its default 0
    /// has no name.
    /// </summary>
    public enum IwTangentDirType
    {

    }

    public enum IwSurfaceSideType
    {
        BelowSurfaceSide,
        OnSurfaceSide,
        AboveSurfaceSide
    }

    public enum IwSurfaceInterpolationType
    {
        Knots,
        NumberCurves,
        Addaptive,
        KnotsAddaptive,
        UniformAddaptive
    }

    public enum IwParameterSide
    {
        MinimumSide,
        MaximumSide,
        BothSides
    }

    public enum IwLocalSolverAlgorithmType
    {
        Newton,
        Bisection,
        BrentMinimize,
        BrentMaximize
    }

    public enum IwEndKnotFormType
    {
        UnClamppedKnots
    }

    public enum IwBoundaryHandlerType
    {
        CountBoundaryHits,
        TotalBoundaryHits,
        HitsAllBoundaries
    }

    public enum IwOffsetCornerType
    {
        LinearExtension,
        FilletCorner
    }

    public enum IwOffsetDirectionType
    {
        LeftHandSide,
        RightHandSide
    }

    public enum IwTrimType
    {
        Trim,
        Split,
        DeletePoint
    }

    public enum IwTracePointType
    {
        IW_TP_NORMAL,
        IW_TP_SINGULARITY,
        IW_TP_TANGENT_POINT
    }

    public enum IwTopoTrimError
    {
        NoTrimError
    }

    public enum IwTextureUse
    {
        Standard
    }

    public enum IwTextureMapType
    {
        None
    }

    public enum IwTextureAlphaSource
    {
        None
    }

    public enum IwTerminalPointType
    {
        IW_TP_INTERIOR_POINT,
        IW_TP_G1_POINT,
        IW_TP_SURFACE_BOUNDAY_POINT
    }

    public enum IwTangencyType
    {
        EdgeSurface1
    }

    public enum IwSurfaceTangencyType
    {
        AlongSurfaceIso,
        UseTargetCurve
    }

    /// <summary>
    /// Unlike IwContinuityType, there is no failure value. Discontinuous is 0 and C0 through C3 are
    /// 1 through 4, so each Cn is n + 1, with CInfinity at 5.
    /// </summary>
    public enum IwSrfContinuityType
    {
        Discontinuous,
        C0,
        C1,
        C2,
        C3,
        CInfinity
    }

    public enum IwGeomContinuityType
    {
        GeomContG0,
        GeomContG1
    }

    public enum IwLocalSurfaceType
    {
        Planar,
        Elliptical,
        Hyperbolic,
        Cylindrical
    }

    public enum IwIntegratorAlgorithmType
    {
        RombergIntegration
    }

    public enum IwFindDoubleArrayType
    {
        GetMax,
        GetAverage
    }

    public enum IwFindStatusType
    {
        Found
    }

    public enum IwCurvatureType
    {
        NoCurvature,
        G2FromSurface,
        G3FromSurface
    }

    public enum IwApproxAlgorithmType
    {
        Hermite
    }

    /// <summary>
    /// AcceptStep is 0 and is therefore the default test result.
    /// </summary>
    public enum IwTessStepTestResultType
    {
        AcceptStep,
        CutStep,
        IncreaseStep
    }

    /// <summary>
    /// The numbers equal the dimension itself, so casting to int gives 2 or 3 directly. These are
    /// the same numbers as IwConstants.IwCurveDimension, IW_SP_2D and IW_SP_3D.
    /// </summary>
    public enum IwGeometricDimensionType
    {
        _2d = 2,
        _3d = 3
    }

    /// <summary>
    /// The conditions a curve constraint of a variational surface imposes; they combine as flags.
    /// </summary>
    [System.Flags]
    public enum IwCurveConstraintType
    {
        /// <summary>
        /// The members are powers of two and combine with OR; position plus normal is 3, and all
        /// four together are 15. No member is 0, so a defaulted constraint imposes nothing and has
        /// no name.
        /// </summary>
        CurvePosition = 1,
        SurfaceNormal = 2,
        SurfaceTangencyField = 4,
        SurfaceTangencyAndCurvatureField = 8
    }

    /// <summary>
    /// Unlike the curve constraints, these are plain values numbered from 0 and are not flags, so
    /// one member names one condition.
    /// </summary>
    public enum IwPointConstraintType
    {
        SurfaceNormal,
        UPartial,
        VPartial,
        UUPartial,
        VVPartial
    }

    /// <summary>
    /// Unknown is 0. The four side members that follow are 1 to 4.
    /// </summary>
    public enum IwSideType
    {
        Unknown,
        UMinSide,
        UMaxSide,
        VMinSide,
        VMaxSide
    }

    public enum IwRelationCardinalityType
    {
        ManyToMany
    }

    public enum IwCurveReconstructionType
    {
        ApproximatePoints
    }

    public enum IwSynchKnotType
    {
        SW_SYNCH_As_Is
    }

    public enum IwSweepProfileMorphType
    {
        SW_PROFILE_MORPH_NONE
    }

    public enum IwCurveTypeTolerance
    {
        StrictSame
    }

    public enum IwDimensionality
    {
        /// <summary>
        /// Pinned to 2 and 3, like IwGeometricDimensionType. A value of this enum and one of that
        /// enum with the same meaning have the same integer.
        /// </summary>
        TwoSpace = 2,
        ThreeSpace = 3
    }

    public enum IwBoundaryPlaneTestResult
    {
        Unknown,
        Intersecting
    }

    public enum CurveClosedType
    {
        Open
    }

    public enum CurveUsedType
    {
        Part
    }

    /// <summary>
    /// How the parameter lengths of joined pieces are chosen: one each (Uniform), each piece's
    /// chord (ChordLength), or each piece's length over the pieces' average
    /// (RelativeChordLengthAverage).
    /// </summary>
    public enum IwKnotVectorGenerationType
    {
        /// <summary>
        /// Worked example for two pieces of length 2 and 6: Uniform gives 1 and 1, ChordLength
        /// gives 2 and 6, and RelativeChordLengthAverage divides each by the average 4, giving 0.5
        /// and 1.5.
        /// </summary>
        Uniform,
        ChordLength,
        RelativeChordLengthAverage
    }

    public enum Outcome
    {
        Okay
    }

    public enum IwSparseSolverType
    {
        SparseSolver
    }

    /// <summary>
    /// eOwner is 0 and is therefore the default reference kind.
    /// </summary>
    public enum ERefType
    {
        eOwner,
        eSoft,
        eHard,
        TypedRef,
        DeletionRef
    }

    /// <summary>
    /// The members are numbered 0, 1 and 2 in declared order, with eByte as the default.
    /// </summary>
    public enum EReferenceType
    {
        eByte,
        eUShort,
        eInt
    }

}
