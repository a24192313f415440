/*
 * Two option sets with no explicit values: the kinds of curve display and the two merge operation
 * types.
 */
namespace Teltazo.SolidsSharp.Brep {
    public enum CurveDisplayType {
    
        None,
        EdgesOnly,
        SurfaceKnots,
        SurfaceCrossHatch,
        SurfaceDistanceHatch,
        NormalsAtSurfaceKnots,
        InformationDisplay,
        ParameterSpaceCurves,
        EdgeUseDisplay,
        GapDisplay,
        SurfaceNormalsAlongEdges,
        CurveCurvature,
        ControlPolygon,
    
    }

    public enum IwMergeOperationType {
    
        CombineOnly,
        IntersectOnly,
    
    }
}
