/*
 * Combines two sets of pending property-table modifications, alreadyDone and toBeDone, matched by
 * object guid and property path. PrioritiseAlreadyDone keeps only toBeDone's entries for
 * properties that alreadyDone left alone. PrioritiseToBeDone rewrites toBeDone's entries so that
 * they can be applied after alreadyDone and still win. Each public method fills a fresh
 * PropertyTableModifications by running the same generic DiffTools step once per property kind:
 * nine scalar kinds and five list kinds, each bucket handled on its own. The inputs are only read
 * through read-only buckets.
 */
using System;

namespace Obtevia.MicroIfc
{
  public static partial class PropertyTable
  {
    public sealed partial class PropertyTableModifications
    {
      /// <summary>
      /// What is left of toBeDone when alreadyDone wins every conflict: the properties
      /// alreadyDone touched are dropped from toBeDone.
      /// </summary>
      public static PropertyTableModifications PrioritiseAlreadyDone(PropertyTableModifications alreadyDone, PropertyTableModifications toBeDone)
      {
        // Buckets are matched kind by kind. A guid and path recorded under one kind in alreadyDone
        // and under another kind in toBeDone are never seen as a conflict.
        var result = new PropertyTableModifications();
        DiffTools<BooleanProperty>.PrioritiseAlreadyDone(alreadyDone.BooleanDiffs, toBeDone.BooleanDiffs, result._booleans);
        DiffTools<CompactStringProperty>.PrioritiseAlreadyDone(alreadyDone.CompactStringDiffs, toBeDone.CompactStringDiffs, result._compactStrings);
        DiffTools<ComplexNumberProperty>.PrioritiseAlreadyDone(alreadyDone.ComplexNumberDiffs, toBeDone.ComplexNumberDiffs, result._complexNumbers);
        DiffTools<CompoundPlaneAngleProperty>.PrioritiseAlreadyDone(alreadyDone.CompoundPlaneAngleDiffs, toBeDone.CompoundPlaneAngleDiffs, result._compoundPlaneAngles);
        DiffTools<DoubleProperty>.PrioritiseAlreadyDone(alreadyDone.DoubleDiffs, toBeDone.DoubleDiffs, result._doubles);
        DiffTools<IntegerProperty>.PrioritiseAlreadyDone(alreadyDone.IntegerDiffs, toBeDone.IntegerDiffs, result._integers);
        DiffTools<LogicalProperty>.PrioritiseAlreadyDone(alreadyDone.LogicalDiffs, toBeDone.LogicalDiffs, result._logicals);
        DiffTools<SelectProperty>.PrioritiseAlreadyDone(alreadyDone.SelectDiffs, toBeDone.SelectDiffs, result._selects);
        DiffTools<StringProperty>.PrioritiseAlreadyDone(alreadyDone.StringDiffs, toBeDone.StringDiffs, result._strings);
        // A list property is keyed like a scalar one, by guid and path, so a conflict concerns the
        // whole list and not single elements.
        DiffTools<PropertyList<BooleanProperty>>.PrioritiseAlreadyDone(alreadyDone.BooleanListDiffs, toBeDone.BooleanListDiffs, result._booleanLists);
        DiffTools<PropertyList<DoubleProperty>>.PrioritiseAlreadyDone(alreadyDone.DoubleListDiffs, toBeDone.DoubleListDiffs, result._doubleLists);
        DiffTools<PropertyList<IntegerProperty>>.PrioritiseAlreadyDone(alreadyDone.IntegerListDiffs, toBeDone.IntegerListDiffs, result._integerLists);
        DiffTools<PropertyList<SelectProperty>>.PrioritiseAlreadyDone(alreadyDone.SelectListDiffs, toBeDone.SelectListDiffs, result._selectLists);
        DiffTools<PropertyList<StringProperty>>.PrioritiseAlreadyDone(alreadyDone.StringListDiffs, toBeDone.StringListDiffs, result._stringLists);
        return result;
      }

