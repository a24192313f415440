/*
 * Draws a face's trim curves in UV space for debugging: every coedge of every loop is built into a
 * PlanarCurve and its planar curve drawn. After that, it can draw the surface's natural UV domain
 * in red.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using System.Runtime.CompilerServices;
namespace OblaVio.CurveAnalysis
{
    internal static class PlanarCurveExtensions
    {


        public static void DrawPlanar(this Face face, bool bDrawUVBox)
        {
            var coedgeIterator = new EdgeIterator();
            IwAssert.IsTrue(coedgeIterator.Start(Std.ToList(face)));
            // A fresh cache for each call. Coedges are built directly rather than through
            // GetCurve, so the cache only shares the face's surface.
            var caches = new PlanarCurveCache();

            for (int i = 0; i < coedgeIterator.NbLoops; ++i)
            {
                foreach (var coedge in coedgeIterator.EnumerateLoopCoEdges())
                {
                    var planarCurve = PlanarCurve.Build(coedge, caches);
                    IwAssert.IsTrue(planarCurve is not null);
                    if (planarCurve is {} planar)
                    {
                        planar.Curve.Draw();
                    }
                }
            }

            if(bDrawUVBox)
            {
                // The box comes from GetSurface(true), not from the surface held in the cache.
                var uvBox = face.GetSurface(true).NaturalUVDomain;
                Gfx.Red();
                uvBox.Draw();
            }
        }
    }
}
