/*
 * Abstract base that holds the name and data-origin attributes shared by scheduling-time records
 * and passes the id and content hash on to IfcBase.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcSchedulingTime : IfcBase
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcDataOriginEnum> DataOrigin;
		public readonly Entry<IfcId> UserDefinedDataOrigin;

		protected IfcSchedulingTime(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> name_1, 
			Entry<IfcDataOriginEnum> dataOrigin_2, 
			Entry<IfcId> userDefinedDataOrigin_3, 
			uint contentHash) : base (database, id, contentHash)
		{
			Name = name_1;
			DataOrigin = dataOrigin_2;
			UserDefinedDataOrigin = userDefinedDataOrigin_3;
		}

		/// <summary>
		/// Yields only references that are set and non-null; DataOrigin is an enum and holds none.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if(Name.Data == DataEntry.Value && !Name.Value.IsNull)
				yield return Name.Value;
			if(UserDefinedDataOrigin.Data == DataEntry.Value && !UserDefinedDataOrigin.Value.IsNull)
				yield return UserDefinedDataOrigin.Value;
		}
	}
}
