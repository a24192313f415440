/*
 * Abstract base for placements that adds one Location reference to a geometric representation item
 * and reports it as its referenced id.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// definition Entity abstract
	/// 
	/// ENTITY IfcPlacement ABSTRACT SUPERTYPE OF(ONEOF(IfcAxis2Placement2D
	/// 										, IfcAxis2Placement3D))
	///    Location :    IfcCartesianPoint;
	/// END_ENTITY;
	/// </summary>
	[Serializable]
	public abstract class IfcPlacement : IfcGeometricRepresentationItem
	{
		public readonly Entry<IfcId> Location;

		protected IfcPlacement(IfcDatabase database, IfcId id, Entry<IfcId> location_1, uint contentHash) : base(database, id, contentHash)
		{
			Location = location_1;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Location counts only when it is set and its id is not Null; otherwise nothing is
			// yielded.
			if (Location.Data == DataEntry.Value)
			{
				var id = Location.Value;
				if (!id.IsNull)
					yield return Location.Value;
			}
		}
	}
}
