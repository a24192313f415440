using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
    public partial class SnapTargetsSet
    {
        /// <summary>
        /// The primary plane comes first (offset of its own plane from the base point), then every
        /// additional plane parallel to it within the angular tolerance, with the signed offset of
        /// that plane from the base point along the set's normal. Distances of targets are taken
        /// relative to each plane by subtracting that offset.
        /// </summary>
        private void InitializeBasePlanes(SnapBasePlane primaryPlane, IEnumerable<SnapBasePlane> additionalPlanes)
        {
            _basePlanes.Clear();
            if (primaryPlane == null)
            {
                throw new ArgumentNullException(nameof(primaryPlane));
            }
            _basePlanes.Add((primaryPlane, PlaneOffset(primaryPlane)));

            if (additionalPlanes == null)
            {
                return;
            }

            double cosTol = Math.Cos(_angularTolDegrees * Math.PI / 180.0);
            foreach (var plane in additionalPlanes)
            {
                if (plane == null || ReferenceEquals(plane, primaryPlane))
                {
                    continue;
                }
                if (Math.Abs(plane.Normal.Normalize().Dot(Normal)) < cosTol)
                {
                    continue;
                }
                _basePlanes.Add((plane, PlaneOffset(plane)));
            }
        }

        private double PlaneOffset(SnapBasePlane plane)
        {
            return (plane.PointOnPlaneGlobal - BasePoint).Dot(Normal);
        }
    }
}
