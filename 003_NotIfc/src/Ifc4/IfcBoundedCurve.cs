/*
 * Abstract base for bounded curves that adds no attributes. Its walk reports no referenced ids and
 * does not include those of IfcCurve.
 */
namespace NotIfc.Ifc4
{
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;

	public abstract class IfcBoundedCurve : IfcCurve, IIfcCurveOrEdgeCurve
	{
		protected IfcBoundedCurve(IfcDatabase database, IfcId id, uint contentHash)
			: base(database, id, contentHash)
		{
		}

		/// WALK
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// WALK

	}
}
