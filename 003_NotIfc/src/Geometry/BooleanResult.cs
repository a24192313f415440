using System;
using System.Linq;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Not sealed, and its constructor is protected, so derived result kinds can build on it.
	/// </summary>
	public class BooleanResult : GeometricRepresentationItem, IBooleanOperand
	{
		/// <summary>
		/// Held as the shared operator enum. It is converted from each schema on read and back to
		/// that schema on write.
		/// </summary>
		public readonly IfcBooleanOperator Operator;
		/// <summary>
		/// An operand the model leaves unset is IfcId.Null.
		/// </summary>
		public readonly IfcId FirstOperand;
		public readonly IfcId SecondOperand;
		
		public override RepresentationItemId RepresentationItemId
		{ get { return RepresentationItemId.BooleanResult; } }
		
		// Read from a model
		public BooleanResult(NotIfc.Ifc2x3.IfcBooleanResult item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Operator.Convert(), item.FirstOperand.HasValue ? item.FirstOperand.Value : NotIfc.IfcId.Null, item.SecondOperand.HasValue ? item.SecondOperand.Value : NotIfc.IfcId.Null)
		{}
		
		// Read from a model
		public BooleanResult(NotIfc.Ifc4.IfcBooleanResult item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Operator.Convert(), item.FirstOperand.HasValue ? item.FirstOperand.Value : NotIfc.IfcId.Null, item.SecondOperand.HasValue ? item.SecondOperand.Value : NotIfc.IfcId.Null)
		{}
		
		// Read from a model
		public BooleanResult(NotIfc.Ifc4x3Add2.IfcBooleanResult item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Operator.Convert(), item.FirstOperand.HasValue ? item.FirstOperand.Value : NotIfc.IfcId.Null, item.SecondOperand.HasValue ? item.SecondOperand.Value : NotIfc.IfcId.Null)
		{}
		
		// Common constructor
		protected BooleanResult(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcBooleanOperator operator_, IfcId firstOperand, IfcId secondOperand)
			: base(version, ifcId)
		{
			this.Operator = operator_;
			this.FirstOperand = firstOperand;
			this.SecondOperand = secondOperand;
		}
		
		// Create a new
		public static BooleanResult Spawn(Database db,
		IfcBooleanOperator operator_,
		IfcId firstOperand,
		IfcId secondOperand)
		{
			// Creates the entity in the database matching the version; any other version throws.
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
				{
					// The operator is converted to the Ifc2x3 enum, and a null operand id is
					// written as a null entry rather than a value.
					var entry = NotIfc.Ifc2x3.IfcBooleanResult.Spawn(db.Database2x3, operator_.ConvertTo2x3(), firstOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, firstOperand), secondOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondOperand));
					return new BooleanResult(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, entry.IfcId, operator_, firstOperand, secondOperand);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
				{
					// The same as above, with the operator converted to the Ifc4 enum.
					var entry = NotIfc.Ifc4.IfcBooleanResult.Spawn(db.Database4, operator_.ConvertTo4(), firstOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, firstOperand), secondOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondOperand));
					return new BooleanResult(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, entry.IfcId, operator_, firstOperand, secondOperand);
				}
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
				{
					// The same as above, with the operator converted to the Ifc4x3Add2 enum.
					var entry = NotIfc.Ifc4x3Add2.IfcBooleanResult.Spawn(db.Database4x3Add2, operator_.ConvertTo4x3Add2(), firstOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, firstOperand), secondOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondOperand));
					return new BooleanResult(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, entry.IfcId, operator_, firstOperand, secondOperand);
				}
				default:
					throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
