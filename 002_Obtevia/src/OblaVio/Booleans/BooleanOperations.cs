using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using Obtevia.Telemetry;
using OblaVio.BrepAnalysis;
using OblaVio.BrepCleanup;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.MathUtilities;

namespace OblaVio.Booleans;

/// <summary>
/// Static helper class to handle Boolean operations
/// </summary>
public static class BooleanOperations
{
  private static readonly double _defaultAngleTolRadians = IwMath.DegreesToRadians(20);

  //// <summary>
  /// Perform a Boolean operations on a Brep.
  /// </summary>
  /// <param name="blank">Blank EMeshBrep.</param>
  /// <param name="tool">Tool EMeshBrep.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on boolean operation explicitly given.</param>
  /// <param name="doCleanup">Do cleanup after boolean operation.</param>
  /// <param name="doImprint">
  ///   True will imprint all the intersect curves into the faces in both breps before performing the merge otherwise
  ///   the intersect curves are only imprinted into one side.
  /// </param>
  public static Brep DoBoolean(Brep blank, Brep tool, IwBooleanOperationType operation,
    double? tol = null, bool doCleanup = true, bool doImprint = false)
  {
    // Only a pair that is poly on both sides stays on the polyhedral path. A mixed pair is
    // converted to regular breps, and the call then lands on the IwBrep overload, which tries IG
    // first.
    if (blank.Is<IwPolyBrep>() && tool.Is<IwPolyBrep>())
      return DoNativeBoolean(blank, tool, operation, tol, doCleanup, doImprint);
    else
      return DoBoolean(blank.GetRegularBrep(false), tool.GetRegularBrep(false), operation, tol, doImprint, doCleanup);
  }

  /// <summary>
  /// Perform a Boolean operations on a Brep.
  /// </summary>
  /// <param name="blank">Blank Brep.</param>
  /// <param name="tool">Tool Brep.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  /// <param name="doImprint">
  /// True will imprint all the intersect curves into the faces in both breps before performing the merge otherwise
  /// the intersect curves are only imprinted into one side.
  /// </param>
  /// <param name="doCleanup">Do cleanup after boolean operation</param>
  public static IwBrep DoBoolean(IwBrep blank, IwBrep tool, IwBooleanOperationType operation,
  double? tol = null, bool doImprint = false, bool doCleanup = true)
  {
    // Imprinting asks for the intersection curves in both breps, which the IG path does not do, so
    // the native merge is used directly.
    if (doImprint)
    {
      // This native boolean with imprint is known to be much faster than IGBoolean
      return DoNativeBoolean(blank, tool, operation, tol, doImprint, doCleanup);
    }

    bool isBlankClosed = BrepAnalysis.BrepAnalysis.IsClosed(blank);
    bool isToolClosed = BrepAnalysis.BrepAnalysis.IsClosed(tool);

    // A mixed closed and open pair goes straight to the native merge. The IG call below is never
    // given one closed and one open brep.
    if (isBlankClosed != isToolClosed)
    {
      // IGBoolean doesn't support Breps if one is closed and The other is open,
      // this is a special case (e.g. wall with doors, trims, or windows) that should be handled seperately
      return DoNativeBoolean(blank, tool, operation, tol, doImprint, doCleanup);
    }

    // Same as in window breps, otherwise closed breps complicated region determination
    var mode = isBlankClosed
      ? IGBooleanMode.Solid
      : IGBooleanMode.Region;

    // IGBoolean seems to crash if it runs into problems with the imprinting, this handles the exception and tries the Native Boolean as a fallback 
    try
    {
      // The angle tolerance passed here is the class default of 20 degrees. The tolerance is
      // forwarded as given, and null is allowed.
      return blank.Boolean(tool, operation.ToIG(), mode, tol, _defaultAngleTolRadians);
    }
    catch (Exception e)
    {
      QTelemetry.TrackException(QLogLevel.Error, e);
      QLog.LogError()?.Message($"IGBoolean with mode {mode} failed, applying native boolean.");
    }

    // This point is reached only after IG has thrown. The exception is logged and then not
    // rethrown.
    return DoNativeBoolean(blank, tool, operation, tol, doImprint, doCleanup);
  }

  /// <summary>
  /// Perform a Boolean operation on a PolyBrep.
  ///  /// </summary>
  /// <param name="blank">Blank PolyBrep.</param>
  /// <param name="tool">Tool PolyBrep.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  /// <param name="doCleanup">Do cleanup after Boolean operation.</param>
  /// <param name="doImprint">
  ///  True will imprint all the intersect curves into the faces in both breps before performing the merge otherwise
  ///  the intersect curves are only imprinted into one side.
  /// </param>
  public static IwPolyBrep DoBoolean(IwPolyBrep blank, IwPolyBrep tool, IwPolyBooleanOperationType operation,
    double? tol = null, bool doCleanup = true, bool doImprint = false)
  {
    // This is kept as an explicit poly entry point. Note the parameter order is doCleanup then
    // doImprint, as in the other poly overloads.
    return DoNativeBoolean(blank, tool, operation, tol, doCleanup, doImprint);
  }

