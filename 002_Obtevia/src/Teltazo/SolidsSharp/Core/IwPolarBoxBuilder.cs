using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Gathers 2D extent data against three basis vectors and an IwPolarBoxState, and builds an
    /// IwPolarBox from them.
    /// </summary>
    public partial struct IwPolarBoxBuilder
    {
        IwVector3d _basis0;
        IwVector3d _basis1;
        IwVector3d _basis2;
        IwExtent2dBuilder _builder;
        IwPolarBoxState _state;
        bool _isValid;

        /// <summary>
        /// Converts this builder to a PolarBox
        /// </summary>
        /// Returns null if this builder was not initialized with vectors, or if no points or vectors were added
        /// to this builder or otherwise yielded an invalid extent such as containing NaN values.
        public readonly IwPolarBox? ToPolarBox()
        {
            // A default instance has _isValid false, so it always yields null.
            if (!_isValid)
            {
                return null;
            }

            IwExtent2d? extent = _builder.ToExtent();
            if (extent is null)
            {
                return null;
            }
            return new IwPolarBox(in _basis0, in _basis1, in _basis2, extent.Value, _state);
        }
    }
}
