/*
 * Keeps the tolerances for turning points into curves in squared and cosine form, so distance
 * checks can compare squared lengths and angle checks can compare cosines. It also owns the pooled
 * point lists it checks out.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;

namespace OblaVio.Geometry
{
    public class PointsToCurves : IDisposable
    {
        private readonly double _distTolSquared;
        private readonly double _maxDistSquaredAllowed;
        private readonly double _minCosAllowed;

        private readonly List<CollectionPool<IwVector3d, List<IwVector3d>>.Checkout>
            _checkoutsPointsToInterpolate;

        private readonly int _maxNbPoints;

        public PointsToCurves(double distTol, double maxDistAllowed, double maxAngleAllowed, int maxNbPoints = 0)
        {
            _distTolSquared = distTol * distTol;
            _maxDistSquaredAllowed = maxDistAllowed * maxDistAllowed;
            _minCosAllowed = Math.Cos(maxAngleAllowed);
            _checkoutsPointsToInterpolate = new List<CollectionPool<IwVector3d, List<IwVector3d>>.Checkout>();
            _maxNbPoints = maxNbPoints;
        }

        /// <summary>
        /// Gives back every pooled list checkout collected in _checkoutsPointsToInterpolate.
        /// </summary>
        public void Dispose()
        {
            foreach (var checkout in _checkoutsPointsToInterpolate)
            {
                checkout.Dispose();
            }
        }
    }
}
