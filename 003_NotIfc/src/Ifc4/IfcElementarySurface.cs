/*
 * Abstract surface base storing a Position reference. That reference is the only id it reports,
 * and only when it has a value and isn't null.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
	public abstract class IfcElementarySurface : IfcSurface
	{
		public readonly Entry<IfcId> Position;

		protected IfcElementarySurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) : base(database, id, contentHash)
		{
			Position = position_1;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Position.Data == DataEntry.Value)
			{
				IfcId ifcId = Position.Value;
				if (!ifcId.IsNull)
				{
					yield return Position.Value;
				}
			}
		}
	}
}
