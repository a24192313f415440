/*
 * Abstract base for connection geometry types: it passes the database, id and content hash up to
 * IfcBase and reports no referenced ids unless a subclass overrides ReferencedIfcIds.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Provides a type <c>IfcConnectionGeometry</c>
	/// </summary>
	public abstract class IfcConnectionGeometry : IfcBase
	{
		protected IfcConnectionGeometry(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
		{
		}

		// Specification inserts

		/// <inheritdoc />
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
	}
}
