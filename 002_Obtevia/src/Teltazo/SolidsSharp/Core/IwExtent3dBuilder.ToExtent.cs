namespace Teltazo.SolidsSharp.Core {
    public partial struct IwExtent3dBuilder {
        /// <summary>
        /// The extent of everything added, grown by tol on every side, or null when nothing was
        /// added.
        /// </summary>
        public readonly IwExtent3d? ToExtent(double tol = 0.0) =>
            _isValid ? new IwExtent3d(_min, _max, false, tol) : (IwExtent3d?)null;
    }
}
