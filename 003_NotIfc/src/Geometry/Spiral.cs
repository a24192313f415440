using System;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// This abstract class is used to describe the generalized parameterized end of a curve like the radius of curvature, 
	/// the change of the radius of curvature along the principle curve or the cross slope of a cant. 
	/// </para>
	/// <para>
	/// NOTE This entity is used to describe the ending curve (spiral) at the beginning and end of ascending and descending alignments. 
	/// </para>
	/// <para>
	/// HISTORY New entity in IFC Release 4.
	/// </para>
	/// <para>
	/// ABSTRACT
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public abstract class Spiral : Curve
	{
		/// <summary>
		/// The local position denotes the beginning of the spiral curve. If not specified, the spiral starts at the local position of the alignment to which it belongs.
		/// </summary>
		public readonly IfcId Position; // OPTIONAL IfcAxis2Placement2D

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Spiral; } }

		/// <summary>
		/// An absent Position becomes IfcId.Null, which by the field's rule means the spiral starts
		/// at its alignment's local position.
		/// </summary>
		public Spiral(Ifc4x3Add2.IfcSpiral item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, (item.Position.HasValue ? item.Position.Value : IfcId.Null))
		{
		}

		/// <summary>
		/// For concrete spirals, which forward their Position here.
		/// </summary>
		protected Spiral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position)
			: base(version, ifcId)
		{
			this.Position = position;
		}

		/// <summary>
		/// This Spawn never returns. IfcSpiral does not exist before Ifc4x3Add2 and is abstract
		/// there, so callers use a concrete spiral's Spawn.
		/// </summary>
		public static Spiral Spawn(Database db, IfcId position)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcSpiral does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcSpiral does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: throw (new Exception("Ifc4x3Add2.IfcSpiral is abstract.")); // IFC4X3_ADD2
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
