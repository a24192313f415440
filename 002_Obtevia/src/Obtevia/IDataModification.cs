namespace Obtevia
{
    /// <summary>
    /// A set of changes to one part of a model; Any tells whether it changes anything.
    /// </summary>
    public interface IDataModification
    {
        bool Any { get; }
    }

    /// <summary>
    /// A single flag change, such as a moved global translation. Once applied it stays changed.
    /// </summary>
    public sealed class BooleanModification : IDataModification
    {
        public bool Changed { get; private set; }

        public BooleanModification(bool changed)
        {
            Changed = changed;
        }

        public bool Any => Changed;

        public void Apply(bool changed) => Changed |= changed;

        public override bool Equals(object obj) => obj is BooleanModification other && other.Changed == Changed;
        public override int GetHashCode() => Changed.GetHashCode();
    }
}
