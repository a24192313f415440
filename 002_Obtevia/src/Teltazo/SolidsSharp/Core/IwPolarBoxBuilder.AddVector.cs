namespace Teltazo.SolidsSharp.Core
{
    public partial struct IwPolarBoxBuilder
    {
        private const double DirectionTolerance = 1e-10;

        /// <summary>
        /// A builder that starts from the directions of an existing box, in its basis.
        /// </summary>
        public IwPolarBoxBuilder(in IwPolarBox box)
        {
            _basis0 = IwVector3d.UnitX;
            _basis1 = IwVector3d.UnitY;
            _basis2 = IwVector3d.UnitZ;
            _builder = new IwExtent2dBuilder();
            _state = IwPolarBoxState.Unbounded;
            _isValid = false;
            if (box.State == IwPolarBoxState.Unbounded)
                return;
            System.Span<IwVector3d> vectors = stackalloc IwVector3d[4];
            box.GetVectors(out int count, vectors);
            for (int i = 0; i < count; i++)
                AddVector(vectors[i]);
        }

        /// <summary>
        /// Adds a direction. The first direction becomes basis 0 (a point box); the first one
        /// off it fixes basis 1 in their plane (a circular arc); one off that plane makes the
        /// box angular. Zero vectors are ignored.
        /// </summary>
        public void AddVector(in IwVector3d vector)
        {
            IwVector3d v = vector;
            if (v.Unitize() != IwStatus.Success)
                return;

            if (!_isValid)
            {
                v.MakeUnitOrthoVectors(null, out _basis0, out _basis1, out _basis2);
                _builder = new IwExtent2dBuilder();
                _builder.AddPoint(new IwVector2d(0.0, 0.0));
                _state = IwPolarBoxState.Point;
                _isValid = true;
                return;
            }

            if (_state == IwPolarBoxState.Point)
            {
                IwVector3d off = v - _basis0 * v.Dot(_basis0);
                if (off.Length() <= DirectionTolerance)
                    return;
                // Every direction added so far is basis 0, whose coordinates stay (0, 0).
                off.Unitize();
                _basis1 = off;
                _basis2 = _basis0.CrossProduct(_basis1);
                _state = IwPolarBoxState.CircularArc;
            }
            else if (_state == IwPolarBoxState.CircularArc && System.Math.Abs(v.Dot(_basis2)) > DirectionTolerance)
            {
                _state = IwPolarBoxState.Angular;
            }

            _builder.AddPoint(IwPolarBox.ComputePolarCoord(v, _state, _basis0, _basis1, _basis2));
        }
    }
}
