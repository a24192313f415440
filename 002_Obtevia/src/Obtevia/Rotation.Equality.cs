/*
 * Routes both Equals overloads and the != operator through Rotation's == operator, so every
 * comparison agrees.
 */
using System;

namespace Obtevia
{
    public readonly partial struct Rotation
    {
        public bool Equals(Rotation other) => this == other;

        public override bool Equals(object obj) => obj is Rotation other && this == other;

        public static bool operator !=(in Rotation a, in Rotation b) => !(a == b);
    }
}