  //// <summary>
  /// Perform a Boolean operations on a Brep.
  /// </summary>
  /// <param name="blank">Blank EMeshBrep.</param>
  /// <param name="tool">Tool EMeshBrep.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on boolean operation explicitly given.</param>
  /// <param name="doCleanup">Do cleanup after boolean operation.</param>
  /// <param name="doImprint">
  ///   True will imprint all the intersect curves into the faces in both breps before performing the merge otherwise
  ///   the intersect curves are only imprinted into one side.
  /// </param>
  public static Brep DoNativeBoolean(Brep blank, Brep tool, IwBooleanOperationType operation,
    double? tol = null, bool doCleanup = true, bool doImprint = false)
  {
    // Polyhedral boolean can be fast, robust and produce continuous closed Breps.
    // They only support union, marge, difference.
    if (blank.Is<IwPolyBrep>() && tool.Is<IwPolyBrep>() &&
        operation != IwBooleanOperationType.InverseDifference)
    {
      return DoNativeBoolean(blank.Get<IwPolyBrep>(), tool.Get<IwPolyBrep>(), operation.TranslatePoly(), tol, doCleanup, doImprint);
    }
    else
    {
      // Cleanup is forced to true on this path no matter what the caller asked for.
      return DoNativeBoolean(blank.GetRegularBrep(false), tool.GetRegularBrep(false), operation, tol, doImprint, true);
    }
  }



