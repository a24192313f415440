using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
	public abstract class IfcSweptSurface : IfcSurface
	{
		public readonly Entry<IfcId> SweptCurve;
		public readonly Entry<IfcId> Position;
		protected IfcSweptSurface(IfcDatabase database, IfcId id,
			Entry<IfcId>  sweptCurve_1,Entry<IfcId>  position_2,
			uint contentHash
			) : base(database,id,
			contentHash)
		{
			SweptCurve=sweptCurve_1;
			Position=position_2;
		}

		/// <summary>
		/// Each reference is yielded only when its entry holds a non-null id; SweptCurve comes
		/// first, then Position.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			if (SweptCurve.Data==DataEntry.Value)
			{
				IfcId t=SweptCurve.Value;
				if (!t.IsNull)
					yield return SweptCurve.Value;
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
