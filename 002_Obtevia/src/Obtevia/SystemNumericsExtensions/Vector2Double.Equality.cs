/*
 * Equals and != both defer to the struct's == operator, keeping them consistent.
 */
namespace Obtevia.SystemNumericsExtensions
{
    public readonly partial struct Vector2Double
    {
        public bool Equals(Vector2Double other) => this == other;

        public static bool operator !=(in Vector2Double a, in Vector2Double b) => !(a == b);
    }
}
