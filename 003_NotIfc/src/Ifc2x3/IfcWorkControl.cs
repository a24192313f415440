/*
 * Serves as the base for work control records, storing ten attributes on top of the control fields
 * and reporting which of them refer to other objects. The constructor takes a content hash
 * precomputed by the subclass and passes it to the base constructor along with the inherited
 * fields. ReferencedIfcIds extends the base list lazily.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	// ENTITY IfcWorkControl, ABSTRACT SUPERTYPE OF (IfcWorkPlan,IfcWorkSchedule)
	public abstract class IfcWorkControl : IfcControl
	{
		public readonly Entry<IfcId> Identifier;
		public readonly Entry<IfcId> CreationDate;
		public readonly Entry<ReadOnlyCollection<IfcId>> Creators;
		public readonly Entry<IfcId> Purpose;
		/// <summary>
		/// Duration and TotalFloat are plain numbers and WorkControlType is an enum, so
		/// ReferencedIfcIds skips these three.
		/// </summary>
		public readonly Entry<double> Duration;
		public readonly Entry<double> TotalFloat;
		public readonly Entry<IfcId> StartTime;
		public readonly Entry<IfcId> FinishTime;
		public readonly Entry<IfcWorkControlTypeEnum> WorkControlType;
		public readonly Entry<IfcId> UserDefinedControlType;
		// SUCCESSOR OF IfcControl
		protected IfcWorkControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15, uint contentHash)
			:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			Identifier = identifier_6;
			CreationDate = creationDate_7;
			Creators = creators_8;
			Purpose = purpose_9;
			Duration = duration_10;
			TotalFloat = totalFloat_11;
			StartTime = startTime_12;
			FinishTime = finishTime_13;
			WorkControlType = workControlType_14;
			UserDefinedControlType = userDefinedControlType_15;
		}
		/// <summary>
		/// Yields the base ids first, then each id-valued field in declaration order, skipping
		/// entries whose state is not Value and ids that are null. As an iterator, it reads the
		/// fields only while being enumerated.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
			if ((Identifier.Data == DataEntry.Value) && !Identifier.Value.IsNull) yield return Identifier.Value;
			if ((CreationDate.Data == DataEntry.Value) && !CreationDate.Value.IsNull) yield return CreationDate.Value;
			// Creators is filtered element by element, so a list holding null ids still yields its
			// non-null ones, and a null collection yields nothing.
			if ((Creators.Data == DataEntry.Value) && (Creators.Value != null)) foreach (IfcId id in Creators.Value.Where(id => !id.IsNull)) yield return id;
			if ((Purpose.Data == DataEntry.Value) && !Purpose.Value.IsNull) yield return Purpose.Value;
			if ((StartTime.Data == DataEntry.Value) && !StartTime.Value.IsNull) yield return StartTime.Value;
			if ((FinishTime.Data == DataEntry.Value) && !FinishTime.Value.IsNull) yield return FinishTime.Value;
			if ((UserDefinedControlType.Data == DataEntry.Value) && !UserDefinedControlType.Value.IsNull) yield return UserDefinedControlType.Value;
		}
	}
}