  /// <summary>
  ///  Perform a Boolean operations on a Brep.
  /// </summary>
  /// <param name="blankBrep">Blank Brep.</param>
  /// <param name="toolBrep">Tool Brep.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  /// <param name="doImprint">
  /// True will imprint all the intersect curves into the faces in both breps before performing the merge otherwise
  /// the intersect curves are only imprinted into one side.
  /// </param>
  /// <param name="doCleanup">Do cleanup after Boolean operation. If false, the returned IwBrep is not tempered with.</param>
  public static IwBrep DoNativeBoolean(IwBrep blankBrep, IwBrep toolBrep,
    IwBooleanOperationType operation, double? tol = null, bool doImprint = false, bool doCleanup = true)
  {
    // The replay is only created when debug logging for the solids kernel is active. Every use
    // below goes through a null check, so this recording has no effect on the result.
    using var replay = ReplayFactory.MakeReplay(BooleanReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as BooleanReplay;
    if (replay != null)
    {
      replay.SetBlank(blankBrep);
      replay.SetTool(toolBrep);
      replay.SetBooleanOperation(operation);
    }

    // Null inputs are answered by set rules instead of the kernel. For example, a union with a
    // null blank returns the tool unchanged, while an intersection or difference with a null blank
    // returns null.
    if (blankBrep == null)
    {
      return HandleNullBlank(toolBrep, operation);
    }
    else if (toolBrep == null)
    {
      return HandleNullTool(blankBrep, operation);
    }
    // Note: Tolerance could not be high enough. Examples:
    // 1: On a try, unioning 2 closed brick breps with tol = 1e5, resulted in zero volume. 
    // 2: Another try was success until tol = 1000. Volume remained same but area increased.
    var usedTol = tol ?? Math.Min(blankBrep.Tolerance, toolBrep.Tolerance);
    // Breps are only ever tightened toward usedTol here, never loosened. The 1e-10 margin keeps
    // float noise from triggering a re-validation when the two tolerances are already equal.
    if (DoubleCompare.Greater(blankBrep.Tolerance, usedTol, 1e-10))
      ReduceTolerances(blankBrep, usedTol);
    if (DoubleCompare.Greater(toolBrep.Tolerance, usedTol, 1e-10))
      ReduceTolerances(toolBrep, usedTol);

    replay?.SetTolerance(usedTol);

    // The merge gets the reduced tolerance together with the class-wide 20 degree angle tolerance.
    // The blankBrep variable is then overwritten by the out result, so from this point on it no
    // longer refers to the caller's blank.
    IwMerge merge = new IwMerge(blankBrep, toolBrep, usedTol, _defaultAngleTolRadians);
    merge.SetImprinting(doImprint);
    merge.ManifoldBoolean(operation, out blankBrep);

    // An empty result is reported as null rather than an empty brep, so callers chaining booleans
    // must be ready for a null blank on the next step.
    if (blankBrep.IsEmpty())
      return null;

    // The regular path only refreshes tolerances on cleanup. The poly path also removes fin faces
    // at this point.
    if (doCleanup)
      blankBrep.UpdateTolerance(true);
    replay?.SetResult(blankBrep);
    return blankBrep;
  }

  /// <summary>
  /// Perform a Boolean operations on a PolyBrep.
  /// </summary>
  /// <param name="blankPolyBrep">Blank PolyBrep.</param>
  /// <param name="toolPolyBrep">Tool PolyBrep.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  /// <param name="doCleanup">Do cleanup after Boolean operation</param>
  /// <param name="doImprint">
  /// True will imprint all the intersect curves into the faces in both PolyBreps before performing the merge otherwise
  /// the intersect curves are only imprinted into one side.
  /// </param>
  public static IwPolyBrep DoNativeBoolean(IwPolyBrep blankPolyBrep, IwPolyBrep toolPolyBrep,
    IwPolyBooleanOperationType operation, double? tol = null, bool doCleanup = true, bool doImprint = false)
  {
    using var replay = ReplayFactory.MakeReplay(BooleanReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as BooleanReplay;
    if (replay != null)
    {
      replay.SetBlank(blankPolyBrep);
      replay.SetTool(toolPolyBrep);
      replay.SetBooleanOperation(TranslateFromPoly(operation));
    }

    if (blankPolyBrep == null)
    {
      return HandleNullBlank(toolPolyBrep, operation);
    }
    else if (toolPolyBrep == null)
    {
      return HandleNullTool(blankPolyBrep, operation);
    }

    // Without an explicit tol, the stricter of the two tolerances is used. Both inputs are changed
    // in place, so a caller that passes its own polybreps sees their tolerances reduced.
    var usedTol = tol ?? Math.Min(blankPolyBrep.Tolerance, toolPolyBrep.Tolerance);
    if (DoubleCompare.Greater(blankPolyBrep.Tolerance, usedTol, 1e-10))
      blankPolyBrep.SetTolerance(usedTol, true);
    if (DoubleCompare.Greater(toolPolyBrep.Tolerance, usedTol, 1e-10))
      toolPolyBrep.SetTolerance(usedTol, true);

    IwPolyMerge merge = new IwPolyMerge(blankPolyBrep, toolPolyBrep, usedTol);
    merge.SetImprinting(doImprint);
    merge.ManifoldBoolean(operation, out blankPolyBrep);

    if (blankPolyBrep.IsEmpty())
      return null;

    // Composite polyfaces are disposed even when doCleanup is false. Those are faces created where
    // coplanar faces overlap.
    RemoveCompositeFaces(blankPolyBrep);

    if (doCleanup)
    {
      // Fin faces are removed before the tolerance refresh, so the refresh is applied to the
      // trimmed topology.
      blankPolyBrep.RemoveFinFaces();
      blankPolyBrep.UpdateTolerance(false);
    }

    replay?.SetResult(blankPolyBrep);
    return blankPolyBrep;
  }

  #region SafeBoolean

  /// <summary>
  /// Performs one by one combination of boolean operation between one blank object and list of tool objects.
  /// Convert given list of brep variants to IwBreps or IwPolyBreps, based on blank brep type.
  /// </summary>
  /// <param name="blank">Blank object.</param>
  /// <param name="tools">List of tool objects.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static Brep DoBoolean(Brep blank, List<Brep> tools, IwBooleanOperationType operation, double? tol = null)
  {
    // polyBreps will be the fastest and the most robust, so give priority to them
    if (blank.Is<IwPolyBrep>() && tools.All(tool => tool.Is<IwPolyBrep>()))
    {
      // polyBreps are fast, apply native boolean for each tool
      return DoNativeBoolean(blank, tools, operation, tol);
    }

    var blankBrep = blank.GetRegularBrep(false);
    var toolsBreps = new List<IwBrep>(tools.Count);
    toolsBreps.AddRange(tools.Select(tool => tool.GetRegularBrep(false)));

    // IGBoolean doesn't support combination of open and closed breps. give priority to native boolean
    if (!blankBrep.IsClosed() || toolsBreps.Any(tool => !tool.IsClosed()))
      return DoNativeBoolean(blankBrep, toolsBreps, operation, tol);

    try
    {
      // All tools are passed in one IG call in Region mode. On an exception, the fallback starts
      // again from the original variants, not from the converted IwBreps.
      return blankBrep.Boolean(toolsBreps, operation.ToIG(), IGBooleanMode.Region, tol, _defaultAngleTolRadians, true);
    }
    catch (Exception e)
    {
      QTelemetry.TrackException(QLogLevel.Error, e);

      QLog.LogError()?.Message("IGBoolean failed, applying native boolean.");
      return DoNativeBoolean(blank, tools, operation, tol);
    }
  }

  /// <summary>
  /// Applies SafeBoolean between one blank brep and a list of tool breps. Tries IG boolean with the whole toolset first
  /// when regular breps are involved, otherwise or if it fails, applies the tools one by one.
  /// </summary>
  /// <param name="blank">Blank Brep.</param>
  /// <param name="tools">List of tool breps.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static Brep DoSafeBoolean(Brep blank, List<Brep> tools, IwBooleanOperationType operation, double? tol = null)
  {
    // The whole toolset is tried with IG only when at least one regular brep is involved.
    // Otherwise the code goes straight to the per-tool loop.
    if (blank.Is<IwBrep>() || tools.Any(tool => tool.Is<IwBrep>()))
    {
      var returnBrep = blank.Boolean(tools, operation.ToIG(), IGBooleanMode.Region, tol, _defaultAngleTolRadians);
      // IG reports failure with an empty result rather than an exception on this overload, so a
      // missing value sends the work to the per-tool loop.
      if (returnBrep.HasValue)
        return returnBrep.Value;

      QLog.LogError()?.Message("IGBoolean with toolset failed, trying tool one by one.");
    }

    var smartResult = blank;
    // Each tool is applied to the result of the previous step. With an empty tools list, the blank
    // is returned unchanged.
    foreach (var tool in tools)
      smartResult = DoSafeBoolean(smartResult, tool, operation, tol);

    return smartResult;
  }

  /// <summary>
  /// Applies native boolean operation between one blank brep and list of tool breps
  /// </summary>
  /// <param name="blank">Blank Brep.</param>
  /// <param name="tools">List of tool breps. In center mode, applies operations one by one.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static Brep DoNativeBoolean(Brep blank, List<Brep> tools, IwBooleanOperationType operation, double? tol = null)
  {
    var smartResult = blank;
    foreach (var tool in tools)
      smartResult = DoNativeBoolean(smartResult, tool, operation, tol, doCleanup: true, doImprint: false);

    return smartResult;
  }

  /// <summary>
  /// Applies native boolean operation between one blank brep and list of tool breps
  /// </summary>
  /// <param name="blank">Blank Brep.</param>
  /// <param name="tools">List of tool breps. In center mode, applies operations one by one.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static IwBrep DoNativeBoolean(IwBrep blank, List<IwBrep> tools, IwBooleanOperationType operation, double? tol = null)
  {
    var smartResult = blank;
    foreach (var tool in tools)
      smartResult = DoNativeBoolean(smartResult, tool, operation, tol, doImprint: false, doCleanup: true);

    return smartResult;
  }

  /// <summary>
  /// Unions all the given breps. Applies IG boolean in region mode at once, if fails, applies native boolean one by one.
  /// </summary>
  /// <param name="breps">List of breps to union.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  /// <param name="doCleanup">Do cleanup after Boolean operation.</param>
  public static Brep UnionBreps(IList<Brep> breps, double? tol = null, bool doCleanup = true)
  {
    // An empty list gives an empty Brep, and a single brep is returned as the same instance, with
    // no copy made.
    if (breps.Count == 0)
      return Brep.Empty();

    if (breps.Count == 1)
      return breps[0];

    // try IG boolean
    var returnBrep = IGBooleanExtension.UnionBreps(breps, IGBooleanMode.Region, tol, _defaultAngleTolRadians);
    if (returnBrep.HasValue)
      return returnBrep.Value;
      
    // If fails, try native boolean
    QLog.LogError()?.Message("IGBoolean failed, applying native boolean.");
    // The fallback starts from the caller's first brep, so it can be modified by the in-place
    // tolerance reduction. SafeUnionBreps clones it first to avoid this.
    Brep unionBrep = breps[0];
    for (int i = 1; i < breps.Count; i++)
      unionBrep = DoBoolean(unionBrep, breps[i], IwBooleanOperationType.Union, tol, doCleanup, doImprint: false);

    return unionBrep;
  }

  /// <summary>
  /// Unions all the given breps. Applies IG boolean in region mode, if fails, applies one by one to a copy of the first brep.
  /// </summary>
  /// <param name="breps">List of breps to union.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static Brep SafeUnionBreps(IList<Brep> breps, double? tol = null)
  {
    if (breps.Count == 0)
      return Brep.Empty();

    if (breps.Count == 1)
      return breps[0];

    // try IG boolean
    var returnBrep = IGBooleanExtension.UnionBreps(breps, IGBooleanMode.Region, tol, _defaultAngleTolRadians);
    if (returnBrep.HasValue)
      return returnBrep.Value;

    // If fails, apply safe boolean one by one.
    QLog.LogError()?.Message("IGBoolean failed, applying native boolean.");
    // The first brep is cloned so that the safe per-tool steps cannot change the caller's input.
    Brep unionBrep = breps[0].Clone();
    for (int i = 1; i < breps.Count; i++)
      unionBrep = DoSafeBoolean(unionBrep, breps[i], IwBooleanOperationType.Union, tol);

    return unionBrep;
  }

  /// <summary>
  /// Unions the given list of breps one by one.
  /// </summary>
  /// <param name="breps">List of breps to union.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static IwBrep UnionBreps(List<IwBrep> breps, double? tol = null)
  {
    // The IwBrep overload reports an empty list as null, not as an empty brep.
    if (breps.Count == 0)
      return null;
    else if (breps.Count == 1)
      return breps[0];

    try
    {
      return IGBooleanExtension.UnionBreps(breps, IGBooleanMode.Region, tol, _defaultAngleTolRadians);
    }
    catch (Exception e)
    {
      QTelemetry.TrackException(QLogLevel.Error, e);

      QLog.LogError()?.Message("IGBoolean failed, applying native boolean.");
    }

    // If IG boolean fails, apply native boolean one by one
    var returnBrep = breps[0];
    for (int i = 1; i < breps.Count; i++)
    {
      // The false passed here is doImprint, which keeps this on the IG-first path. Passing true
      // would force the native merge.
      returnBrep = DoBoolean(returnBrep, breps[i], IwBooleanOperationType.Union, tol, false, doCleanup: true);
    }

    return returnBrep;
  }

  /// <summary>
  /// Applies SafeBoolean between Blank object aNd one Tool object.
  /// </summary>
  /// <param name="blank">Blank Variant.</param>
  /// <param name="tool">Tool Variant.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used on Boolean operation explicitly given.</param>
  public static Brep DoSafeBoolean(Brep blank, Brep tool, IwBooleanOperationType operation, double? tol = null)
  {
    // polyBreps will be the fastest and the most robust, so give priority to them
    if (blank.Is<IwPolyBrep>() && tool.Is<IwPolyBrep>() &&
        operation != IwBooleanOperationType.InverseDifference)
    {
      return DoSafeBoolean(blank.Get<IwPolyBrep>(), tool.Get<IwPolyBrep>(), operation.TranslatePoly(), tol);
    }

    // Closedness decides the IG mode. Both closed uses Solid mode, both open uses Region mode, and
    // a mixed pair never reaches IG.
    var isBlankClosed = BrepAnalysis.BrepAnalysis.IsClosed(blank);
    var isToolClosed = BrepAnalysis.BrepAnalysis.IsClosed(tool);

    if (isBlankClosed != isToolClosed)
    {
      // IG Boolean works only with closed breps, otherwise crashes. 
      return DoSafeNativeBoolean(blank.GetRegularBrep(false), tool.GetRegularBrep(false), operation, tol);
    }

    var mode = isBlankClosed
      ? IGBooleanMode.Solid
      : IGBooleanMode.Region;

    var returnBrep = blank.Boolean(tool, operation.ToIG(), mode, tol, _defaultAngleTolRadians);
    if (returnBrep.HasValue)
      return returnBrep.Value;

    QLog.LogError()?.Message("IGBoolean failed, applying native boolean.");
    // The retry on regular breps calls the IwBrep overload. That overload tries IG again in Region
    // mode before it falls back to native.
    return DoSafeBoolean(blank.GetRegularBrep(false), tool.GetRegularBrep(false), operation, tol);
  }

  /// <summary>
  /// Safely apply Boolean on the blank and the tool breps. Applies IG boolean in region mode and, if it fails,
  /// falls back to DoSafeNativeBoolean.
  /// </summary>
  /// <param name="blankBrep">Blank Brep object.</param>
  /// <param name="toolBrep">Tool Brep object.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used for Boolean operation explicitly given.</param>
  public static IwBrep DoSafeBoolean(IwBrep blankBrep, IwBrep toolBrep, IwBooleanOperationType operation, double? tol = null)
  {
    try
    {
      return blankBrep.Boolean(toolBrep, operation.ToIG(), IGBooleanMode.Region, tol, _defaultAngleTolRadians);
    }
    catch (Exception e)
    {
      QTelemetry.TrackException(QLogLevel.Error, e);
      QLog.LogError()?.Message("IGBoolean failed, applying native boolean.");
    }

    return DoSafeNativeBoolean(blankBrep, toolBrep, operation, tol);
  }

  /// <summary>
  /// Safely apply Boolean on the blank and the tool breps with native boolean.
  /// </summary>
  /// <param name="blankBrep">Blank Brep object.</param>
  /// <param name="toolBrep">Tool Brep object.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">Tolerance used for Boolean operation explicitly given.</param>
  public static IwBrep DoSafeNativeBoolean(IwBrep blankBrep, IwBrep toolBrep, IwBooleanOperationType operation, double? tol = null)
  {
    if (blankBrep == null)
    {
      var result = HandleNullBlank(toolBrep, operation);
      if (result == null)
        return null;

      // A pass-through result is copied, so the caller never gets back an input instance.
      return new IwBrep(result);
    }
    else if (toolBrep == null)
    {
      var result = HandleNullTool(blankBrep, operation);
      if (result == null)
        return null;

      return new IwBrep(result);
    }

    // The breps are copied so that the in-place tolerance reduction in DoNativeBoolean leaves the
    // caller's breps untouched. The copies are also kept separate from the retry copies.
    var blank = new IwBrep(blankBrep);
    var tool = new IwBrep(toolBrep);

    try
    {
      var returnBrep = DoNativeBoolean(blank, tool, operation, tol: tol, doImprint: false, doCleanup: true);
      return returnBrep;
    }
    catch
    {
      // First try fails. It often required to retry with a smaller tolerance than the breps' due to tool brep's ScaleAndSetAbsoluteTolerance() call.
      // ScaleAndSetAbsoluteTolerance() will slightly scale object but also set a slightly bigger tolerance(based on fuzz) that expand actual tol.We clone breps because the intersection functions uses the
      // modified tolerances
      var forcedTol = tol ?? Math.Min(blankBrep.Tolerance, toolBrep.Tolerance);
      var blankClone = new IwBrep(blankBrep);
      var toolClone = new IwBrep(toolBrep);
      // The retry uses one tenth of the tolerance. For example, 0.001 becomes 0.0001. The retry
      // itself is not guarded, so a second failure is raised to the caller.
      var smallerTol = 0.1 * forcedTol;

      var returnBrep = DoNativeBoolean(blankClone, toolClone, operation, tol: smallerTol, doImprint: false, doCleanup: true);
      return returnBrep;
    }
  }

  /// <summary>
  /// Safely apply Boolean on the blank and the tool meshBreps from boolean operation between IwPolyBreps.
  /// </summary>
  /// <param name="blankPolyBrep">Blank PolyBrep object.</param>
  /// <param name="toolPolyBrep">Tool PolyBrep object.</param>
  /// <param name="operation">Boolean operation type.</param>
  /// <param name="tol">If tolerance is provided this method shouldn't try to do boolean with different tol value.</param>
  public static IwPolyBrep DoSafeBoolean(IwPolyBrep blankPolyBrep, IwPolyBrep toolPolyBrep, IwPolyBooleanOperationType operation,
    double? tol = null)
  {
    // Try Boolean with given options
    IwPolyBrep result = null;
    if (blankPolyBrep == null)
    {
      result = HandleNullBlank(toolPolyBrep, operation);
      if (result == null)
        return null;

      return new IwPolyBrep(result, true);
    }
    else if (toolPolyBrep == null)
    {
      result = HandleNullTool(blankPolyBrep, operation);
      if (result == null)
        return null;

      return new IwPolyBrep(result, true);
    }

    // The first attempt runs on copies without cleanup. This lets the check below see the raw
    // result, with its fin faces, against the untouched originals.
    var blank = new IwPolyBrep(blankPolyBrep, true);
    var tool = new IwPolyBrep(toolPolyBrep, true);

    try
    {
      result = DoBoolean(blank, tool, operation, tol, doCleanup: false, doImprint: false);
      // An exception or a failed check both fall through to the retry below with an adjusted
      // tolerance.
      if (result.CheckBooleanResult(blankPolyBrep, toolPolyBrep, operation) == BooleanCheckType.OK)
      {
        result?.RemoveFinFaces();
        return result;
      }
    }
    catch
    { }

    var usedTol = tol ?? Math.Min(blankPolyBrep.Tolerance, toolPolyBrep.Tolerance);
    var blankPolyBrepClone = new IwPolyBrep(blankPolyBrep, true);
    var toolPolyBrepClone = new IwPolyBrep(toolPolyBrep, true);
    // The clones' tolerances are recomputed from their geometry, and the lower of the two
    // recomputed values becomes the upper limit for the closest-point search.
    blankPolyBrepClone.UpdateTolerance(true);
    toolPolyBrepClone.UpdateTolerance(true);
    var maxDist = tol ?? Math.Min(blankPolyBrepClone.Tolerance, toolPolyBrepClone.Tolerance);

    // Use the minimum distance between the breps as the boolean tolerance
    using var checkout = ObjectPool.CheckoutList<IwSolution>(4, out var closestPtsSols);
    // The closest-point search is run on the originals, not the clones. Only points closer than 4
    // times maxDist are requested.
    IwPolySolver.PolyBrepPolyBrepSolve(blankPolyBrep, toolPolyBrep, IwSolverOperationType.Minimize,
      IwSolutionRequestedType.All, 4 * maxDist, double.MaxValue, null, closestPtsSols);

    double? newTol = null;
    for (int i = 0; i < closestPtsSols.Count; i++)
    {
      double solDist = closestPtsSols[i].m_vStart.m_dSolutionValue;
      // Near-touching pairs within a quarter of maxDist are ignored, because they are contacts the
      // tolerance already covers. The smallest remaining gap is kept.
      if (solDist <= maxDist * 0.25)
        continue;

      if ((newTol == null) || (solDist < newTol))
        newTol = solDist;
    }

    if (newTol.HasValue)
      maxDist = newTol.Value / 4;

    // maxDist is very low in most cases. it should be bigger than usedTol, otherwise there will be edges/faces that contradictory to tol's meaning. also there may be
    // chance that tol may be very big, which means there is a big gap between faces that is not expected.
    if (maxDist < usedTol)
    {
      // When the derived tolerance is stricter than the original, its result is returned without
      // the check.
      result = DoBoolean(blankPolyBrepClone, toolPolyBrepClone, operation, maxDist, doCleanup: true, doImprint: false);
      return result;
    }
    else
    {
      // Otherwise one tenth of the original tolerance is tried. This result is kept only if it
      // passes the check, and if it fails the method returns null or the earlier failed result.
      maxDist = usedTol * 0.1;
      var retryResult = DoBoolean(blankPolyBrepClone, toolPolyBrepClone, operation, maxDist, doCleanup: true, doImprint: false);
      if (retryResult.CheckBooleanResult(blankPolyBrep, toolPolyBrep, operation) == BooleanCheckType.OK)
        result = retryResult;
    }

    result?.RemoveFinFaces();

    return result;
  }

#endregion

#region Intersections

  /// <summary>
  /// Gets a list with the boundary of the bounded curve of the first face, the boundary of the bounded curved of the second face, and the transversal faces to them.
  /// </summary>
  /// <param name="tol">Intersection tolerance</param>
  /// <param name="angleTol">Tolerance used to merge and split intersection polylines</param>
  public static List<(IwCurve, IwCurve, IwCurve)> IntersectFaces(IwFace firstFace, IwFace secondFace, double tol, double angleTol)
  {
    var intersectCurves = new List<IwCurve>();
    var curvesOnFirst = new List<IwCurve>();
    var curvesOnSecond = new List<IwCurve>();
    firstFace.FaceIntersect(secondFace, tol, angleTol, intersectCurves, curvesOnFirst, curvesOnSecond, null, null, null);
    // The three output lists must line up index by index. Any difference in count makes the result
    // null rather than a partial one.
    if (intersectCurves.Count != curvesOnFirst.Count || intersectCurves.Count != curvesOnSecond.Count)
      return null;

    var intersectiontList = new List<(IwCurve, IwCurve, IwCurve)>();
    for (int i = 0; i < intersectCurves.Count; i++)
    {
      intersectiontList.Add((intersectCurves[i], curvesOnFirst[i], curvesOnSecond[i]));
    }

    return intersectiontList;
  }

  /// <summary>
  /// Gets a list with the boundary of the bounded curve of the first face, the boundary of the bounded curved of the second face, and the transversal faces to them.
  /// </summary>
  /// <param name="tol">Intersection tolerance</param>
  /// <param name="angleTol">Tolerance used to merge and split intersection polylines</param>
  public static List<(IwCurve, IwCurve, IwCurve)> IntersectFaces(IwPolyFace firstFace, IwPolyFace secondFace, double tol, double angleTol)
  {
    using var intersectionCheckout = ObjectPool.CheckoutList<(IwVector3d, IwVector3d)>(256, out var intersectionList);
    firstFace.ComputeFaceFaceIntersectionSegments(secondFace, tol, null, false, intersectionList);

    using var checkout1 = firstFace.GetPooledPlaneFromPolyFace(false, out var plane1);
    using var checkout2 = secondFace.GetPooledPlaneFromPolyFace(false, out var plane2);

    var intersectionSegments = new List<(IwCurve, IwCurve, IwCurve)>(intersectionList.Count);
    foreach (var line in intersectionList)
    {
      var v1 = line.Item1;
      var v2 = line.Item2;

      // The 3D segment has dimension 3 and the parameter segments have dimension 2, so that all
      // three match the tuple layout of the regular-face overload.
      IwCurve segment = IwCurve.CreateLineSegment(3, true, v1, v2);

      // Each 3D endpoint is projected onto each face's plane, which gives parameter-space segments
      // for the first face and for the second.
      plane1.DropPoint(v1, out var params1);
      plane1.DropPoint(v2, out var params2);
      plane2.DropPoint(v1, out var params3);
      plane2.DropPoint(v2, out var params4);
      IwCurve out1 = IwCurve.CreateLineSegment(2, true, (IwVector3d)params1, (IwVector3d)params2);
      IwCurve out2 = IwCurve.CreateLineSegment(2, true, (IwVector3d)params3, (IwVector3d)params4);

      intersectionSegments.Add((segment, out1, out2));
    }

    return intersectionSegments;
  }

  /// <summary>
  /// Intersects two faces of any kind. A polyface paired with a regular face is translated to a regular face first.
  /// </summary>
  /// <param name="tol">Intersection tolerance</param>
  /// <param name="angleTol">Tolerance used to merge and split intersection polylines</param>
  public static List<(IwCurve, IwCurve, IwCurve)> IntersectFaces(Face first, Face second, double tol, double angleTol)
  {
    if (first.Is<IwFace>() && second.Is<IwFace>())
    {
      return IntersectFaces(first.Get<IwFace>(), second.Get<IwFace>(), tol, angleTol);
    }
    else if (first.Is<IwPolyFace>() && second.Is<IwPolyFace>())
    {
      return IntersectFaces(first.Get<IwPolyFace>(), second.Get<IwPolyFace>(), tol, angleTol);
    }

    var polyFace = first.Is<IwPolyFace>() ? first.Get<IwPolyFace>() : second.Get<IwPolyFace>();
    var face = first.Is<IwPolyFace>() ? second.Get<IwFace>() : first.Get<IwFace>();

    var translatedFaces = PolyToBrepTranslation.TranslateToBrep(ObjectsToBrepConvert.ConvertToBrep(polyFace)).GetFaces();
    // The translation has to give exactly one face. Any other count gives null, because the face
    // would not map back to the input face.
    if (translatedFaces.Count != 1)
      return null;

    var polyFace2 = translatedFaces[0];
    // After the swap, the translated face keeps the position of the original poly face, so the
    // tuple order still follows first and second.
    if (first.Is<IwPolyFace>())
      (face, polyFace2) = (polyFace2, face);

    return IntersectFaces(face, polyFace2, tol, angleTol);
  }

  #endregion

#region Imprint && Merge && Import

  /// <summary>
  /// Imprints the list of curves into the brep with the given tolerance.
  /// </summary>
  /// <param name="brep">Base to imprint</param>
  /// <param name="curvesToImrint">Curves to imprint</param>
  /// <param name="tol">Tolerance used for imprint and merge.</param>
  public static Brep Imprint(Brep brep, IEnumerable<IwCurve> curvesToImrint, double tol)
  {
    Brep resultBrep = brep;
    foreach (var curve in curvesToImrint)
    {
      // Convert to brep since the intersection part of the boolean expects both parameters to be of the same type
      var circleBrep = ObjectsToBrepConvert.ConvertToBrep(curve);
      // An intersection with imprint and no cleanup is used only to cut the curve into the brep.
      // The variable name is not tied to circles: any curve is converted.
      resultBrep = DoBoolean(resultBrep, (Brep)circleBrep, IwBooleanOperationType.Intersection, tol, doImprint: true, doCleanup: false);
    }

    return resultBrep;
  }

#endregion



  private static IwBrep HandleNullBlank(IwBrep toolBrep, IwBooleanOperationType operation)
  {
    // With no blank, only union-like operations have a result, and that result is the tool.
    // Difference and intersection give null.
    return operation switch
    {
      IwBooleanOperationType.Intersection or IwBooleanOperationType.Difference => null,
      _ => toolBrep,
    };
  }

  private static IwPolyBrep HandleNullBlank(IwPolyBrep toolPolyBrep, IwPolyBooleanOperationType operation)
  {
    return operation switch
    {
      IwPolyBooleanOperationType.Intersection or IwPolyBooleanOperationType.Difference => null,
      _ => toolPolyBrep,
    };
  }

  private static IwBrep HandleNullTool(IwBrep blankBrep, IwBooleanOperationType operation)
  {
    // With no tool, only intersection and inverse difference give nothing. Every other operation
    // returns the blank.
    return operation == IwBooleanOperationType.Intersection || operation == IwBooleanOperationType.InverseDifference
      ? (IwBrep)null
      : blankBrep;
  }

  private static IwPolyBrep HandleNullTool(IwPolyBrep blankPolyBrep, IwPolyBooleanOperationType operation)
  {
    return operation == IwPolyBooleanOperationType.Intersection ? (IwPolyBrep)null : blankPolyBrep;
  }

  private static void ReduceTolerances(IwBrep brep, double goalTol)
  {
    // The tolerance change and the re-validation are done inside one edit scope.
    using (new IwAObject.EditScoper(brep, false))
    {
      brep.SetTolerance(goalTol, true);
      brep.ValidateAndUpdateTolerances(false, true, null, out _, out _, out _, null);
    }
  }

  /// <summary>
  /// Disposes the composite polyfaces which are created when two same planner faces are overlapped.
  /// </summary>
  /// <param name="polyBrep"></param>
  private static void RemoveCompositeFaces(this IwPolyBrep polyBrep)
  {
    var polyfaces = polyBrep.GetPolyFaces();
    foreach (var polyface in polyfaces)
    {
      if (polyface.CPolyFace != null)
        polyface.CPolyFace.Dispose();
    }
  }

  /// <summary>
  /// Any other value falls back to Merge, so callers must remove InverseDifference before calling,
  /// as both call sites do.
  /// </summary>
  private static IwPolyBooleanOperationType TranslatePoly(this IwBooleanOperationType type)
  {
    // Note that InverseDifference has no poly equivalent
    return type switch
    {
      IwBooleanOperationType.Union => IwPolyBooleanOperationType.Union,
      IwBooleanOperationType.Intersection => IwPolyBooleanOperationType.Intersection,
      IwBooleanOperationType.Difference => IwPolyBooleanOperationType.Difference,
      IwBooleanOperationType.Merge => IwPolyBooleanOperationType.Merge,
      IwBooleanOperationType.PartialMerge => IwPolyBooleanOperationType.PartialMerge,
      _ => IwPolyBooleanOperationType.Merge
    };
  }

  private static IwBooleanOperationType TranslateFromPoly(this IwPolyBooleanOperationType type)
  {
    // Note that IwPolyBooleanOperationType.Difference is not invertable through this translation, use GetRegularBrep to perform Inverse Difference
    return type switch
    {
      IwPolyBooleanOperationType.Union => IwBooleanOperationType.Union,
      IwPolyBooleanOperationType.Intersection => IwBooleanOperationType.Intersection,
      IwPolyBooleanOperationType.Difference => IwBooleanOperationType.Difference,
      IwPolyBooleanOperationType.Merge => IwBooleanOperationType.Merge,
      IwPolyBooleanOperationType.PartialMerge => IwBooleanOperationType.PartialMerge,
      _ => IwBooleanOperationType.Merge
    };
  }

  private enum BooleanCheckType
  {
    OK,
    InvalidNull,
    OpenEdges,
    CoincidentFaces
  }

  private static BooleanCheckType CheckBooleanResult(this IwPolyBrep result, IwPolyBrep blank, IwPolyBrep tool, IwPolyBooleanOperationType operation)
  {
    // Result null checks
    if (result == null)
    {
      // A null result is accepted when both inputs were null. It is also accepted for a difference
      // whose blank's bounding box lies within the tool's, and always for an intersection.
      if (blank == null && tool == null)
        return BooleanCheckType.OK;

      switch (operation)
      {
        case IwPolyBooleanOperationType.Difference:
          var blankExtent = blank.CalculateBoundingBox(true);
          var toolExtent = tool.CalculateBoundingBox(true);
          if (blankExtent == null || toolExtent == null || !blankExtent.Value.IsContainedBy(toolExtent.Value, 1e-10))
            return BooleanCheckType.InvalidNull;

          return BooleanCheckType.OK;
        case IwPolyBooleanOperationType.Union:
        case IwPolyBooleanOperationType.Merge:
        case IwPolyBooleanOperationType.PartialMerge:
          return BooleanCheckType.InvalidNull;
        case IwPolyBooleanOperationType.Intersection:
        default:
          return BooleanCheckType.OK;
      }
    }

    //  If result has open edges but neither blank nor tool has it, report open edges
    if (result.EnumerateLaminaEdges().Any() &&
        !blank.EnumerateLaminaEdges().Any() &&
        !tool.EnumerateLaminaEdges().Any())
    {
      return BooleanCheckType.OpenEdges;
    }

    // Check for coincident faces at complex regions were at least 3 faces lid
    var checkedEdges = new HashSet<IwPolyEdge>();
    // Non-manifold edges are grouped by radial set. Adding every radial to the set means each
    // group is checked only once.
    foreach (var radial in result.EnumerateEdges().Where(e => !e.IsManifold()))
    {
      if (!checkedEdges.Add(radial))
        continue;

      var firstPlane = radial.PolyFace;
      // This Where call adds to the set while it is being enumerated, so later radials are marked
      // as checked as soon as they are visited.
      var otherRadials = radial.EnumerateAllRadials().Where(r => checkedEdges.Add(r));
      foreach (var otherRadial in otherRadials)
      {
        // Check for coincident faces
        otherRadial.PolyFace.CoincidenceCheck(
          firstPlane,
          Math.Max(firstPlane.Tolerance, otherRadial.PolyFace.Tolerance),
          out var coincide);

        if (coincide)
          return BooleanCheckType.CoincidentFaces;
      }
    }

    return BooleanCheckType.OK;
  }
}
