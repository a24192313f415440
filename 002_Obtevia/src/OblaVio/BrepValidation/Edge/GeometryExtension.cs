/*
 * Decides whether a surface is analytic from its exact runtime type. Planes, cones, cylinders,
 * spheres and tori always are, while surfaces of revolution and extrusion are only when their
 * generating curve is.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;

namespace OblaVio.BrepValidation.Edge
{
  internal static class GeometryExtension
  {
    private static Dictionary<Type, Func<IwSurface, bool>> _analyticSurfaceTypes;
    public static bool IsAnalyticSurface(this IwSurface surface)
    {
      // Double-checked lazy setup: the table is built once under _lock and then read without
      // locking.
      if (_analyticSurfaceTypes == null)
      {
        lock (_lock)
        {
          if (_analyticSurfaceTypes == null)
          {
            _analyticSurfaceTypes = new Dictionary<Type, Func<IwSurface, bool>>()
            {
              { typeof(IwPlane), null },
              { typeof(IwCone), null },
              { typeof(IwCylinder), null },
              { typeof(IwSphere), null },
              { typeof(IwTorus), null },
              { typeof(IwSurfOfRevolution), (surf) => { ((IwSurfOfRevolution)surf).GetCanonical(out IwCurve curve, out _, out _); return curve.IsAnalytic; } },
              { typeof(IwSurfOfExtrusion), (surf) => ((IwSurfOfExtrusion)surf).GenCurve.IsAnalytic }
            };
          }
        }
      }
      // A null entry means the type is analytic outright. Since GetType must match exactly, a
      // subclass of a listed type returns false.
      return _analyticSurfaceTypes.TryGetValue(surface.GetType(), out var custom) && (custom == null || custom(surface));
    }

    /// <summary>
    /// Static field initializers run before the class is first used, so the lock exists before
    /// IsAnalyticSurface can reach it.
    /// </summary>
    static object _lock = new object();
  }
}
