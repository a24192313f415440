/*
 * Abstract base for solid geometric items; passes database, id and content hash straight to its
 * parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public abstract class IfcSolidModel : IfcGeometricRepresentationItem, IIfcBooleanOperand, IIfcBase, IEquatable<IIfcBase>, IIfcSolidOrShell
	{
		protected IfcSolidModel(IfcDatabase database, IfcId id, uint contentHash)
			: base(database, id, contentHash)
		{
		}

		/// <summary>
		/// Returns no ids, replacing whatever the parent reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
	}
}
