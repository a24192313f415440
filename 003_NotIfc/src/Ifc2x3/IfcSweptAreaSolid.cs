/*
 * Abstract base for solids swept from a profile area, storing the area and position references.
 * Derived classes supply the content hash through the protected constructor.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcSweptAreaSolid : IfcSolidModel
	{
		public readonly Entry<IfcId> SweptArea;
		public readonly Entry<IfcId> Position;
		protected IfcSweptAreaSolid(IfcDatabase database, IfcId id,
			Entry<IfcId>  sweptArea_1,Entry<IfcId>  position_2,
			uint contentHash
			) : base(database,id,
			contentHash)
		{
			SweptArea=sweptArea_1;
			Position=position_2;
		}

		/// <summary>
		/// Yields SweptArea, then Position, each only when it holds a set, non-null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			if (SweptArea.Data==DataEntry.Value)
			{
				IfcId t=SweptArea.Value;
				if (!t.IsNull)
					yield return SweptArea.Value;
			}
			if (Position.Data==DataEntry.Value)
			{
				IfcId t=Position.Value;
				if (!t.IsNull)
					yield return Position.Value;
			}
		}




	}

} // end namespace
