using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepValidation.PolyBody;
using OblaVio.BrepValidation.PolyEdge;
using OblaVio.BrepValidation.PolyFace;

namespace OblaVio.BrepValidation
{
    /// <summary>
    /// A class for validating Poly brep in order to detect defects that may distort
    /// the correct representation of the brep in the document.
    /// <remarks>Poly means 3D brep which has polygon faces so that its faces contain polygon (triangular) meshes.</remarks>
    /// </summary>
    public class PolyBrepValidator: ValidatorBase<IwPolyBrep>
    {
        /// <summary>
        /// The list of the validators for PolyBody class
        /// </summary>
        private List<IValidator>? _bodyValidators;

        /// <summary>
        /// The list of the validators for PolyEdge class
        /// </summary>
        private List<IValidator>? _edgeValidators;

        /// <summary>
        /// The list of the validators for PolyFace class
        /// </summary>
        private List<IValidator>? _faceValidators;
        
        /// <summary>
        /// The PolyBrepValidator constructor.
        /// </summary>
        /// <param name="options">The options determining which checks are performed.</param>
        /// <param name="maxDefectSeverity">Determines the maximum severity of defect to be captured. The further validation of 
        /// any given Poly brep stops when it reaches the defect of greater severity than it is being set here.
        /// This parameter should be especially useful for reducing the validation time in the situations when such 
        /// level of severity is at hand.    
        /// <para>E.g. <code>maxDefectSeverity = DefectSeverity.Fatal</code></para>
        /// will stop validating any Poly brep when the first fatal error is encountered.
        /// </param>
        public PolyBrepValidator(ValidatorOptions options, DefectSeverity maxDefectSeverity = DefectSeverity.Information) : 
            base(options, maxDefectSeverity)
        {
            // Each initializer builds its list unconditionally, so the lists are non-null during
            // validation even when no option enables a check.
            InitEdgeValidators();
            InitFaceValidators();
            InitBodyValidators();
        }

        /// <summary>
        /// Method hierarchical initializes the validators for each injundual class of
        /// Poly brep component (body, face, edge)
        /// </summary>
        private void InitEdgeValidators()
        {
            _edgeValidators = new List<IValidator>();
            if (Options.Get(ValidatorOptions.Option.CheckEdgePointers))
            {
                _edgeValidators.Add(new PolyEdgePointersValidator(Options));
            }
            if (Options.Get(ValidatorOptions.Option.CheckManifoldEdges))
            {
                _edgeValidators.Add(new ManifoldPolyEdgeValidator(Options));
                _edgeValidators.Add(new ShortPolyEdgeValidator(Options));
            }
        }

        /// <summary>
        /// Method hierarchical initializes the validators for each injundual class of
        /// Poly brep component (body, face, edge)
        /// </summary>
        private void InitFaceValidators()
        {
            _faceValidators = new List<IValidator>();
            // A single face validator serves both the pointer and orientation options, added once
            // if either is set.
            if (Options.Get(ValidatorOptions.Option.CheckFacePointers) || 
                Options.Get(ValidatorOptions.Option.CheckFaceOrientation))
            {
                _faceValidators.Add(new PolyFaceValidator(Options));
            }
        }

        /// <summary>
        /// Method hierarchical initializes the validators for each injundual class of
        /// Poly brep component (body, face, edge)
        /// </summary>
        private void InitBodyValidators()
        {
            _bodyValidators = new List<IValidator>();
            if (Options.Get(ValidatorOptions.Option.CheckDuplicateVertices))
            {
                _bodyValidators.Add(new DuplicatePolyVerticesValidator(Options));
            }
            if (Options.Get(ValidatorOptions.Option.CheckFaceOrientation))
            {
                _bodyValidators.Add(new PolyFaceOrientationValidator(Options));
                _bodyValidators.Add(new DuplicatePolyFacesValidator(Options));
            }
            if (Options.Get(ValidatorOptions.Option.CheckShellsAndRegionsConsistency))
            {
                _bodyValidators.Add(new PolyShellFacesConnectivityValidator(Options));
            }
        }

        /// <summary>
        /// The main method of the Poly brep validator that scans and requestes to report all the
        /// defects found for each component of the Poly brep.
        /// <remarks>The same defects may be repeatedly reported for components that share the same reference
        /// (topological components).</remarks>
        /// </summary>
        /// <param name="brep">The validatable Poly brep object passed by reference.</param>
        /// <returns>A collection of the defects found in the provided Poly brep object.</returns>
        protected override IEnumerable<Defect> ProcessValidation(IwPolyBrep brep)
        {
            //validate faces
            foreach (var face in brep.EnumerateFaces())
            {
                foreach (var validator in _faceValidators)
                {
                    foreach (var defect in validator.Validate(face))
                    {
                        yield return defect;
                    }
                }
            }
            //validate edges
            using var marker = IwTopology.GetMarker();
            // One marker spans all loops so an edge shared by several faces is validated only
            // once.
            foreach (var loop in brep.EnumerateFaces().SelectMany(f => f.EnumerateLoops()))
            {
                // An edge passes only if all its radials are newly marked; All stops at the first
                // already-marked radial, leaving the rest marked by this attempt.
                foreach (var edge in loop.EnumerateEdges().Where(e => e.EnumerateAllRadials().All(r => marker.TryMark(r))))
                {
                    foreach (var validator in _edgeValidators)
                    {
                        foreach (var defect in validator.Validate(edge))
                        { 
                            yield return defect;
                        }
                    }
                }
            }
            //validate shells/faces/vertices
            foreach (var validator in _bodyValidators)
            {
                foreach (var defect in validator.Validate(brep))
                {
                    yield return defect;
                }
            }
        }
    }
}