      /// <summary>
      /// What has to be applied on top of alreadyDone so that toBeDone wins every conflict (see
      /// DiffTools.PrioritiseToBeDone).
      /// </summary>
      public static PropertyTableModifications PrioritiseToBeDone(PropertyTableModifications alreadyDone, PropertyTableModifications toBeDone)
      {
        // Both methods must cover the same fourteen kinds, because a kind missing here would lose
        // all its entries from the result.
        var result = new PropertyTableModifications();
        DiffTools<BooleanProperty>.PrioritiseToBeDone(alreadyDone.BooleanDiffs, toBeDone.BooleanDiffs, result._booleans);
        DiffTools<CompactStringProperty>.PrioritiseToBeDone(alreadyDone.CompactStringDiffs, toBeDone.CompactStringDiffs, result._compactStrings);
        DiffTools<ComplexNumberProperty>.PrioritiseToBeDone(alreadyDone.ComplexNumberDiffs, toBeDone.ComplexNumberDiffs, result._complexNumbers);
        DiffTools<CompoundPlaneAngleProperty>.PrioritiseToBeDone(alreadyDone.CompoundPlaneAngleDiffs, toBeDone.CompoundPlaneAngleDiffs, result._compoundPlaneAngles);
        DiffTools<DoubleProperty>.PrioritiseToBeDone(alreadyDone.DoubleDiffs, toBeDone.DoubleDiffs, result._doubles);
        DiffTools<IntegerProperty>.PrioritiseToBeDone(alreadyDone.IntegerDiffs, toBeDone.IntegerDiffs, result._integers);
        DiffTools<LogicalProperty>.PrioritiseToBeDone(alreadyDone.LogicalDiffs, toBeDone.LogicalDiffs, result._logicals);
        DiffTools<SelectProperty>.PrioritiseToBeDone(alreadyDone.SelectDiffs, toBeDone.SelectDiffs, result._selects);
        DiffTools<StringProperty>.PrioritiseToBeDone(alreadyDone.StringDiffs, toBeDone.StringDiffs, result._strings);
        DiffTools<PropertyList<BooleanProperty>>.PrioritiseToBeDone(alreadyDone.BooleanListDiffs, toBeDone.BooleanListDiffs, result._booleanLists);
        DiffTools<PropertyList<DoubleProperty>>.PrioritiseToBeDone(alreadyDone.DoubleListDiffs, toBeDone.DoubleListDiffs, result._doubleLists);
        DiffTools<PropertyList<IntegerProperty>>.PrioritiseToBeDone(alreadyDone.IntegerListDiffs, toBeDone.IntegerListDiffs, result._integerLists);
        DiffTools<PropertyList<SelectProperty>>.PrioritiseToBeDone(alreadyDone.SelectListDiffs, toBeDone.SelectListDiffs, result._selectLists);
        DiffTools<PropertyList<StringProperty>>.PrioritiseToBeDone(alreadyDone.StringListDiffs, toBeDone.StringListDiffs, result._stringLists);
        return result;
      }
    }

    private static partial class DiffTools<T> where T : struct, IEquatable<T>
    {
      public static void PrioritiseAlreadyDone(IReadOnlyDiffBucket<T> alreadyDone, IReadOnlyDiffBucket<T> toBeDone, IModifiableDiffBucket<T> target)
      {
        // Only toBeDone is walked, so entries that only alreadyDone has never reach target.
        foreach (var (guid, fppId, modification, data) in toBeDone.GetEnumerator())
        {
          // Any alreadyDone entry for the key drops toBeDone's, whatever its kind. For example, if
          // alreadyDone removed W's Name, toBeDone's change to it is dropped, while its change to
          // W's Description, untouched by alreadyDone, is copied as it is.
          if (!alreadyDone.ContainsData(guid, fppId))
            target.Add(guid, fppId, modification, data);
        }
      }

      /// <summary>
      /// toBeDone's entries rewritten for a table that already has alreadyDone applied: a value
      /// toBeDone adds or changes where alreadyDone removed the property is added back; a value
      /// it adds where alreadyDone added or changed one is a change; a removal of a property
      /// alreadyDone removed as well is dropped. Entries alreadyDone did not touch stay as they
      /// are.
      /// </summary>
      public static void PrioritiseToBeDone(IReadOnlyDiffBucket<T> alreadyDone, IReadOnlyDiffBucket<T> toBeDone, IModifiableDiffBucket<T> target)
      {
        // alreadyDone's own entries count as already applied, so they are not repeated in target.
        // Only toBeDone's entries are rewritten.
        foreach (var (guid, fppId, modification, data) in toBeDone.GetEnumerator())
        {
          // With no alreadyDone entry for this guid and path there is no conflict. Only the kind
          // of alreadyDone's entry matters, not its data.
          if (!alreadyDone.TryGetValue(guid, fppId, out var doneModification, out _))
          {
            target.Add(guid, fppId, modification, data);
            continue;
          }
          // Any ModificationEnum value other than these three adds nothing to target.
          switch (modification)
          {
            case ModificationEnum.Addition:
            case ModificationEnum.Change:
              // If alreadyDone removed P and toBeDone changes P to 5, the table no longer has P,
              // so target gets an Addition of 5. If alreadyDone added or changed P, an Addition
              // from toBeDone becomes a Change, since P already exists.
              target.Add(guid, fppId, doneModification == ModificationEnum.Removal ? ModificationEnum.Addition : ModificationEnum.Change, data);
              break;
            case ModificationEnum.Removal:
              // Removing what alreadyDone already removed is dropped, as the property is gone.
              // Otherwise the removal stays, with default data because a removal carries no value.
              if (doneModification != ModificationEnum.Removal)
                target.Add(guid, fppId, ModificationEnum.Removal, default);
              break;
          }
        }
      }
    }
  }
}
