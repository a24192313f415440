using System;
using System.Linq;
using Obtevia.MicroIfc;
using NotIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// A 3D placement that holds the ids of its axis and reference direction; unset attributes are
	/// held as IfcId.Null.
	/// </summary>
	public sealed class Axis2Placement3D : Placement, IAxis2Placement
	{
		public readonly IfcId Axis;
		public readonly IfcId RefDirection;
		
		public override RepresentationItemId RepresentationItemId
		{ get { return RepresentationItemId.Axis2Placement3D; } }
		
		// Read from a model
		public Axis2Placement3D(NotIfc.Ifc2x3.IfcAxis2Placement3D item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : NotIfc.IfcId.Null, item.Axis.HasValue ? item.Axis.Value : NotIfc.IfcId.Null, item.RefDirection.HasValue ? item.RefDirection.Value : NotIfc.IfcId.Null)
		{}
		
		// Read from a model
		public Axis2Placement3D(NotIfc.Ifc4.IfcAxis2Placement3D item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Location.HasValue ? item.Location.Value : NotIfc.IfcId.Null, item.Axis.HasValue ? item.Axis.Value : NotIfc.IfcId.Null, item.RefDirection.HasValue ? item.RefDirection.Value : NotIfc.IfcId.Null)
		{}
		
		// Read from a model
		public Axis2Placement3D(NotIfc.Ifc4x3Add2.IfcAxis2Placement3D item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Location.HasValue ? item.Location.Value : NotIfc.IfcId.Null, item.Axis.HasValue ? item.Axis.Value : NotIfc.IfcId.Null, item.RefDirection.HasValue ? item.RefDirection.Value : NotIfc.IfcId.Null)
		{}
		
		// Common constructor
		private Axis2Placement3D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId location, IfcId axis, IfcId refDirection)
			: base(version, ifcId, location)
		{
			this.Axis = axis;
			this.RefDirection = refDirection;
		}
		
		// Create a new
		public static new Axis2Placement3D Spawn(Database db, IfcId location, IfcId axis, IfcId refDirection)
		{
			// Each schema version writes its own entity into that version's database. The wrapper
			// takes the new entity's id and keeps the caller's ids as given.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					// A null id is written as a null entry, not as a value.
					var entry = NotIfc.Ifc2x3.IfcAxis2Placement3D.Spawn(db.Database2x3, location.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
					return new Axis2Placement3D(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entry.IfcId, location, axis, refDirection);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					var entry = NotIfc.Ifc4.IfcAxis2Placement3D.Spawn(db.Database4, location.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
					return new Axis2Placement3D(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entry.IfcId, location, axis, refDirection);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					var entry = NotIfc.Ifc4x3Add2.IfcAxis2Placement3D.Spawn(db.Database4x3Add2, location.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, location), axis.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis), refDirection.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, refDirection));
					return new Axis2Placement3D(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entry.IfcId, location, axis, refDirection);
				}
				default:
					// Any other version throws.
					throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
