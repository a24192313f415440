using System.Collections.Generic;
using OblaVio.SurfaceExtensions;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Tells the construction of difference parts which faces a local operation adjusts and how
    /// the faces around them are extended, vented and typed.
    /// </summary>
    public interface IDiffPartBuilder
    {
        bool AllowOpenEdges();

        bool AllowVents();

        List<IwFace> GetAdjustedFaces();

        List<int> GetCausingIds(IwFace adjustedFace);

        double GetEdgeMoveDistanceForVent(IwEdge edge, IwFace face1, IwFace face2);

        (FaceType Type, MoveType MoveType) GetFaceTypeInfo(IwFace face);

        bool AddHelperExtensionFor(IwFace face);

        List<ExtensionsWithFaces> GlobalAdjustExtensions(List<ExtensionsWithFaces> extensions);

        bool IncludeAdjustedInDiff();

        int NumberOfSamplesFor(IwCurve curve, int defaultValue, IwFace adjustedFace);

        PointExtension? GetPointExtensionAlongCurve(IwEdge edge, IwVertex vertex, IwFace adjustedFace);

        /// <summary>
        /// Extension of the faces around the adjusted face at a point, in the given direction. By
        /// default the point extends along the direction itself.
        /// </summary>
        PointExtension? GetExtensionAlongDir(IwVector3d point, IwVector3d direction, IwFace adjustedFace) =>
            new PointExtension(point, direction);

        bool AreAllTargetsPlanar();
    }
}
