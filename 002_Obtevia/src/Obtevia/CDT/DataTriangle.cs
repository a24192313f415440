/*
 * Immutable triangle record holding three vertex payloads and, for each side (A–B, B–C, C–A), a
 * flag saying whether that side is constrained plus an optional edge value of the struct type E.
 */
using Obtevia.Utils.LongArithmetic;
using OblaVio.BrepVariants;
using System;
using System.Numerics;

namespace Obtevia.CDT
{
    public readonly struct DataTriangle<V, E> where E : struct, IEquatable<E>
    {
        public readonly V A;
        public readonly V B;
        public readonly V C;
        public readonly (bool Constrained, E? Edge) Ab;
        public readonly (bool Constrained, E? Edge) Bc;
        public readonly (bool Constrained, E? Edge) Ca;

        public DataTriangle(V a, V b, V c, (bool Constrained, E? Edge) ab, (bool Constrained, E? Edge) bc, (bool Constrained, E? Edge) ca)
        {
            A = a; B = b; C = c;
            Ab = ab;
            Bc = bc;
            Ca = ca;
        }
    }
}
