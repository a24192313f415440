/*
 * Holds the JSON property names that replay writers and readers share, plus two helpers that turn
 * stored brep strings back into Brep objects. A value only round-trips when writer and reader use
 * the same constant, so these strings are in effect the stored format. The reading helpers are
 * thin wrappers around BrepSerialization and add no checks of their own.
 */
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.ReadWrite;

namespace Obtevia
{
    /// <summary>
    /// The JSON keys of stored replays and the reading of the breps they hold (the string form
    /// that SolidsReplay writes with BrepSerialization.WriteToString).
    /// </summary>
    public static class ReplayUtils
    {
        /// <summary>
        /// The string values, not the field names, are what go into stored replays. Renaming a
        /// field is harmless, but changing a value means replays already stored under the old key
        /// are no longer found by that name.
        /// </summary>
        public const string ActualEdgesAttr = "ActualEdges";
        public const string AllowOpenEdgesAttr = "AllowOpenEdges";
        public const string AngularToleranceRadiansAttr = "AngularToleranceRadians";
        public const string BinaryDataFormatAttr = "BinaryDataFormat";
        public const string BlankBrepAttr = "BlankBrep";
        /// <summary>
        /// Some keys have no Attr suffix. The suffix exists only in the C# name and never appears
        /// in the stored key, which is exactly the string value.
        /// </summary>
        public const string Breps = "Breps";
        public const string CurveAttr = "Curve";
        public const string DataFormat = "DataFormat";
        public const string DirectrixAttr = "Directrix";
        public const string DistanceAttr = "Distance";
        public const string Edges = "Edges";
        public const string FaceIndexAttr = "FaceIndex";
        public const string Faces = "Faces";
        public const string IGBooleanModeAttr = "IGBooleanMode";
        public const string InputAttr = "Input";
        public const string IsIGBooleanAttr = "IsIGBoolean";
        public const string LinearMitersAttr = "LinearMiters";
        public const string LocalOpAttrsWereExternallyAttachedAttr = "LocalOpAttrsWereExternallyAttached";
        public const string MaterialIndexAttr = "MaterialIndex";
        public const string NormalsAttr = "Normals";
        public const string OperationData = "OperationData";
        public const string OperationTypeAttr = "OperationType";
        public const string PathAttr = "Path";
        public const string PointsAttr = "Points";
        public const string ProfileAttr = "Profile";
        public const string RadiusAttr = "Radius";
        public const string RefDirAttr = "RefDir";
        public const string RefDirFixedAttr = "RefDirFixed";
        public const string RefSurfaceAttr = "RefSurface";
        public const string ReferenceAttr = "Reference";
        public const string RotationAngleAttr = "RotationAngle";
        public const string RotationAxisDirAttr = "RotationAxisDir";
        public const string RotationAxisPointAttr = "RotationAxisPoint";
        public const string SplitByPlaneAttr = "SplitByPlane";
        public const string SurfacesAttr = "Surfaces";
        public const string SweepAttr = "Sweep";
        public const string SweepWithSplitAttr = "SweepWithSplit";
        public const string TessellationDataAttr = "TessellationData";
        public const string TessellationResultAttr = "TessellationResult";
        public const string ToleranceAttr = "Tolerance";
        public const string ToolBrepAttr = "ToolBrep";
        public const string TriangleMeshOutputAttr = "TriangleMeshOutput";
        public const string TwoSidedTrianglesAttr = "TwoSidedTriangles";
        public const string VertexIndicesAttr = "VertexIndices";

        /// <summary>
        /// Separates the values of a list stored in one string, such as the offset distances.
        /// </summary>
        public const char DefSeparator = ';';

        /// <summary>
        /// Parses one brep string in the form written by BrepSerialization.WriteToString; errors
        /// are whatever ReadFromString itself raises.
        /// </summary>
        public static Brep ReadBrep(string data) => BrepSerialization.ReadFromString(data);

        /// <summary>
        /// Reads the strings in input order, so element i of the result comes from string i. An
        /// empty sequence gives an empty list. ToList parses everything at once, so a bad string
        /// fails here rather than later.
        /// </summary>
        public static List<Brep> ReadBreps(IEnumerable<string> data) => data.Select(ReadBrep).ToList();
    }
}
