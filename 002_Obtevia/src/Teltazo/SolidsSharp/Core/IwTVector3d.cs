/*
 * Immutable pairing of an IwVector3d with a tolerance value; unary plus returns the pair as is,
 * and unary minus negates only the vector while keeping the same tolerance.
 */
namespace Teltazo.SolidsSharp.Core
{
    public readonly struct IwTVector3d
    {
        private readonly IwVector3d _vector;
        private readonly double _tol;

        public IwVector3d Vector => this._vector;
        public double Tolerance => this._tol;

        public IwTVector3d(IwVector3d vector, double tol)
        {
            _vector = vector;
            _tol = tol;
        }

        public static IwTVector3d operator +(IwTVector3d tvector) => tvector;

        public static IwTVector3d operator -(IwTVector3d tvector) => new IwTVector3d(-tvector._vector, tvector._tol);
    }
}
