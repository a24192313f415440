using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// <para> A work control is the means by which scheduling may be done for planned work of a project. The subtypes of work control which may be specified include IfcWorkSchedule, IfcWorkPlan and IfcWorkTask. </para>
  /// <para> Each work control may have a number of different scheduling dates defined, such as the creation date and the scheduled times of duration, total float, start times and finish times. </para>
  /// <para> Each work control may be based upon a work calendar schedule, allowing one work calendar schedule to apply to one or more plans, schedules or tasks. Alternatively, a work control may have its time periods directly defined, such as the start and finish date. A work control may be based both upon a work calendar, such as required for manufacturing work series, and have a defined start or finish time, such as when required for program of construction works. </para>
  /// </summary>
  /// <remarks>
  /// <para>NOTE For additional guidance on the work control see ISO 10303-240:2014, section A, and of the Schedule module in UN/CEFACT modeling method (Unified Modeling Language, UML).</para>
  /// </remarks>
  public abstract class IfcWorkControl : IfcControl {

    /// <summary>
    /// <para>Date and time at which the work control was created.</para>
    /// </summary>
    public readonly Entry<IfcId> CreationDate;

    /// <summary>
    /// <para>References to the actors or resources who created the work control.</para>
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Creators;

    /// <summary>
    /// <para>A designation of the purpose for which the work control was created.</para>
    /// </summary>
    public readonly Entry<IfcId> Purpose;

    /// <summary>
    /// <para>Scheduled duration for the work control.|NOTE  The duration is a period, such as 3D, 5W, 9M, which are respectively 3 days, 5 weeks and 9 months. In US culture this is usually specified where used as 3 D, 5 W, 9 M. </para>
    /// <para>NOTE  IfcDuration applies the measurement of time in the gregorian calendar. All time units used except for the second are as defined at https://en.wikipedia.org/wiki/Leap_year, where D is day, W is week, M is month and Y is year.</para>
    /// </summary>
    public readonly Entry<IfcId> Duration;

    /// <summary>
    /// <para>Scheduled float, being the difference between the duration recorded when work was scheduled and the estimated or actual duration having actual work performance history taken into account.|NOTE  The total float is a period, such as 3D, 5W, 9M, which are respectively 3 days, 5 weeks and 9 months. In US culture this is usually specified where used as 3 D, 5 W, 9 M. </para>
    /// <para>NOTE  IfcDuration applies the measurement of time in the gregorian calendar. All time units used except for the second are as defined at https://en.wikipedia.org/wiki/Leap_year, where D is day, W is week, M is month and Y is year.</para>
    /// </summary>
    public readonly Entry<IfcId> TotalFloat;

    /// <summary>
    /// <para>Scheduled start time for the work control.</para>
    /// </summary>
    public readonly Entry<IfcId> StartTime;

    /// <summary>
    /// <para>Scheduled finish time for the work control.</para>
    /// </summary>
    public readonly Entry<IfcId> FinishTime;

    /// <summary>
    /// This base constructor only stores fields. The concrete subtype supplies the content hash and
    /// is responsible for registering itself in the database.
    /// </summary>
    protected IfcWorkControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash) {
      CreationDate = creationDate_7;
      Creators = creators_8;
      Purpose = purpose_9;
      Duration = duration_10;
      TotalFloat = totalFloat_11;
      StartTime = startTime_12;
      FinishTime = finishTime_13;
    }
    /// <summary>
    /// Lists the base references, then every set reference among the scheduling attributes. Null
    /// ids and unset entries are skipped, so callers only get ids that can be resolved.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if (CreationDate.Data == DataEntry.Value && !CreationDate.Value.IsNull) yield return CreationDate.Value;
      // The creators set is walked element by element. A null collection, or null ids inside it,
      // are skipped rather than reported.
      if (Creators.Data == DataEntry.Value && Creators.Value != null) {
        foreach (var id in Creators.Value.Where(id => !id.IsNull))
          yield return id;
      }
      if (Purpose.Data == DataEntry.Value && !Purpose.Value.IsNull) yield return Purpose.Value;
      if (Duration.Data == DataEntry.Value && !Duration.Value.IsNull) yield return Duration.Value;
      if (TotalFloat.Data == DataEntry.Value && !TotalFloat.Value.IsNull) yield return TotalFloat.Value;
      if (StartTime.Data == DataEntry.Value && !StartTime.Value.IsNull) yield return StartTime.Value;
      if (FinishTime.Data == DataEntry.Value && !FinishTime.Value.IsNull) yield return FinishTime.Value;
    }
  }
}
