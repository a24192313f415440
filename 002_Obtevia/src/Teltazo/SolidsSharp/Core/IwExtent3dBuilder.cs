using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// Use this for part extents, UV extents of surfaces, UVW extent of a Volume.
    /// </summary>
    public partial struct IwExtent3dBuilder {
        /// <summary>
        /// With the default constructor _isValid is false, so the first item added initializes both
        /// corners.
        /// </summary>
        IwVector3d _min;
        IwVector3d _max;
        bool _isValid;  //bDefined_local

        /// <summary>
        /// This static helper assumes min and max are already initialized; it does not look at the
        /// valid flag.
        /// </summary>
        public static void AddPoint(ref IwVector3d min, ref IwVector3d max, in IwVector3d point) {
            for(int i = 0; i < 3; ++i)
            {
                if(point[i] < min[i])
                    min[i] = point[i];
                if(point[i] > max[i])
                    max[i] = point[i];
            }
        }

        public static void AddExtent(ref IwVector3d min, ref IwVector3d max, in IwExtent3d extent) {
            for(int i = 0; i < 3; ++i)
            {
                if(extent.Min[i] < min[i])
                    min[i] = extent.Min[i];
                if(extent.Max[i] > max[i])
                    max[i] = extent.Max[i];
            }
        }

        /// <summary>
        /// This overload starts the builder valid from an existing extent.
        /// </summary>
        public IwExtent3dBuilder(in IwExtent3d extent) {
            _min = extent.Min;
            _max = extent.Max;
            _isValid = true;
        }

        public void AddPoint(in IwVector3d point) {
            if(!_isValid) {
                _min = point;
                _max = point;
                _isValid = true;
            }
            else
                AddPoint(ref _min, ref _max, point);
        }

        /// <summary>
        /// Add only if not null, actually most tools return nullable extents and we want to
        /// totally ignore them.
        /// </summary>
        public void AddExtent(in IwExtent3d? extent) {
            if(extent != null)
                AddExtent(extent.Value);
        }

        public void AddExtent(in IwExtent3d extent) {
            if(!_isValid) {
                _min = extent.Min;      //copy
                _max = extent.Max;      //copy
                _isValid = true;
            }
            else
                AddExtent(ref _min, ref _max, extent);
        }

        #region handy functions
        /// <summary>
        /// Add the specified point to the builder.
        /// </summary>
        public void AddPoints(IEnumerable<IwVector3d> points) {
            foreach(var p in points)
                AddPoint(p);
        }

        /// <summary>
        /// Add the specified point to the builder.
        /// </summary>
        public void AddPoints(Span<IwVector3d> points) {
            // Each element is copied into p, so changes made during the loop do not reach the
            // span.
            foreach(var p in points)
                AddPoint(p);
        }
        #endregion
    }
}
