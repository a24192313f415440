/*
 * Computes 2D boolean results (union, intersection, subtraction) of one blank brep and one or more
 * tool breps through an intersection graph. IGBooleanBase fixes the order of steps.
 * CreateIntermediateBrep validates the input, tags every input face with a FaceAttribute holding a
 * running id and a blank/tool type, and builds the graph from all bodies. It then constructs an
 * intermediate brep and strips the tags from the inputs again. PerformBoolean picks faces of that
 * shared intermediate brep by the tags they carry, assembles them into a new brep and simplifies
 * it. It keeps only the most recent result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using IGBrep = OblaVio.Booleans.IntersectionGraph.IntersectionGraph;
using OblaVio.BrepSimplification;
using OblaVio.Creation;
using OblaVio.BrepAnalysis;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;

namespace OblaVio.Booleans.IntersectionGraph
{
    public class IGBoolean2D : IGBooleanBase
    {
        #region Nested

        /// <summary>
        /// Tags a face with a unique id and the kind of input body it came from. CloneImpl builds a
        /// new attribute with the same id and type, so a cloned face keeps its tag.
        /// </summary>
        public class FaceAttribute : IwAttribute
        {
            public FaceAttribute(int id, BodyType bodyType)
            {
                Id = id;
                BodyType = bodyType;
            }

            public int Id { get; private set; }

            public BodyType BodyType { get; private set; }

            protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
            {
                return new FaceAttribute(Id, BodyType);
            }
        }

        private class RegionsFixup : IRegionsFixup
        {
            /// <summary>
            /// Leaves the brep with only its infinite region by moving every other region's shells
            /// into it, and then marks that region as void.
            /// </summary>
            public void DoRegionsFixup(IwBrep brep)
            {
                var infiniteRegion = brep.InfiniteRegion;
                // ToList takes a snapshot, so removing regions inside the loop does not change the
                // sequence being iterated.
                foreach (var region in brep.EnumerateRegions().Where(r => r != infiniteRegion).ToList())
                {
                    region.ShellList.MoveNodes(infiniteRegion.ShellList);
                    brep.RegionList.Remove(region);
                }
                infiniteRegion.IsVoidRegion = true;
            }
        }

        #endregion

        private readonly IntersectionGraphCreator _igCreator = new IntersectionGraphCreator();
        private Dictionary<int, IwFace> _idToOriginalFace;
        /// <summary>
        /// The counter is never reset and is incremented before use, so ids start at 1 and stay
        /// unique across the blank and all tools.
        /// </summary>
        private int _currentFaceAttrId;

        public IGBoolean2D(IwBrep blank, IList<IwBrep> tools, double? tolerance, double? angleTolRadians = null) :
            base(blank, tools, tolerance, angleTolRadians)
        {
        }

        public IGBoolean2D(IwBrep blank, IwBrep tool, double? tolerance, double? angleTolRadians = null) :
            base(blank, tool, tolerance, angleTolRadians)
        {
        }

        protected override void ValidateInput()
        {
            // Runs first inside CreateIntermediateBrep, so a failure here still reaches the
            // attribute cleanup in its finally block.
            if (Blank == null)
                throw new ArgumentNullException("Blank body is null");
            if (Tools == null || Tools.Count == 0)
                throw new ArgumentNullException("Boolean operation cannot be performed without tool bodies");
            if (Tools.Any(t => t == null))
                throw new ArgumentNullException("Tool body is null");
        }

        protected override void CreateAttributes(IwBrep body, BodyType bodyType)
        {
            if (_idToOriginalFace == null)
            {
                _idToOriginalFace = new Dictionary<int, IwFace>();
            }
            foreach (var face in body.EnumerateFaces())
            {
                // Example: a blank with 3 faces gets ids 1 to 3, and the first tool face then gets
                // id 4.
                var attr = new FaceAttribute(++_currentFaceAttrId, bodyType);
                face.AddAttribute(attr);
                _idToOriginalFace.Add(attr.Id, face);
            }
        }

        protected override void RemoveAttributes(IwBrep body)
        {
            foreach (var face in body.EnumerateFaces())
            {
                face.RemoveAttributes<FaceAttribute>();
            }
        }

        protected override void BuildIntersectionGraph()
        {
            // Coincident surfaces are not intersected, and leaf edges are kept in the intersection
            // frame.
            _igCreator.AllowCoincidentSurfacesIntersection = false;
            _igCreator.RemoveLeafEdgesFromIntersectionFrame = false;
            // The blank goes in first, followed by every tool wrapped in a Brep, so the capacity
            // is the tool count plus one.
            var bodyList = new List<Brep>(Tools.Count + 1);
            bodyList.Add(Blank);
            bodyList.AddRange(Tools.Select(b => new Brep(b)));
            IntersectionGraph = _igCreator.CreateIntersectionGraph(bodyList, true, Tolerance, AngleTolRadians);
        }

        protected override void ConstructIntermediateBrep()
        {
            IFaceFilter faceFilter = new IGBoolean.FaceFilter();
            IRegionsFixup regionsFixup = new RegionsFixup();
            // Combines IGBoolean's face filter with RegionsFixup, so the intermediate brep has a
            // single void region.
            IntermediateResult = IGDirectBrepConstruction.CreateBrep(IntersectionGraph, faceFilter, regionsFixup, null);
        }

        protected override IwBrep MakeResult(IGBooleanType operationType)
        {
            List<IwFace> resFaces = GetBooleanResultFaces(operationType);
            // A null result means no face qualified, and PerformBoolean then skips simplification.
            if (resFaces == null || resFaces.Count == 0)
                return null;

            var bcr = new BrepConstructor();
            // The result brep takes the intermediate brep's tolerance.
            IwBrep resBrep = bcr.CreateBrep(IntermediateBrep.Tolerance);
            BrepTopologyAnalysis.ConstructorInfo ctorInfo = BrepTopologyAnalysis.ConstructorInfo.Create();
            IwRegion vreg = bcr.CreateRegion(true, true);
            IwShell vshe = bcr.CreateShell(vreg);
            // Every faceuse of the chosen faces goes into one shell, and ctorInfo records the
            // copy-to-original edge and edge-use maps that FinalizeBrep uses to copy edge-use
            // order.
            BrepTopologyAnalysis.PopulateShell(vshe, resFaces.SelectMany(f => f.EnumerateFaceuses()), bcr, ref ctorInfo);
            bcr.FinalizeBrep(new EdgeUseOrderCopier(ctorInfo.EdgesCopyToOriginal, ctorInfo.EdgeUsesCopyToOriginal));
            // The single shell is split into separate shells, and then shells of the infinite
            // region that share a vertex are combined.
            BrepRepairer.SplitShell(vshe);
            IGRegionUtils.CombineShellsWithCommonVertex(resBrep.InfiniteRegion);
            return resBrep;
        }

        private List<IwFace> GetBooleanResultFaces(IGBooleanType operationType)
        {
            var allFaces = new List<IwFace>(IntermediateBrep.FacesCount());
            foreach (var face in IntermediateBrep.EnumerateFaces())
            {
                bool isFromBlank = false;
                bool isFromTool = false;
                // A face may carry several tags, and it counts as coming from the blank or a tool
                // if any tag says so.
                foreach (FaceAttribute attr in face.EnumerateAttributes<FaceAttribute>())
                {
                    isFromBlank |= attr.BodyType == BodyType.Blank;
                    isFromTool |= attr.BodyType == BodyType.Tool;
                }
                // && binds tighter than ||, so each operation has its own test. For example, a
                // face tagged by both blank and tool is kept for union and intersection but not
                // subtraction. A blank-only face is kept for union and subtraction, a tool-only
                // face only for union, and an untagged face for none.
                if (operationType == IGBooleanType.Union && (isFromBlank || isFromTool) ||
                    operationType == IGBooleanType.Intersection && (isFromBlank && isFromTool) ||
                    operationType == IGBooleanType.Subtraction && (isFromBlank && !isFromTool))
                {
                    allFaces.Add(face);
                }
            }

            return allFaces;
        }

        protected override IwBrep SimplifyTopology(IwBrep body)
        {
            // Only topological edges and vertices are merged, and only across curves of the same
            // type. Geometry and tolerances are left unchanged.
            var opts = new Simplificator.SimplificationOptions(
                surfaceToCanonicalForm: false,
                curvesToAnalytics: false,
                surfacesToAnalytics: false,
                topologicalEdgesAndVertices: true,
                mergeOnlySameCurveTypes: true,
                shrinkGeometry: false,
                updateTolerances: false);
            // Works in place, so the returned body is the same instance that was passed in.
            Simplificator.Simplify(body, opts: opts);
            return body;
        }
    }

    public abstract class IGBooleanBase
    {
        public enum BodyType
        {
            Blank, Tool
        }

        protected IwBrep Blank;
        protected List<IwBrep> Tools;
        private double? _tolerance;
        /// <summary>
        /// When no tolerance was given, the first read computes it from the bodies and stores it,
        /// so later reads reuse it.
        /// </summary>
        protected double Tolerance => _tolerance ?? ExtractToleranceFromBodies();
        private double? _angleTolRadians;
        /// <summary>
        /// Defaults to 1 degree, about 0.01745 radians.
        /// </summary>
        protected double AngleTolRadians => _angleTolRadians ?? IwMath.DegreesToRadians(1);
        protected IGBrep IntersectionGraph;
        protected IGDBCResult? IntermediateResult;
        /// <summary>
        /// Stays null until ConstructIntermediateBrep has run.
        /// </summary>
        public IwBrep IntermediateBrep => IntermediateResult?.Brep;
        /// <summary>
        /// Together with _lastType this forms a one-entry cache. Requesting Union, then
        /// Intersection, then Union again rebuilds the union result.
        /// </summary>
        private IwBrep _lastResult;
        private IGBooleanType _lastType;

        public IGBooleanBase(IwBrep blank, IList<IwBrep> tools, double? tolerance, double? angleTolRadians)
        {
            Blank = blank;
            // Copies the caller's list, so later changes to it do not affect the operation.
            Tools = new List<IwBrep>(tools);
            _tolerance = tolerance;
            _angleTolRadians = angleTolRadians;
        }

        public IGBooleanBase(IwBrep blank, IwBrep tool, double? tolerance, double? angleTolRadians)
        {
            Blank = blank;
            Tools = new List<IwBrep> { tool };
            _tolerance = tolerance;
            _angleTolRadians = angleTolRadians;
        }

        public void CreateIntermediateBrep()
        {
            try
            {
                ValidateInput();
                CreateAttributes(Blank, BodyType.Blank);
                Tools.ForEach(tool => CreateAttributes(tool, BodyType.Tool));
                BuildIntersectionGraph();
                ConstructIntermediateBrep();
            }
            finally
            {
                RemoveAttributes(Blank);
                Tools.ForEach(tool => RemoveAttributes(tool));
            }
        }

        public IwBrep PerformBoolean(IGBooleanType type)
        {
            if (_lastResult != null && _lastType == type)
                return _lastResult;

            // The intermediate brep is built once and shared by all operation types.
            if (IntermediateResult == null)
            {
                CreateIntermediateBrep();
            }

            // The type is recorded before MakeResult. A null result leaves _lastResult null, so
            // the same type is recomputed on the next call.
            _lastType = type;
            _lastResult = MakeResult(type);
            if (_lastResult == null)
                return null;

            _lastResult = SimplifyTopology(_lastResult);
            // Strips the tags that the result faces carried before Blank's notification is copied
            // onto the result.
            RemoveAttributes(_lastResult);
            Blank.CopyNotification(_lastResult);
            return _lastResult;
        }

        protected abstract void ValidateInput();
        protected abstract void CreateAttributes(IwBrep body, BodyType bodyType);
        protected abstract void RemoveAttributes(IwBrep body);
        protected abstract void BuildIntersectionGraph();
        protected abstract void ConstructIntermediateBrep();
        protected abstract IwBrep MakeResult(IGBooleanType operationType);
        protected abstract IwBrep SimplifyTopology(IwBrep body);

        /// <summary>
        /// Takes the larger of the blank's maximum tolerance and the highest maximum among the
        /// tools. For example, a blank at 1e-6 and tools at 1e-5 and 1e-4 give 1e-4. Max throws on
        /// an empty tool list, which ValidateInput rules out before the graph reads Tolerance.
        /// </summary>
        private double ExtractToleranceFromBodies()
        {
            var blankTol = BrepAnalysis.BrepAnalysis.GetMaxTolerance(Blank, false);
            var maxTolerance = Tools.Select(t => BrepAnalysis.BrepAnalysis.GetMaxTolerance(t, false)).Max();
            _tolerance = Math.Max(blankTol, maxTolerance);
            return _tolerance.Value;
        }
    }
}
