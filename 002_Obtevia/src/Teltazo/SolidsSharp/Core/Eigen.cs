/*
 * Pairs one eigenvalue with its eigenvector; ToString prints both for diagnostics.
 */
namespace Teltazo.SolidsSharp.Core
{
    public struct Eigen
    {
        public double Value;

        public IwVector Vector;


        public override string ToString() => $"Eigen value: {Value} Eigen vector: {Vector}";
    }
}
