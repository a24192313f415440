/*
 * Abstract base for load entities; it stores an optional Name reference and passes the id and
 * content hash up to IfcBase.
 */
using Obtevia;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
	//base entity IfcStructuralLoad
	public abstract class IfcStructuralLoad : IfcBase
	{
		//explicit attributes
		public readonly Entry<IfcId> Name; //IfcLabel {OPTIONAL}
		
		protected IfcStructuralLoad(IfcDatabase database, IfcId id, Entry<IfcId> name_1, UInt32 contentHash)
			: base(database, id, contentHash)
		{
			Name = name_1;
		}
		
		/// <summary>
		/// Yields Name only when it is set and its id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
				yield return Name.Value;
		}
	}
}
