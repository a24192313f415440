/*
 * Value equality for Vector2: both Equals overloads and != go through the == operator, so all
 * three agree.
 */
namespace Obtevia.MeshModel
{
    public readonly partial struct Vector2<T>
    {
        public bool Equals(Vector2<T> other) => this == other;

        public override bool Equals(object obj) => obj is Vector2<T> other && this == other;

        public static bool operator !=(in Vector2<T> left, in Vector2<T> right) => !(left == right);
    }
}
