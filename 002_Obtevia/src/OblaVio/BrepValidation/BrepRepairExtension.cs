using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.QLog;
using OblaVio.BrepVariants;

namespace OblaVio.BrepValidation
{
  public static class BrepRepairExtension
  {
    /// <summary>
    /// Tries to repair brep.
    /// </summary>
    /// <param name="brep">Input brep.</param>
    /// <param name="options">Options used for validator.</param>
    /// <returns>If any repair was done.</returns>
    public static bool Repair(this Brep brep, ValidatorOptions options = null)
    {
      // Without options, validation runs at the medium level, the same settings as
      // ValidateWithMediumLevel.
      options = options ?? new ValidatorOptions().SetMedium();
      var defects = brep.Validate(options);
      // The list of defects that remain is thrown away; only the success flag reaches the caller.
      return brep.Repair(defects, out var rem);
    }

    /// <summary>
    /// Tries to repair brep.
    /// Caution: be aware that repaired brep can differ with the original one.
    /// </summary>
    /// <param name="brep">Input brep.</param>
    /// <param name="defects">List of defects.</param>
    /// <param name="optRemainingDefects"></param>
    /// <returns>True when no defects remain or at least one defect was repaired.</returns>
    public static bool Repair(this Brep brep,
                              IEnumerable<Defect> defects,
                              out List<Defect> optRemainingDefects)
    {
      // Create returns null for a brep that is neither IwBrep nor IwPolyBrep, so every use of
      // repairer below is null-conditional.
      IBrepRepairer repairer = BrepRepairerFactory.Create(brep);
      int fixedCount;
      try
      {
        repairer?.Repair(defects);
      }
      catch (Exception e)
      {
        // A thrown exception is logged and turned into false with a null remaining list, so the
        // caller never sees the exception.
        LogError()?.Message("Repair failed with error: " + e.Message);
        optRemainingDefects = null;
        return false;
      }

      // When no repairer exists, the remaining list stays null and the method returns true without
      // any repair being attempted.
      optRemainingDefects = repairer?.RemainingDefects;
      fixedCount = repairer?.FixedCount ?? 0;
      // Success means nothing remains or at least one fix was made, so a partial repair still
      // counts as success.
      return optRemainingDefects == null || optRemainingDefects.Count == 0 || fixedCount > 0;
    }

    /// <summary>
    /// Validate brep with provided options and repair it, when errors were detected.
    /// If anything fails, use raw input.
    /// </summary>
    /// <param name="brep">Brep.</param>
    /// <param name="options">Validator options.</param>
    /// <returns>Validated/repaired brep.</returns>
    public static Brep ValidateAndRepairSafe(this Brep brep, ValidatorOptions options)
    {
      // ToList forces the lazy validation once, so the defect list can be counted and rewritten in
      // place below.
      var defects = brep.Validate(options).ToList();
      if (defects.Count == 0)
      {
        return brep;
      }

      // The map links each original object to its copy, filled by DeepCopy; the loop below depends
      // on it.
      var map = new Dictionary<IwObject, IwObject>();
      var repBrep = brep.DeepCopy(true, map);
      // Remap objects in the defect list to copied brep counterparts.
      for (int i = 0; i < defects.Count; i++)
      {
        var defect = defects[i];
        // The indexer throws KeyNotFoundException if a defect object was not copied, and this
        // happens before the try block.
        var mapped1 = defect.Object1 != null ? map[defect.Object1] : null;
        var mapped2 = defect.Object2 != null ? map[defect.Object2] : null;
        // Defects point at objects of the original brep; the repairer works on the copy, so they
        // must refer to the copied objects.
        defects[i] = new Defect(defect.Type, mapped1, mapped2, defect.AdditionalInfo);        
      }
      
      try
      {
        // Only the copy is changed, so the input brep stays intact if the repair throws partway
        // through.
        BrepRepairerFactory.Create(repBrep)?.Repair(defects); // modifies brep
      }
      catch (Exception ex)
      {
        LogError()?.Message("Repair failed with error: " + ex.Message);
        // A failed repair returns the untouched original, and the partly repaired copy is dropped.
        return brep; // repair failed, return original input brep
      }

      // The copy is returned even when no repairer exists for its kind, so it may be unrepaired.
      return repBrep;
    }
  }
}
