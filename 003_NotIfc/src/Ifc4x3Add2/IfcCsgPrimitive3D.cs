/*
 * Abstract base for 3D CSG primitives that holds a Position reference; ReferencedIfcIds yields it
 * only when the entry carries a value and that id is not null.
 */
using Obtevia;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem, IIfcBooleanOperand, IIfcBase, IEquatable<IIfcBase>, IIfcCsgSelect
	{
		public readonly Entry<IfcId> Position;
		protected IfcCsgPrimitive3D(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash) : base(database, id, contentHash)
		{
			Position = position_1;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Position.Data == DataEntry.Value)
			{
				var entry = Position.Value;
				if (!entry.IsNull)
				{
					yield return Position.Value;
				}
			}
		}
	}
}
