/*
 * Abstract control entity that extends IfcControl with references to a creation date, up to the
 * range-noted creators set, a purpose, a duration, a total float, and start and finish times. Here
 * it only stores these entries and reports them as referenced ids, in addition to those of its
 * base.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifckernel/lexical/ifcworkcontrol.htm"/>
	/// <seealso cref="IfcControl"/>
	public abstract class IfcWorkControl : IfcControl
	{
		/// <range>Any(.)</range>
		public readonly Entry<IfcId> CreationDate;
		/// <range>[0:3]</range>
		public readonly Entry<ReadOnlyCollection<IfcId>> Creators;
		/// <range>Any(.)</range>
		public readonly Entry<IfcId> Purpose;
		/// <range>Any(.)</range>
		public readonly Entry<IfcId> Duration;
		/// <range>Any(.)</range>
		public readonly Entry<IfcId> TotalFloat;
		/// <range>Any(.)</range>
		public readonly Entry<IfcId> StartTime;
		/// <range>Any(.)</range>
		public readonly Entry<IfcId> FinishTime;

		/// <summary>
		/// The content hash comes from the caller, and this constructor does not register the
		/// object in the database.
		/// </summary>
		protected IfcWorkControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
		{
			CreationDate = creationDate_7;
			Creators = creators_8;
			Purpose = purpose_9;
			Duration = duration_10;
			TotalFloat = totalFloat_11;
			StartTime = startTime_12;
			FinishTime = finishTime_13;
		}

		/// <summary>
		/// Yields the inherited references, then each attribute entry that holds a Value with a
		/// non-Null id, including every non-Null member of Creators. Unset or derived entries add
		/// nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
			if (CreationDate.Data == DataEntry.Value && !CreationDate.Value.IsNull)
				yield return CreationDate.Value;
			if (Creators.Data == DataEntry.Value && Creators.Value != null)
				foreach (var item in Creators.Value.Where(id => !id.IsNull))
					yield return item;
			if (Purpose.Data == DataEntry.Value && !Purpose.Value.IsNull)
				yield return Purpose.Value;
			if (Duration.Data == DataEntry.Value && !Duration.Value.IsNull)
				yield return Duration.Value;
			if (TotalFloat.Data == DataEntry.Value && !TotalFloat.Value.IsNull)
				yield return TotalFloat.Value;
			if (StartTime.Data == DataEntry.Value && !StartTime.Value.IsNull)
				yield return StartTime.Value;
			if (FinishTime.Data == DataEntry.Value && !FinishTime.Value.IsNull)
				yield return FinishTime.Value;
		}
	}
}
