using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;

namespace Teltazo.SolidsSharp.Construction
{
      /// <summary>
      /// This class provides a translational sweeping transformation.
      /// </summary>
      public partial class IwTranslationalSweepGeometry : IwSweepGeometryCreation
      {
            #region Member Fields

            /// <summary>
            /// This is never set by the default constructor, so the sweep methods use its default
            /// value unless the vector constructor was used.
            /// </summary>
            IwVector3d m_sSweepVector;

            #endregion

            #region Constructors

            /// <summary>
            /// Default constructor.
            /// </summary>
            public IwTranslationalSweepGeometry()
            {
            }

            /// <summary>
            /// Constructor. Allows you to provide the vector to translate along.
            /// </summary>
            public IwTranslationalSweepGeometry(IwVector3d crSweepVect)
            {
                  m_sSweepVector = crSweepVect;
            }

            #endregion

            #region Methods

            #region Base class method overrides

            /// <summary>
            /// This method handles the case when an edge has a "same" topology.
            /// </summary>
            public override void EdgeSweepSame(IwEdge pOriginalEdge, out Teltazo.SolidsSharp.Curve.IwCurve rpNewCurve, out double rdNewEdgeTolerance)
            {
                  IwCurve pOriginalCurve = pOriginalEdge.Curve;
                  double dOriginalTol = pOriginalEdge.Tolerance;

                  // fail if the length of the sweep vector is to small compared to the tolerance
                  if (m_sSweepVector.Length() < 2.0 * dOriginalTol)
                        IwAssert.Fails();

                  // copy curve
                  Teltazo.SolidsSharp.Curve.IwCurve pNewCurve;
                  // The original curve is only read. Trimming and moving act on this copy.
                  pOriginalCurve.Copy(out pNewCurve);
                  IwExtent1d crInterval = pOriginalEdge.Interval;
                  // Trimming to the edge interval makes the new curve cover only the part the edge
                  // uses, not the whole underlying curve.
                  pNewCurve.Trim(ref crInterval);

                  // apply sweeping transform
                  IwAxis2Placement sTranslation = new IwAxis2Placement(false);
                  sTranslation.Translate(m_sSweepVector);
                  // Only a translation is applied, so shape and parameterization stay the same and
                  // the original tolerance still holds.
                  pNewCurve.Transform(sTranslation);

                  // return topoologies
                  rpNewCurve = pNewCurve;
                  rdNewEdgeTolerance = dOriginalTol;
            }

            /// <summary>
            /// This method handles the case when a face has a "same" topology.
            /// </summary>
            public override void FaceSweepSame(IwFace pOriginalFace, out IwSurface rpNewSurface, out double rdNewFaceTolerance)
            {
                  double dOriginalTol = pOriginalFace.Tolerance;

                  // fail if the length of the sweep vector is to small compared to the tolerance
                  if (m_sSweepVector.Length() < 2.0 * dOriginalTol)
                        IwAssert.Fails();


                  // get a copy of the surface
                  IwSurface pSurface;
                  // The surface is copied so that the translation below leaves the original face's
                  // surface unchanged.
                  pOriginalFace.Surface.CopyAndAddAnalytics(out pSurface);
                  IwAssert.NotNull(pSurface);

                  // apply sweeping transform
                  IwAxis2Placement sTranslation = new IwAxis2Placement(false);
                  sTranslation.Translate(m_sSweepVector);
                  pSurface.Transform(sTranslation, null);

                  // return topoologies
                  rpNewSurface = pSurface;
                  // A pure translation does not change distances, so the face keeps its original
                  // tolerance.
                  rdNewFaceTolerance = dOriginalTol;
            }

            #endregion

            #endregion
      }
}
