using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {

  /// <summary>
  /// <para> A work calendar is the description of a pattern of work which may be allocated to an agent (resource or actor), a work schedule or work plan. </para>
  /// <para> A set of working and exceptional working times may be specified for a calendar, these may be recurring patterns of when work shall be carried out or are not carried out.  The working times are generally used to describe the patterns of work that are scheduled to be carried out. The exception times are generally used to define the patterns of time when the work is not scheduled to be carried out. </para>
  /// <para> The work calendar can be utilized for defining the availability of an agent for work or defining the times during which a work schedule, or work plan is available for execution. For example, a work schedule could include its working times defined as being work weeks from Monday through to Friday, and the corresponding exception times defined as Saturdays and Sundays, such that when activities are allocated to this work schedule, then the intention is that work would be scheduled to occur within the working times, and not within the exception times. </para>
  /// <para>NOTE Examples of work calendars based upon general rules defined by local culture or government are provided in the ISO 10303-49 schema. An example work calendar would be the Sunday through Thursday work week of a number of Arabic speaking cultures, where the work week stretches across 5 days with the weekend being Friday and Saturday.</para>
  /// </summary>
  /// <remarks>
  /// <para> In a work calendar constructed of recurring time periods, a work time may be from 10 pm to 6 am, and the period of the work time be daily allowing the definition of a night shift. An exception time period could be Saturday through Sunday, to provide for this period being excluded from the recurring time. In this case the combination of the working times, with daily recurrence, and the excepted times from Saturday to Sunday, would define that the work calendar was Monday through Friday, with an overnight shift of 10 pm through 6 am. </para>
  /// <para>NOTE For additional guidance on the work calendar see ISO 10303-240:2014, Uses of the Schedule Resource Work Calendar, section A, and of the Cost Resource Manage Resource Availability and Use in UN/CEFACT modeling method (Unified Modeling Language, UML).</para>
  /// </remarks>
  public sealed class IfcWorkCalendar : IfcControl {

    /// <summary>
    /// <para>The recurring instance of what is done during working times. The working times are generally implemented over which activities this calendar is scheduled to occur. They may be overwritten by corresponding exception times. The model provides for the working times to have a beginning and/or end, or have a duration or have no duration at all. A working time with no duration allows for a work calendar to have breakout points where activities may be allocated. This means that activities may only follow along from the end of the working time. More complex working calendars may be constructed by having a set of IfcWorkTimes based upon different time patterns. The text item allows for general instructions about the work to be done.</para>
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> WorkingTimes;

    /// <summary>
    /// <para>The recurring instance of what is not done during exceptional times. The exceptional times are generally defined over time periods when activities are not scheduled to occur. They override corresponding working times. The model provides for the exceptional times to have a beginning and/or end, or have a duration or have no duration at all. An exceptional time with no duration allows for a work calendar to have breakout points may be allocated. This means that activities may only follow along from the end of the exceptional time. More complex work calendars may be constructed by having a set of IfcWorkTimes based upon different time patterns. The text item allows for general instructions about the work to be done.</para>
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> ExceptionTimes;

    /// <summary>
    /// <para>Specifies whether the work calendar applies to working or not working time periods.</para>
    /// </summary>
    public readonly Entry<IfcWorkCalendarTypeEnum> PredefinedType;

    public override IfcClassId ClassId() {
      return IfcClassId.IfcWorkCalendar;
    }

    /// <summary>
    /// Builds a calendar and registers it in the database. The content hash is computed here from
    /// the attributes from Name onward, so GlobalId and OwnerHistory never affect it.
    /// </summary>
    public IfcWorkCalendar(
        IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9
    ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9)
    ) {
      // Registration happens only after the fields are set through the private constructor, so the
      // database never sees a half-built entity.
      AddToDatabase();
    }

    /// <summary>
    /// This constructor sets fields but never calls AddToDatabase. It receives an already computed
    /// content hash from the public constructor.
    /// </summary>
    private IfcWorkCalendar(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash) {
      WorkingTimes = workingTimes_7;
      ExceptionTimes = exceptionTimes_8;
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Creates a new calendar under the next free id, one above the current maximum. A guid that is
    /// already present makes it throw instead of adding a duplicate.
    /// </summary>
    public static IfcWorkCalendar Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9) {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception("IfcWorkCalendar.Spawn : database already contains guid "+globalId_1.IfcGuid);
      return new IfcWorkCalendar(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9);
    }

    /// <summary>
    /// Parses one record's attribute strings, where index 0 holds the global id and indices 1 to 8
    /// hold the remaining attributes in schema order. A missing or unparsable attribute is read as
    /// "$" or replaced by a null entry and reported. The entity is still built and added, with
    /// success set to false.
    /// </summary>
    public static (bool,IfcBase) TryWorkCalendarFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var success = true;
      string str;
      // A record with too few attributes falls back to "$", which is treated as an unset value
      // rather than an error.
      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+str);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> identification_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+str);
        identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> workingTimes_7)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+str);
        // A failed set falls back to the shared empty collection rather than null, so later
        // readers of Value never see a null collection from this path.
        workingTimes_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+str);
        exceptionTimes_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcWorkCalendarTypeEnum> predefinedType_9)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcWorkCalendar "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum> from "+str);
        // The enum fallback is tagged Null, so the NULL member is never hashed as a value.
        predefinedType_9 = new Entry<IfcWorkCalendarTypeEnum>(DataEntry.Null, IfcWorkCalendarTypeEnum.NULL);
      }
      return (success, new IfcWorkCalendar(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9));
    }

    /// <summary>
    /// Writes the record in the exchange text format, with attributes in the same order that
    /// TryWorkCalendarFromIfcString reads them. The select-typed attributes are written through the
    /// database so their referenced value can be written inline.
    /// </summary>
    public override string ToString() {
      return
        ImportIO.ToIfcString(IfcId)+"= IFCWORKCALENDAR("+
        global::ImportIO.ToIfcString(GlobalId)+","+
        ImportIO.ToIfcString(OwnerHistory)+","+
        ImportIO.SelectToIfcString(Name, Database)+","+
        ImportIO.SelectToIfcString(Description, Database)+","+
        ImportIO.SelectToIfcString(ObjectType, Database)+","+
        ImportIO.SelectToIfcString(Identification, Database)+","+
        ImportIO.ToIfcString(WorkingTimes)+","+
        ImportIO.ToIfcString(ExceptionTimes)+","+
        ImportIO.ToIfcString(PredefinedType)+");";
    }

    /// <summary>
    /// Lists the base references, then every non-null id in both time sets. Sets that are unset or
    /// null add nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if (WorkingTimes.Data == DataEntry.Value && WorkingTimes.Value != null) {
        foreach (var id in WorkingTimes.Value.Where(id => !id.IsNull))
          yield return id;
      }
      if (ExceptionTimes.Data == DataEntry.Value && ExceptionTimes.Value != null) {
        foreach (var id in ExceptionTimes.Value.Where(id => !id.IsNull))
          yield return id;
      }
    }

    /// <summary>
    /// Recreates this calendar in another database, with every reference remapped through the map.
    /// GlobalId and PredefinedType carry no ids, so they are copied unchanged. The map must already
    /// hold, or be able to produce, the target ids.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var thisId = SharedExtensions.IfcIdCopy(IfcId, map);
      var OwnerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var Name_3 = ImportExtensions.IfcIdCopy(Name, map);
      var Description_4 = ImportExtensions.IfcIdCopy(Description, map);
      var ObjectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
      var Identification_6 = ImportExtensions.IfcIdCopy(Identification, map);
      var WorkingTimes_7 = ImportExtensions.IfcIdCopy(WorkingTimes, map);
      var ExceptionTimes_8 = ImportExtensions.IfcIdCopy(ExceptionTimes, map);
      new IfcWorkCalendar(other, thisId, GlobalId, OwnerHistory_2, Name_3, Description_4, ObjectType_5, Identification_6, WorkingTimes_7, ExceptionTimes_8, PredefinedType);
    }

    /// <summary>
    /// This is the same as SameContent, plus an identical GlobalId and OwnerHistory.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item is IfcWorkCalendar castItem) {
        if (GlobalId != castItem.GlobalId) return false;
        if (OwnerHistory != castItem.OwnerHistory) return false;
        return SameContent(castItem);
      }
      return false;
    }

    /// <summary>
    /// Compares attributes without the identity fields. The two time sets are compared as sets, so
    /// element order should not decide the result.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcWorkCalendar castItem) {
        if (Name != castItem.Name) return false;
        if (Description != castItem.Description) return false;
        if (ObjectType != castItem.ObjectType) return false;
        if (Identification != castItem.Identification) return false;
        if (!ImportExtensions.ContentEqualsExpressSet(WorkingTimes, castItem.WorkingTimes)) return false;
        if (!ImportExtensions.ContentEqualsExpressSet(ExceptionTimes, castItem.ExceptionTimes)) return false;
        if (PredefinedType != castItem.PredefinedType) return false;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Hashes the same attributes that SameContent compares, in a fixed order. Reordering or
    /// dropping any step changes every stored hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9) {
      var crc = new Crc32();
      // Name
      ImportIO.Add(crc, name_3);
      // Description
      ImportIO.Add(crc, description_4);
      // ObjectType
      ImportIO.Add(crc, objectType_5);
      // Identification
      ImportIO.Add(crc, identification_6);
      // WorkingTimes
      ImportExtensions.AddExpressSet(crc, workingTimes_7);
      // ExceptionTimes
      ImportExtensions.AddExpressSet(crc, exceptionTimes_8);
      // PredefinedType
      crc.Add((byte)predefinedType_9.Data);
      // The state byte is always added, but the enum value is added only when one is present. This
      // keeps an unset type distinct from any real value.
      if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
      return crc.Inverse;
    }
    /// <summary>
    /// A calendar attaches to no other entity as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Hashes content by following references into the database, so equal structures in different
    /// databases, with different ids, hash alike. GlobalId and OwnerHistory are left out, matching
    /// DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();
      // Name
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
      // Description
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
      // ObjectType
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
      // Identification
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Identification, addOns);
      // WorkingTimes
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, WorkingTimes, addOns);
      // ExceptionTimes
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, ExceptionTimes, addOns);
      // PredefinedType
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      // AddOns
      var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var valueThisAddOns) ? valueThisAddOns : null;
      // The add-ons attached to this calendar are folded in as one set hash. A calendar with no
      // add-on entry hashes that part as an empty set.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// This is the deep counterpart of SameContent. Each side resolves its references in its own
    /// database and its own add-on map, and the two sides' add-on sets must match as well.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcWorkCalendar castItem)) return false;
      // Name
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)castItem.Database, castItem.Name, itemAddOns)) return false;
      // Description
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)castItem.Database, castItem.Description, itemAddOns)) return false;
      // ObjectType
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)castItem.Database, castItem.ObjectType, itemAddOns)) return false;
      // Identification
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Identification, thisAddOns, (IfcDataStorage)castItem.Database, castItem.Identification, itemAddOns)) return false;
      // WorkingTimes
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, WorkingTimes, thisAddOns, castItem.Database, castItem.WorkingTimes, itemAddOns)) return false;
      // ExceptionTimes
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, ExceptionTimes, thisAddOns, castItem.Database, castItem.ExceptionTimes, itemAddOns)) return false;
      // PredefinedType
      if (PredefinedType != castItem.PredefinedType) return false;
      // AddOns
      var thisAddOnsL = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var valueThisAddOns) ? valueThisAddOns : null;
      // Each side looks up its own add-ons under its own id, because ids differ between databases.
      var itemAddOnsL = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out var valueItemAddOns) ? valueItemAddOns : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsL, thisAddOns, castItem.Database, itemAddOnsL, itemAddOns, true)) return false;
      return true;
    }
  }
}
