using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591
#pragma warning disable 612

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <p>
    /// <b>IfcTimeSeries</b>
    /// </p>
    /// <p>
    /// <b>Semantic Definition:</b>
    /// </p>
    /// <p>
    /// The IfcTimeSeries is a general purpose container type for temporal data. It may be used as an aggregator for specialized time series data, such as total energy consumption or pressure variation.
    ///
    /// For IfcTimeSeries that does not own the values, the actual values can be provided by referencing an external system that contains the actual values, using the IfcExternalReferenceRelationship with the RelatedResourceObjects in combination with the IfcExternalReference.
    /// </p>
    /// <p>
    /// <b>Attribute Definitions:</b>
    /// </p>
    /// <p>
    /// Name: The user defined name for the time series, for human interaction.
    /// Description: Optional description, provides further information about the instance.
    /// StartTime: Starting value of the time series in the time axis, if the TimeSeries is continuous.
    /// EndTime: If TimeSeries is continuous, Ending value of the time series in the time axis.
    /// TimeSeriesDataType: Defines whether the time series is a discretely specified collection of values, say each one hour, or continuous specification of values over the entire period of the time series.
    /// DataOrigin: Defines whether the metric values are captured, manually generated, computed by simulation or from analysis processes.
    /// UserDefinedDataOrigin: If the data origin is user defined, then this attribute provides the value.
    /// Unit: Defines the unit of the values based upon the metric currently selected.
    /// </p>
    /// </summary>
    public abstract class IfcTimeSeries : IfcBase, IIfcMetricValueSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
    {
        #region Attributes
        /// <summary>
        /// The user defined name for the time series, for human interaction.
        /// </summary>
        public readonly Entry<IfcId> Name;
        /// <summary>
        /// Optional description, provides further information about the instance.
        /// </summary>
        public readonly Entry<IfcId> Description;
        /// <summary>
        /// Starting value of the time series in the time axis, if the TimeSeries is continuous.
        /// </summary>
        public readonly Entry<IfcId> StartTime;
        /// <summary>
        /// If TimeSeries is continuous, Ending value of the time series in the time axis.
        /// </summary>
        public readonly Entry<IfcId> EndTime;
        /// <summary>
        /// Defines whether the time series is a discretely specified collection of values, say each one hour, or continuous specification of values over the entire period of the time series.
        /// </summary>
        public readonly Entry<IfcTimeSeriesDataTypeEnum> TimeSeriesDataType;
        /// <summary>
        /// Defines whether the metric values are captured, manually generated, computed by simulation or from analysis processes.
        /// </summary>
        public readonly Entry<IfcDataOriginEnum> DataOrigin;
        /// <summary>
        /// If the data origin is user defined, then this attribute provides the value.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedDataOrigin;
        /// <summary>
        /// Defines the unit of the values based upon the metric currently selected.
        /// </summary>
        public readonly Entry<IfcId> Unit;
        #endregion

        #region IfcBase
        /// <summary>
        /// Derived series supply their own content hash, which must cover these eight attributes as
        /// well as their own.
        /// </summary>
        protected IfcTimeSeries(IfcDatabase database, IfcId id
            ,Entry<IfcId> name_1
            ,Entry<IfcId> description_2
            ,Entry<IfcId> startTime_3
            ,Entry<IfcId> endTime_4
            ,Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5
            ,Entry<IfcDataOriginEnum> dataOrigin_6
            ,Entry<IfcId> userDefinedDataOrigin_7
            ,Entry<IfcId> unit_8
            , uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            StartTime = startTime_3;
            EndTime = endTime_4;
            TimeSeriesDataType = timeSeriesDataType_5;
            DataOrigin = dataOrigin_6;
            UserDefinedDataOrigin = userDefinedDataOrigin_7;
            Unit = unit_8;
        }

        /// <summary>
        /// Get all the references to other IfcEntity
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only entity references are reported; the two enum attributes hold no ids and are
            // skipped. Unset or null entries are left out.
            if (Name.Data == DataEntry.Value)
            {
                var item = Name.Value;
                if (!item.IsNull)
                    yield return Name.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var item = Description.Value;
                if (!item.IsNull)
                    yield return Description.Value;
            }
            if (StartTime.Data == DataEntry.Value)
            {
                var item = StartTime.Value;
                if (!item.IsNull)
                    yield return StartTime.Value;
            }
            if (EndTime.Data == DataEntry.Value)
            {
                var item = EndTime.Value;
                if (!item.IsNull)
                    yield return EndTime.Value;
            }
            if (UserDefinedDataOrigin.Data == DataEntry.Value)
            {
                var item = UserDefinedDataOrigin.Value;
                if (!item.IsNull)
                    yield return UserDefinedDataOrigin.Value;
            }
            if (Unit.Data == DataEntry.Value)
            {
                var item = Unit.Value;
                if (!item.IsNull)
                    yield return Unit.Value;
            }
        }
        #endregion

        #region Inverse
        /// <summary>
        /// Inverse: Reference to an external system that contains the actual values of the time series.
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value is object && x.RelatedResourceObjects.Value.Contains(IfcId));
        #endregion
    }
}
