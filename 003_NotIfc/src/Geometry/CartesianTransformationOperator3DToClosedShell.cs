/*
 * Wraps schema-specific IFC entities (2x3, 4 and 4x3 Add2) in one version-neutral geometry model
 * for a 3D Cartesian transformation operator, its non-uniform variant, a circle and a closed
 * shell. Reading goes through the public per-schema constructors, which turn absent optional
 * attributes into IfcId.Null or a null number and hand them to one inner constructor that also
 * records which schema the data came from. Writing goes through the static Spawn methods, which
 * switch on the database's version, create the entity in that schema's store with absent values
 * marked as DataEntry.Null, and wrap the new entity's id together with the arguments they were
 * given. A database version outside the three handled cases makes every Spawn throw
 * NotImplementedException.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Adds a third axis to the fields kept by CartesianTransformationOperator; the constructor
    /// that stores it is protected so the non-uniform subclass below can chain to it.
    /// </summary>
    public class CartesianTransformationOperator3D : CartesianTransformationOperator
    {
        /// <summary>
        /// Holds IfcId.Null, not a missing value, when the source entity has no Axis3, so callers
        /// test IsNull rather than comparing to null.
        /// </summary>
        public readonly IfcId Axis3;

        /// <summary>
        /// Tags instances as the plain 3D operator; CartesianTransformationOperator3DnonUniform
        /// overrides this again, so a switch on this id tells the two apart.
        /// </summary>
        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.CartesianTransformationOperator3D; } }

        /// <summary>
        /// Unwraps each optional attribute of the 2x3 entity: a missing axis or origin becomes
        /// IfcId.Null and a missing Scale becomes null, then the version is fixed to Ifc2x3Tc1.
        /// </summary>
        public CartesianTransformationOperator3D(Ifc2x3.IfcCartesianTransformationOperator3D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Axis3.HasValue ? item.Axis3.Value : IfcId.Null) { }
        /// <summary>
        /// Same unwrapping as the 2x3 constructor; only the entity type and the recorded version
        /// (Ifc4Add2Tc1) differ.
        /// </summary>
        public CartesianTransformationOperator3D(Ifc4.IfcCartesianTransformationOperator3D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Axis3.HasValue ? item.Axis3.Value : IfcId.Null) { }
        /// <summary>
        /// Same unwrapping again, recording Ifc4x3Add2 as the version.
        /// </summary>
        public CartesianTransformationOperator3D(Ifc4x3Add2.IfcCartesianTransformationOperator3D item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Axis3.HasValue ? item.Axis3.Value : IfcId.Null) { }
        /// <summary>
        /// The base stores version, id, the first two axes, origin and scale; this level adds only
        /// Axis3, which the subclass's private constructor reaches through base(...).
        /// </summary>
        protected CartesianTransformationOperator3D(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale, IfcId axis3)
            : base(version, ifcId, axis1, axis2, localOrigin, scale)
        {
            Axis3 = axis3;
        }


        /// <summary>
        /// Creates a new entity in the store that matches db.Version and returns a wrapper whose
        /// fields are the arguments themselves, with only the IfcId taken from the created entity.
        /// For example, axis1 = IfcId.Null and scale = null are written as DataEntry.Null entries,
        /// while axis3 with a real id is written as a DataEntry.Value entry carrying that id.
        /// </summary>
        public static CartesianTransformationOperator3D Spawn(Database db, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale, IfcId axis3)
        {
            // Each case sits in its own braces so the local names can repeat between branches
            // without clashing.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // Arguments go in positional order (Axis1, Axis2, LocalOrigin, Scale,
                        // Axis3). An absent id becomes a Null entry carrying IfcId.Null, and an
                        // absent scale a Null entry carrying 0.0, so the DataEntry flag rather
                        // than the payload marks absence.
                        var i2x3 = Ifc2x3.IfcCartesianTransformationOperator3D.Spawn(db.Database2x3,
                            axis1.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis1),
                            axis2.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis2),
                            localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, localOrigin),
                            scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            axis3.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis3));
                        // The version passed here must match the store written to above, since the
                        // wrapper reports it as the entity's schema.
                        return new CartesianTransformationOperator3D(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, i2x3.IfcId, axis1, axis2, localOrigin, scale, axis3);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var i4 = Ifc4.IfcCartesianTransformationOperator3D.Spawn(db.Database4,
                            axis1.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis1),
                            axis2.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis2),
                            localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, localOrigin),
                            scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            axis3.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis3));
                        return new CartesianTransformationOperator3D(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, i4.IfcId, axis1, axis2, localOrigin, scale, axis3);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        // The local is named i4 in this branch too, but it holds a 4x3 Add2 entity
                        // created in db.Database4x3Add2.
                        var i4 = Ifc4x3Add2.IfcCartesianTransformationOperator3D.Spawn(db.Database4x3Add2,
                            axis1.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis1),
                            axis2.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis2),
                            localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, localOrigin),
                            scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            axis3.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis3));
                        return new CartesianTransformationOperator3D(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i4.IfcId, axis1, axis2, localOrigin, scale, axis3);
                    }
                default:
                    // Reached for any version value not listed above; the exception message is the
                    // version's name, and nothing has been written to any store at that point.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

    }
    /// <summary>
    /// Extends the 3D operator with separate scale factors for the second and third axes; sealed,
    /// so its constructor can be private.
    /// </summary>
    public sealed class CartesianTransformationOperator3DnonUniform : CartesianTransformationOperator3D
    {
        /// <summary>
        /// Null when the source entity has no Scale2, or when Spawn was given null; the scale
        /// shared by all axes still lives in the base Scale.
        /// </summary>
        public readonly double? Scale2;
        public readonly double? Scale3;


        /// <summary>
        /// Overrides the id set by CartesianTransformationOperator3D so code switching on
        /// RepresentationItemId can treat non-uniform operators separately.
        /// </summary>
        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.CartesianTransformationOperator3DnonUniform; } }

        /// <summary>
        /// Unwraps the same attributes as the parent's 2x3 constructor, plus Scale2 and Scale3,
        /// each becoming null when absent.
        /// </summary>
        public CartesianTransformationOperator3DnonUniform(Ifc2x3.IfcCartesianTransformationOperator3DnonUniform item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Axis3.HasValue ? item.Axis3.Value : IfcId.Null, item.Scale2.HasValue ? item.Scale2.Value : null, item.Scale3.HasValue ? item.Scale3.Value : null) { }
        public CartesianTransformationOperator3DnonUniform(Ifc4.IfcCartesianTransformationOperator3DnonUniform item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Axis3.HasValue ? item.Axis3.Value : IfcId.Null, item.Scale2.HasValue ? item.Scale2.Value : null, item.Scale3.HasValue ? item.Scale3.Value : null) { }
        public CartesianTransformationOperator3DnonUniform(Ifc4x3Add2.IfcCartesianTransformationOperator3DnonUniform item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Axis1.HasValue ? item.Axis1.Value : IfcId.Null, item.Axis2.HasValue ? item.Axis2.Value : IfcId.Null, item.LocalOrigin.HasValue ? item.LocalOrigin.Value : IfcId.Null, item.Scale.HasValue ? item.Scale.Value : null, item.Axis3.HasValue ? item.Axis3.Value : IfcId.Null, item.Scale2.HasValue ? item.Scale2.Value : null, item.Scale3.HasValue ? item.Scale3.Value : null) { }
        /// <summary>
        /// Passes the first seven values to the protected parent constructor and stores only the
        /// two extra scales here.
        /// </summary>
        private CartesianTransformationOperator3DnonUniform(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale, IfcId axis3, double? scale2, double? scale3)
            : base(version, ifcId, axis1, axis2, localOrigin, scale, axis3)
        {
            Scale2 = scale2;
            Scale3 = scale3;
        }


        /// <summary>
        /// Works like CartesianTransformationOperator3D.Spawn with scale2 and scale3 appended after
        /// axis3. For example, scale = 2.0, scale2 = null, scale3 = 0.5 are written as Value 2.0,
        /// Null, Value 0.5, and the returned wrapper keeps the same three values.
        /// </summary>
        public static CartesianTransformationOperator3DnonUniform Spawn(Database db, IfcId axis1, IfcId axis2, IfcId localOrigin, double? scale, IfcId axis3, double? scale2, double? scale3)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // Argument order has to follow the entity's attribute order, so Scale2 and
                        // Scale3 go last, after Axis3.
                        var i2x3 = Ifc2x3.IfcCartesianTransformationOperator3DnonUniform.Spawn(db.Database2x3,
                            axis1.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis1),
                            axis2.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis2),
                            localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, localOrigin),
                            scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            axis3.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis3),
                            scale2.HasValue ? new Entry<double>(DataEntry.Value, scale2.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            scale3.HasValue ? new Entry<double>(DataEntry.Value, scale3.Value) : new Entry<double>(DataEntry.Null, 0.0));
                        return new CartesianTransformationOperator3DnonUniform(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, i2x3.IfcId, axis1, axis2, localOrigin, scale, axis3, scale2, scale3);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var i4 = Ifc4.IfcCartesianTransformationOperator3DnonUniform.Spawn(db.Database4,
                            axis1.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis1),
                            axis2.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis2),
                            localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, localOrigin),
                            scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            axis3.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis3),
                            scale2.HasValue ? new Entry<double>(DataEntry.Value, scale2.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            scale3.HasValue ? new Entry<double>(DataEntry.Value, scale3.Value) : new Entry<double>(DataEntry.Null, 0.0));
                        // The version tag here must agree with the store used in this branch, as
                        // in the other cases.
                        return new CartesianTransformationOperator3DnonUniform(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, i4.IfcId, axis1, axis2, localOrigin, scale, axis3, scale2, scale3);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var i4 = Ifc4x3Add2.IfcCartesianTransformationOperator3DnonUniform.Spawn(db.Database4x3Add2,
                            axis1.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis1),
                            axis2.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis2),
                            localOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, localOrigin),
                            scale.HasValue ? new Entry<double>(DataEntry.Value, scale.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            axis3.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, axis3),
                            scale2.HasValue ? new Entry<double>(DataEntry.Value, scale2.Value) : new Entry<double>(DataEntry.Null, 0.0),
                            scale3.HasValue ? new Entry<double>(DataEntry.Value, scale3.Value) : new Entry<double>(DataEntry.Null, 0.0));
                        return new CartesianTransformationOperator3DnonUniform(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i4.IfcId, axis1, axis2, localOrigin, scale, axis3, scale2, scale3);
                    }
                default:
                    // Same failure path as the parent's Spawn: any version not handled above
                    // throws before a store is touched.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

    }
    /// <summary>
    /// A circle defined by a placement, which the Conic base stores, and a radius.
    /// </summary>
    public sealed class Circle : Conic
    {
        /// <summary>
        /// Nullable because an entity read from a file may lack a radius, although Spawn always
        /// supplies one.
        /// </summary>
        public readonly double? Radius;

        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.Circle; } }

        /// <summary>
        /// A missing Position becomes IfcId.Null and a missing Radius becomes null; the version is
        /// recorded as Ifc2x3Tc1.
        /// </summary>
        public Circle(Ifc2x3.IfcCircle item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
        public Circle(Ifc4.IfcCircle item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
        public Circle(Ifc4x3Add2.IfcCircle item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null, item.Radius.HasValue ? item.Radius.Value : null) { }
        /// <summary>
        /// Private, so a Circle is only made from a read entity or by Spawn.
        /// </summary>
        private Circle(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position, double? radius)
            : base(version, ifcId, position)
        {
            Radius = radius;
        }


        /// <summary>
        /// Unlike the read constructors, radius is a plain double, so a spawned circle always has a
        /// radius written as DataEntry.Value, while position may still be IfcId.Null and then
        /// becomes a Null entry. For example, radius 2.5 with a null position gives a wrapper with
        /// Radius 2.5 and Position IfcId.Null.
        /// </summary>
        public static Circle Spawn(Database db, IfcId position, double radius)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // Only two attributes are written here: the position reference first, then
                        // the radius.
                        var i2x3 = Ifc2x3.IfcCircle.Spawn(db.Database2x3,
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, radius));
                        return new Circle(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, i2x3.IfcId, position, radius);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var i4 = Ifc4.IfcCircle.Spawn(db.Database4,
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, radius));
                        return new Circle(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, i4.IfcId, position, radius);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var i4 = Ifc4x3Add2.IfcCircle.Spawn(db.Database4x3Add2,
                            position.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, position),
                            new Entry<double>(DataEntry.Value, radius));
                        return new Circle(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i4.IfcId, position, radius);
                    }
                default:
                    // Any version not handled above throws here.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

    }
    /// <summary>
    /// Adds no fields of its own: the face list is kept by ConnectedFaceSet, and this type
    /// contributes its own RepresentationItemId and the IShell interface.
    /// </summary>
    public sealed class ClosedShell : ConnectedFaceSet, IShell
    {
        public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.ClosedShell; } }
        /// <summary>
        /// A missing CfsFaces attribute is passed on as a null collection, not as an empty one, so
        /// users of the face list must check for null.
        /// </summary>
        public ClosedShell(NotIfc.Ifc2x3.IfcClosedShell item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.CfsFaces.HasValue ? item.CfsFaces.Value : null)
        {
            // Left blank
        }
        public ClosedShell(NotIfc.Ifc4.IfcClosedShell item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.CfsFaces.HasValue ? item.CfsFaces.Value : null)
        {
            // Left blank
        }
        public ClosedShell(NotIfc.Ifc4x3Add2.IfcClosedShell item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.CfsFaces.HasValue ? item.CfsFaces.Value : null)
        {
            // Left blank
        }

        /// <summary>
        /// Only chains to ConnectedFaceSet, which receives the version, id and face collection.
        /// </summary>
        private ClosedShell(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection <IfcId> cfsFaces)
            : base(version, ifcId, cfsFaces)
        {
            // Left blank
        }


        /// <summary>
        /// A null cfsFaces is written as a DataEntry.Null entry, while an empty but non-null
        /// collection is written as a Value entry. The same collection reference is given both to
        /// the new entity and to the returned wrapper.
        /// </summary>
        public static ClosedShell Spawn(Database db, ReadOnlyCollection<IfcId> cfsFaces)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // The created entity is used only for its IfcId; the face list on the
                        // wrapper comes straight from the argument.
                        var i2x3 = Ifc2x3.IfcClosedShell.Spawn(db.Database2x3,
                            cfsFaces == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, cfsFaces));
                        return new ClosedShell(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, i2x3.IfcId, cfsFaces);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var i4 = Ifc4.IfcClosedShell.Spawn(db.Database4,
                            cfsFaces == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, cfsFaces));
                        return new ClosedShell(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, i4.IfcId, cfsFaces);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var i4 = Ifc4x3Add2.IfcClosedShell.Spawn(db.Database4x3Add2,
                            cfsFaces == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, cfsFaces));
                        return new ClosedShell(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i4.IfcId, cfsFaces);
                    }
                default:
                    // Any version not handled above throws here, as in the other Spawn methods.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

    }
}
