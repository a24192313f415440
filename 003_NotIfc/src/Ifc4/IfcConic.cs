/*
 * Abstract curve base that stores a Position reference and reports it from ReferencedIfcIds only
 * when the entry holds a value whose id is not null.
 */
namespace NotIfc.Ifc4
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Collections.ObjectModel;
	using global::System.Linq;
	using global::Obtevia;

	public abstract class IfcConic : IfcCurve
	{
		public readonly Entry<IfcId> Position;

		protected IfcConic(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash)
			: base(database, id, contentHash)
		{
			Position = position_1;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Position.Data == DataEntry.Value)
			{
				var value = Position.Value;
				if (!value.IsNull)
					yield return Position.Value;
			}
		}
	}
}
