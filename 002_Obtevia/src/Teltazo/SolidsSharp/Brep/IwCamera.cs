/*
 * Holds the viewing parameters of a camera: a placement frame, target distance, projection type,
 * view angle, aspect ratio and view size. Near and far clip distances are derived from the target
 * distance rather than stored.
 */
using System;
using System.Text;

using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// View camera: placement, target distance, projection and view angle
    /// </summary>
    [Serializable]
    public class IwCamera
    {

        public IwCamera()
        {
            // Defaults: orthographic projection, a target distance of 25, a 20 degree view angle
            // and a 1.5 aspect ratio.
            IsPerspectiveProjection = false;
            TargetDistance = 25.0;
            ViewAngleDeg = 20.0;
            AspectRatio = 1.5;
            CameraPlacement = new IwAxis2Placement(false);
        }

        public IwCamera(IwCamera source)
        {
            CameraPlacement = source.CameraPlacement;
            TargetDistance = source.TargetDistance;
            IsPerspectiveProjection = source.IsPerspectiveProjection;
            ViewAngleDeg = source.ViewAngleDeg;
            AspectRatio = source.AspectRatio;
            ViewSize = source.ViewSize;
        }

        public IwAxis2Placement CameraPlacement { get; set; }

        /// <summary>
        /// Setting the origin rebuilds the placement around the new origin while keeping its X and
        /// Y axes.
        /// </summary>
        public IwVector3d Origin { get => CameraPlacement.Origin; set =>  CameraPlacement = new IwAxis2Placement(value, CameraPlacement.XAxis, CameraPlacement.YAxis); }

        public double TargetDistance { get; set; }

        public bool IsPerspectiveProjection { get; set; }

        /// <summary>
        /// Near and far clip distances derived from the target distance
        /// </summary>
        public IwExtent1d ClipPlanes
        {
            // Near is a tenth and far ten times the target distance; the default 25 gives 2.5 to
            // 250.
            get { return new IwExtent1d(TargetDistance / 10.0, TargetDistance*10.0, false); }
        }

        /// <summary>
        /// ViewSize keeps its initializer of 1.0 in the default constructor; the copy constructor
        /// takes the source value.
        /// </summary>
        public double ViewSize { get; set; } = 1.0;

        public double ViewAngleDeg { get; set; }

        public double AspectRatio { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Camera - TargetDist = {0}, ViewAngleDeg = {1}, AspectRatio = {2}, ClipPlanes = {3}, {4}", 
                TargetDistance, ViewAngleDeg, AspectRatio, ClipPlanes.Min, ClipPlanes.Max);
            sb.AppendLine();
            sb.AppendFormat(" Place = {0}", CameraPlacement);
            return sb.ToString();
        }
    }
}
