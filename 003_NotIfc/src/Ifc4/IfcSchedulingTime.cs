/*
 * Abstract base for records carrying a name, a data-origin enum and a user-defined data origin,
 * reporting the two id-valued fields as references.
 */
using Obtevia;
using System.Collections.Generic;
namespace NotIfc.Ifc4
{
	public abstract class IfcSchedulingTime : IfcBase
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcDataOriginEnum> DataOrigin;
		public readonly Entry<IfcId> UserDefinedDataOrigin;
		protected IfcSchedulingTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, uint contentHash)
			: base(database, id, contentHash)
		{
			Name = name_1;
			DataOrigin = dataOrigin_2;
			UserDefinedDataOrigin = userDefinedDataOrigin_3;
		}
		#region references
		/// <summary>
		/// Yields an id only when the entry holds a value and that id is not null. DataOrigin is
		/// skipped because it holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (Name.Data == DataEntry.Value) {
				if (!Name.Value.IsNull)
					yield return Name.Value;
			}
			if (UserDefinedDataOrigin.Data == DataEntry.Value) {
				if (!UserDefinedDataOrigin.Value.IsNull)
					yield return UserDefinedDataOrigin.Value;
			}
		}
		#endregion
	}
}
