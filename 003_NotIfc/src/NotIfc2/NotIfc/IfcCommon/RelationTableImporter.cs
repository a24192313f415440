using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Obtevia;
using static Obtevia.MicroIfc.RelationTable;


namespace NotIfc2.NotIfc.IfcCommon;
/// <summary>
/// Records all relation updates imported since instantiation of the class.
/// Does not include multiple entries of the same value.
/// Multiple entries are tested for distinctness
/// </summary>
public class RelationTableImporter
{
    /// <summary>
    /// Allows for distinctness testing against previously imported values.
    /// </summary>
    [SuppressMessage("ReSharper", "CommentTypo")]
    private readonly Dictionary<GuidRelationEnum, HashSet<QGuid>> _importDeduplication = new ();

    public readonly RelationTableModifications Diff = new ();

    public RelationTableImporter()
    { }
    
    /// <summary>
    /// Unconstrained relations are always recorded. For the others, only the first key per relation
    /// and side is kept: the second element is the side where the first is unique for the second,
    /// and the first element otherwise.
    /// </summary>
    public void Import(RelationKey key)
    {
        var uniqueness = key.Relation.Uniqueness();
        switch (uniqueness)
        {
            case RelationUniqueness.Unconstrained:
                Diff.SetAddition(key);
                break;
            default:
                var dedupKey = uniqueness == RelationUniqueness.UniqueFirstForSecond
                    ? key.Second
                    : key.First;
                if (_importDeduplication.TryGetValue(key.Relation, out var previouslyImported))
                {
                    if(previouslyImported.Contains(dedupKey))
                    {
                        // The message is logged only when the conflicting key differs from the one
                        // already recorded; exact repeats are dropped silently.
                        if (!Diff.Contains(key, out _))
                        {
                            Messages.Handle(Messages.Type.Debug, $"Keeping only one of multiple distinct values for {dedupKey} in {key.Relation}.");
                        }

                        return;
                    }
                    previouslyImported.Add(dedupKey);
                }
                else
                {
                    _importDeduplication[key.Relation] = new HashSet<QGuid>() { dedupKey };
                }

                Diff.SetAddition(key);
                break;
        }
    }
}
