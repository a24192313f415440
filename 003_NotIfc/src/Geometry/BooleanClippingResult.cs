/*
 * Wraps a boolean clipping result entity from any of three supported schema versions in one
 * version-neutral object, and creates new ones in a database. The three public constructors read
 * an existing schema-specific entity, convert its operator to the common enum and turn missing
 * operands into IfcId.Null. They then hand everything to the private constructor and the base
 * class. Spawn goes the other way: it picks the schema database that matches db.Version, writes a
 * new entity there, and wraps the new entity's id with the arguments it was given. Versions other
 * than the three listed throw NotImplementedException.
 */
using System;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using NotIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public sealed class BooleanClippingResult : BooleanResult
    {
        /// <summary>
        /// Identifies this wrapper as a boolean clipping result, replacing the tag its base class
        /// reports.
        /// </summary>
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.BooleanClippingResult;
        /// <summary>
        /// An operand that is absent in the source entity becomes IfcId.Null, so afterwards a
        /// missing reference and a null one look the same. Spawn reverses this by writing a null
        /// entry wherever it is given IfcId.Null.
        /// </summary>
        public BooleanClippingResult(NotIfc.Ifc2x3.IfcBooleanClippingResult item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Operator.Convert(), item.FirstOperand.HasValue ? item.FirstOperand.Value : IfcId.Null, item.SecondOperand.HasValue ? item.SecondOperand.Value : IfcId.Null) { }
        public BooleanClippingResult(NotIfc.Ifc4.IfcBooleanClippingResult item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Operator.Convert(), item.FirstOperand.HasValue ? item.FirstOperand.Value : IfcId.Null, item.SecondOperand.HasValue ? item.SecondOperand.Value : IfcId.Null) { }
        public BooleanClippingResult(NotIfc.Ifc4x3Add2.IfcBooleanClippingResult item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Operator.Convert(), item.FirstOperand.HasValue ? item.FirstOperand.Value : IfcId.Null, item.SecondOperand.HasValue ? item.SecondOperand.Value : IfcId.Null) { }

        /// <summary>
        /// The only route into the base class from this type, so every instance carries the version
        /// it was read from or written to.
        /// </summary>
        private BooleanClippingResult(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, NotIfc.IfcCommon.IfcBooleanOperator operator_, IfcId firstOperand, IfcId secondOperand) : base(version, ifcId, operator_, firstOperand, secondOperand) { }

        /// <summary>
        /// Creates a new entity in the schema database that matches db.Version and returns a
        /// wrapper around it. The common operator is converted to that schema's own enum first.
        /// Operands equal to IfcId.Null are stored as null entries rather than as references.
        /// </summary>
        public static BooleanClippingResult Spawn(Database db, NotIfc.IfcCommon.IfcBooleanOperator operator_, IfcId firstOperand, IfcId secondOperand)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcBooleanClippingResult.Spawn(db.Database2x3, operator_.ConvertTo2x3(), firstOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, firstOperand), secondOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondOperand));
                        // Only the id comes from the new entity; operator and operands are the
                        // caller's arguments, not values read back.
                        return new BooleanClippingResult(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, operator_, firstOperand, secondOperand);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcBooleanClippingResult.Spawn(db.Database4, operator_.ConvertTo4(), firstOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, firstOperand), secondOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondOperand));
                        return new BooleanClippingResult(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, operator_, firstOperand, secondOperand);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcBooleanClippingResult.Spawn(db.Database4x3Add2, operator_.ConvertTo4x3Add2(), firstOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, firstOperand), secondOperand.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, secondOperand));
                        return new BooleanClippingResult(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, operator_, firstOperand, secondOperand);
                    }

                // Any version outside the three handled ones fails here, with the version name as
                // the message, before anything is written.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
