namespace Obtevia
{
    /// <summary>
    /// The conflicts found when merging two modifications of one part of a model; Any tells
    /// whether there are any.
    /// </summary>
    public interface IConflicts
    {
        bool Any { get; }
    }
}
