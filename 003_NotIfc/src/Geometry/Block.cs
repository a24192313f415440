using System;
using Obtevia.MicroIfc;
using NotIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// A box primitive; its placement is held by the base class.
	/// </summary>
	public sealed class Block : CsgPrimitive3D
	{
		/// <summary>
		/// The lengths are null only when read from a model that leaves them unset; Spawn always
		/// supplies values.
		/// </summary>
		public readonly double? XLength;
		public readonly double? YLength;
		public readonly double? ZLength;
		
		public override RepresentationItemId RepresentationItemId
		{ get { return RepresentationItemId.Block; } }

		/// <summary>
		/// One reader per schema; a missing position becomes IfcId.Null and missing lengths become
		/// null.
		/// </summary>
		public Block(Ifc4x3Add2.IfcBlock item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XLength.HasValue ? item.XLength.Value : null, item.YLength.HasValue ? item.YLength.Value : null, item.ZLength.HasValue ? item.ZLength.Value : null) { }
		public Block(Ifc2x3.IfcBlock item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XLength.HasValue ? item.XLength.Value : null, item.YLength.HasValue ? item.YLength.Value : null, item.ZLength.HasValue ? item.ZLength.Value : null) { }
		public Block(Ifc4.IfcBlock item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.XLength.HasValue ? item.XLength.Value : null, item.YLength.HasValue ? item.YLength.Value : null, item.ZLength.HasValue ? item.ZLength.Value : null) { }		
		// Common constructor
		private Block(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? xLength, double? yLength, double? zLength)
			: base(version, ifcId, position)
		{
			this.XLength = xLength;
			this.YLength = yLength;
			this.ZLength = zLength;
		}
		
		// Create a new
		public static new Block Spawn(Database db, IfcId position, double xLength, double yLength, double zLength)
		{
			// Creates the entity in the database matching the version; any other version throws.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					// The lengths are always written as values, while a null position is written
					// as a null entry.
					var entry = NotIfc.Ifc2x3.IfcBlock.Spawn(db.Database2x3, position.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, xLength), new Entry<double>(DataEntry.Value, yLength), new Entry<double>(DataEntry.Value, zLength));
					return new Block(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entry.IfcId, position, xLength, yLength, zLength);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					var entry = NotIfc.Ifc4.IfcBlock.Spawn(db.Database4, position.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, xLength), new Entry<double>(DataEntry.Value, yLength), new Entry<double>(DataEntry.Value, zLength));
					return new Block(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entry.IfcId, position, xLength, yLength, zLength);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					var entry = NotIfc.Ifc4x3Add2.IfcBlock.Spawn(db.Database4x3Add2, position.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position), new Entry<double>(DataEntry.Value, xLength), new Entry<double>(DataEntry.Value, yLength), new Entry<double>(DataEntry.Value, zLength));
					return new Block(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entry.IfcId, position, xLength, yLength, zLength);
				}
				default:
					throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
