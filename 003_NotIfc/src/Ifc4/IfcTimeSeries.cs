/*
 * Abstract base holding the attributes shared by time series entities. It has eight entries: six
 * references by id and two enumerations. A subclass passes all eight plus a content hash to the
 * protected constructor, which only stores them. ReferencedIfcIds reports the id-valued entries.
 * HasExternalReference finds external reference relationships whose related objects include this
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public abstract class IfcTimeSeries : IfcBase, IIfcMetricValueSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
  {
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcId> StartTime;
    public readonly Entry<IfcId> EndTime;
    public readonly Entry<IfcTimeSeriesDataTypeEnum> TimeSeriesDataType;
    public readonly Entry<IfcDataOriginEnum> DataOrigin;
    public readonly Entry<IfcId> UserDefinedDataOrigin;
    public readonly Entry<IfcId> Unit;

    /// <summary>
    /// Stores the values only. This constructor neither computes the hash nor registers with the
    /// database.
    /// </summary>
    protected IfcTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, uint contentHash) : base(database, id, contentHash)
    {
      this.Name = name_1;
      this.Description = description_2;
      this.StartTime = startTime_3;
      this.EndTime = endTime_4;
      this.TimeSeriesDataType = timeSeriesDataType_5;
      this.DataOrigin = dataOrigin_6;
      this.UserDefinedDataOrigin = userDefinedDataOrigin_7;
      this.Unit = unit_8;
    }

    /// <summary>
    /// The two enumeration entries are skipped because they are not references. Every other entry
    /// yields only when it holds a non-null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value) { var x = Name.Value; if (!x.IsNull) yield return Name.Value; }
      if (Description.Data == DataEntry.Value) { var x = Description.Value; if (!x.IsNull) yield return Description.Value; }
      if (StartTime.Data == DataEntry.Value) { var x = StartTime.Value; if (!x.IsNull) yield return StartTime.Value; }
      if (EndTime.Data == DataEntry.Value) { var x = EndTime.Value; if (!x.IsNull) yield return EndTime.Value; }
      if (UserDefinedDataOrigin.Data == DataEntry.Value) { var x = UserDefinedDataOrigin.Value; if (!x.IsNull) yield return UserDefinedDataOrigin.Value; }
      if (Unit.Data == DataEntry.Value) { var x = Unit.Value; if (!x.IsNull) yield return Unit.Value; }
    }

    public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference
    {
    get {
      // Scans every IfcExternalReferenceRelationship in Database on each access. It keeps those
      // whose RelatedResourceObjects holds a value that contains this IfcId. The query is lazy, so
      // it reflects the database at enumeration time.
      return Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).
        Select(x => (IfcExternalReferenceRelationship)x).Where(x => ((x.RelatedResourceObjects.Data == DataEntry.Value) && (x.RelatedResourceObjects.Value != null) && x.RelatedResourceObjects.Value.Contains(IfcId)));
    }
    }
  }

}
