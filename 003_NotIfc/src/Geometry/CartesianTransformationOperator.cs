/*
 * Holds a cartesian transformation operator as three entity references, Axis1, Axis2 and
 * LocalOrigin, plus an optional Scale, independent of the schema version it came from. The
 * abstract base carries the shared fields, the 2D class adds nothing beyond its
 * RepresentationItemId, and the non-uniform 2D class adds Scale2. Each concrete class has one
 * constructor per schema version, which maps absent entries to IfcId.Null or null. Each also has a
 * Spawn that turns those values back into Entry values, writes the entity into the database for
 * db.Version and wraps the new id.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{
    public abstract class CartesianTransformationOperator : GeometricRepresentationItem
    {
        /// <summary>
        /// These are ids of other entities and are not resolved here; IfcId.Null marks a reference
        /// that is absent.
        /// </summary>
        public readonly IfcId Axis1;
        public readonly IfcId Axis2;
        public readonly IfcId LocalOrigin;
        /// <summary>
        /// Null when absent; no default factor is substituted, so callers decide what a missing
        /// scale means.
        /// </summary>
        public readonly double? Scale;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CartesianTransformationOperator;

        /// <summary>
        /// Only stores the values; the constructors of the concrete subclasses decide how absent
        /// entries become IfcId.Null or null.
        /// </summary>
        protected CartesianTransformationOperator(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale)
            : base(version, ifcId)
        {
            this.Axis1 = axis1;
            this.Axis2 = axis2;
            this.LocalOrigin = localOrigin;
            this.Scale = scale;
        }

        /// <summary>
        /// Throws for every supported version because the entity cannot be created directly, and
        /// throws NotImplementedException for any other version. Static methods are bound by the
        /// type named at the call, so a call must name CartesianTransformationOperator2D or the
        /// non-uniform class to reach a Spawn that actually creates something.
        /// </summary>
        public static CartesianTransformationOperator Spawn(Database db, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new Exception("Ifc2x3Tc1.IfcCartesianTransformationOperator is abstract."); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new Exception("Ifc4Add2Tc1.IfcCartesianTransformationOperator is abstract."); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: { throw new Exception("Ifc4x3Add2.IfcCartesianTransformationOperator is abstract."); }
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// Left unsealed so that the non-uniform variant can derive from it and reuse its protected
    /// constructor.
    /// </summary>
    public class CartesianTransformationOperator2D : CartesianTransformationOperator
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CartesianTransformationOperator2D;

        /// <summary>
        /// An entry without a value becomes IfcId.Null for references and null for Scale. For
        /// example, an item whose LocalOrigin is unset yields LocalOrigin == IfcId.Null, and Scale
        /// stays null rather than becoming a number.
        /// </summary>
        public CartesianTransformationOperator2D(Ifc2x3.IfcCartesianTransformationOperator2D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null) { }
        public CartesianTransformationOperator2D(Ifc4.IfcCartesianTransformationOperator2D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null) { }
        public CartesianTransformationOperator2D(Ifc4x3Add2.IfcCartesianTransformationOperator2D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null) { }
        /// <summary>
        /// Protected so that CartesianTransformationOperator2DnonUniform can chain to it with its
        /// own RepresentationItemId.
        /// </summary>
        protected CartesianTransformationOperator2D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale)
            : base(version, ifcId, axis1, axis2, localOrigin, scale) { }

        /// <summary>
        /// Hides the base Spawn. Each argument becomes an Entry: a reference whose IsNull is true
        /// is written with the DataEntry.Null tag, and a scale without a value is also tagged
        /// DataEntry.Null, so the tag, not the number, says whether a value exists. For example,
        /// with axis1 = IfcId.Null and scale = 1.5, axis1 goes in as a Null entry and scale as a
        /// Value entry holding 1.5.
        /// </summary>
        public new static CartesianTransformationOperator2D Spawn(Database db, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { var item = Ifc2x3.IfcCartesianTransformationOperator2D.Spawn(db.Database2x3,
                    !axis1.IsNull ? new Entry<IfcId>(DataEntry.Value, axis1) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !axis2.IsNull ? new Entry<IfcId>(DataEntry.Value, axis2) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Value, localOrigin) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0)); 
                // Returns a wrapper built from the caller's arguments and only the new item's id,
                // so it matches what was written without reading the entity back.
                return new CartesianTransformationOperator2D(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, axis1, axis2, localOrigin, scale); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { var item = Ifc4.IfcCartesianTransformationOperator2D.Spawn(db.Database4,
                    !axis1.IsNull ? new Entry<IfcId>(DataEntry.Value, axis1) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !axis2.IsNull ? new Entry<IfcId>(DataEntry.Value, axis2) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Value, localOrigin) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0));
                return new CartesianTransformationOperator2D(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, axis1, axis2, localOrigin, scale); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: { var item = Ifc4x3Add2.IfcCartesianTransformationOperator2D.Spawn(db.Database4x3Add2,
                    !axis1.IsNull ? new Entry<IfcId>(DataEntry.Value, axis1) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !axis2.IsNull ? new Entry<IfcId>(DataEntry.Value, axis2) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Value, localOrigin) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0));
                return new CartesianTransformationOperator2D(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, axis1, axis2, localOrigin, scale); }
                // Versions outside the three handled above are rejected with the version name as
                // the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// Sealed leaf that adds a second, independent scale factor to the 2D operator.
    /// </summary>
    public sealed class CartesianTransformationOperator2DnonUniform : CartesianTransformationOperator2D
    {
        /// <summary>
        /// Null when absent; nothing here copies Scale into it, so a missing Scale2 stays null even
        /// when Scale is set.
        /// </summary>
        public readonly double? Scale2;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CartesianTransformationOperator2DnonUniform;

        /// <summary>
        /// Uses the same absent-entry mapping as the 2D constructors, plus Scale2, which becomes
        /// null when the item has no value for it.
        /// </summary>
        public CartesianTransformationOperator2DnonUniform(Ifc2x3.IfcCartesianTransformationOperator2DnonUniform item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Scale2.HasValue ? item.Scale2.Value : null) { }
        public CartesianTransformationOperator2DnonUniform(Ifc4.IfcCartesianTransformationOperator2DnonUniform item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Scale2.HasValue ? item.Scale2.Value : null) { }
        public CartesianTransformationOperator2DnonUniform(Ifc4x3Add2.IfcCartesianTransformationOperator2DnonUniform item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Scale2.HasValue ? item.Scale2.Value : null) { }
        /// <summary>
        /// Chains through the protected 2D constructor for the shared fields, then sets Scale2.
        /// </summary>
        CartesianTransformationOperator2DnonUniform(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale, double? scale2)
            : base(version, ifcId, axis1, axis2, localOrigin, scale)
        {
            this.Scale2 = scale2;
        }

        /// <summary>
        /// Builds five entries in the order axis1, axis2, localOrigin, scale, scale2, which has to
        /// match the parameter order of each schema's Spawn, or values land in the wrong attribute.
        /// For example, scale = 2.0 with scale2 = null writes a Value entry of 2.0 followed by a
        /// Null-tagged entry, and the returned object has Scale == 2.0 and Scale2 == null.
        /// </summary>
        public static CartesianTransformationOperator2DnonUniform Spawn(Database db, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale, double? scale2)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { var item = Ifc2x3.IfcCartesianTransformationOperator2DnonUniform.Spawn(db.Database2x3,
                    !axis1.IsNull ? new Entry<IfcId>(DataEntry.Value, axis1) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !axis2.IsNull ? new Entry<IfcId>(DataEntry.Value, axis2) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Value, localOrigin) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0), 
                    scale2.HasValue ? new Entry<double>(DataEntry.Value, scale2.Value) : new Entry<double>(DataEntry.Null, 0));
                // Like the 2D Spawn, this wraps the caller's values with the id of the entity just
                // created.
                return new CartesianTransformationOperator2DnonUniform(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, axis1, axis2, localOrigin, scale, scale2); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { var item = Ifc4.IfcCartesianTransformationOperator2DnonUniform.Spawn(db.Database4,
                    !axis1.IsNull ? new Entry<IfcId>(DataEntry.Value, axis1) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !axis2.IsNull ? new Entry<IfcId>(DataEntry.Value, axis2) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Value, localOrigin) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0),
                    scale2.HasValue ? new Entry<double>(DataEntry.Value, scale2.Value) : new Entry<double>(DataEntry.Null, 0));
                return new CartesianTransformationOperator2DnonUniform(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, axis1, axis2, localOrigin, scale, scale2); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: { var item = Ifc4x3Add2.IfcCartesianTransformationOperator2DnonUniform.Spawn(db.Database4x3Add2,
                    !axis1.IsNull ? new Entry<IfcId>(DataEntry.Value, axis1) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !axis2.IsNull ? new Entry<IfcId>(DataEntry.Value, axis2) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    !localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Value, localOrigin) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0), 
                    scale2.HasValue ? new Entry<double>(DataEntry.Value, scale2.Value) : new Entry<double>(DataEntry.Null, 0));
                return new CartesianTransformationOperator2DnonUniform(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, axis1, axis2, localOrigin, scale, scale2); }
                // Unknown versions throw before anything is written to the database.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
