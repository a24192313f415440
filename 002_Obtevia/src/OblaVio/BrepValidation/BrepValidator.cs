/*
 * Runs a configurable set of checks over a boundary-representation solid and streams every defect
 * they report as one lazy sequence. The constructor reads the options once and builds three lists
 * of child validators, one each for faces, edges and the whole body. ProcessValidation then walks
 * every face through the face list, every edge through the edge list, and finally passes the whole
 * solid to the body list. Nothing runs until the caller enumerates the result.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using OblaVio.BrepValidation.Body;
using OblaVio.BrepValidation.Edge;
using OblaVio.BrepValidation.Face;

namespace OblaVio.BrepValidation
{
    public class BrepValidator : ValidatorBase<IwBrep>
    {
        /// <summary>
        /// Each list holds only the validators whose option flags were set when this object was
        /// built. Changing the options later does not add or remove entries.
        /// </summary>
        private List<IValidator> _bodyValidators;
        private List<IValidator> _edgeValidators;
        private List<IValidator> _faceValidators;

        /// <summary>
        /// All three lists are filled here, so their contents are fixed from this point on. The
        /// order of the three Init calls does not affect the order in which the checks run.
        /// </summary>
        public BrepValidator( ValidatorOptions options, DefectSeverity maxDefectSeverity = DefectSeverity.Information ) :
            base(options, maxDefectSeverity)
        {
            InitEdgeValidators();
            InitFaceValidators();
            InitBodyValidators();
        }

        private void InitEdgeValidators()
        {
            _edgeValidators = new List<IValidator>();
            // Validators are added in this fixed order, and ProcessValidation runs them in list
            // order for each edge.
            if (Options.Get( ValidatorOptions.Option.CheckEdgePointers ))
                _edgeValidators.Add( new EdgePointersValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckManifoldEdges ))
                _edgeValidators.Add( new ManifoldEdgesValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckAnalyticEdges ))
                _edgeValidators.Add( new EdgeAnalyticsValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckEdgeFaceDistances ))
                _edgeValidators.Add( new EdgeFaceDistanceValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckEdgeSelfIntersections ))
                _edgeValidators.Add( new EdgeSelfIntersectionValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckEdgeVertexTolerances ))
                _edgeValidators.Add( new EdgeVerticesTolerancesValidator( Options ) );
        }

        private void InitFaceValidators()
        {
            _faceValidators = new List<IValidator>();
            if (Options.Get( ValidatorOptions.Option.CheckFacePointers ))
                _faceValidators.Add( new FacePointersValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckFaceOrientation ))
                _faceValidators.Add( new FaceOrientationValidator( Options ) );
        }

        private void InitBodyValidators()
        {
            _bodyValidators = new List<IValidator>();
            if (Options.Get( ValidatorOptions.Option.CheckDuplicateVertices ))
                _bodyValidators.Add( new DuplicateVerticesValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckEdgeEdgeIntersections ))
                _bodyValidators.Add( new EdgesIntersectionValidator( Options ) );
            if (Options.Get( ValidatorOptions.Option.CheckFaceFaceIntersections ))
                _bodyValidators.Add( new FacesIntersectionValidator( Options ) );
            // One validator instance is added when either of the two shell flags is set, so both
            // flags share the same check.
            if (Options.Get( ValidatorOptions.Option.CheckShellsAndRegionsConsistency ) ||
                Options.Get( ValidatorOptions.Option.CheckShellOrientations ))
                _bodyValidators.Add( new ShellAndRegionConsistencyValidator( Options ) );
        }

        /// <summary>
        /// Faces are checked first, then edges, then the body. Because this is an iterator, a stop
        /// rule in the base Validate that ends enumeration early means later faces, edges and body
        /// checks never run.
        /// </summary>
        protected override IEnumerable<Defect> ProcessValidation(IwBrep brep)
        {
            foreach (var face in brep.EnumerateFaces())
            {
                // For a single face, every face validator finishes before the next face is
                // visited.
                foreach (var v in _faceValidators)
                foreach (var response in v.Validate( face ))
                    yield return response;
            }

            foreach (var edge in brep.EnumerateEdges())
            {
                foreach (var v in _edgeValidators)
                foreach (var response in v.Validate( edge ))
                    yield return response;
            }

            // The body validators get the whole solid once, after every face and edge has been
            // processed.
            foreach (var v in _bodyValidators)
            foreach (var response in v.Validate( brep ))
                yield return response;
        }
    }
}
