/*
 * Holds a shape aspect's list of shape representation ids, its name and description text, a
 * three-valued product-definitional flag and the id of the shape it belongs to, independent of
 * schema version. The public constructors read an existing entity of one of three versions. They
 * fetch the text through the entity's database and map each absent attribute to null, LOGICAL.NULL
 * or IfcId.Null. Spawn does the reverse for the version of the given database: it first stores
 * each non-null string as its own string entity, then writes the aspect that refers to them by id.
 * Every path ends in the private constructor, which only stores the values.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class ShapeAspect : GeometryBase
    {
        #region Fields and Properties

        /// <summary>Defines this specific occurrence of the representation shape as one having features. There must be at least one shape representation given. This allows the choice between multiple shape representations for the same shape that has been assigned to it with <see cref="PartOfProductDefinitionShape" />.</summary>
        public readonly ReadOnlyCollection<IfcId> ShapeRepresentations;

        /// <summary>
        /// Null when the attribute is unset. Spawn treats any non-null string, even an empty one,
        /// as a value to store.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Follows the same rules as Name: null stands for an unset description.
        /// </summary>
        public readonly string Description;

        /// <summary>
        /// Three-valued flag. LOGICAL.NULL marks an unset attribute on read, and Spawn writes it
        /// back as unset.
        /// </summary>
        public readonly LOGICAL ProductDefinitional;

        /// <summary>Assignment of a shape aspect to a particular that has been defined by the product definition shape. The shape aspect cannot exist without being assigned to a product definition shape.</summary>
        public readonly IfcId PartOfProductDefinitionShape;

        #endregion

        #region Constructors

        /// <summary>
        /// Name and Description hold string-entity ids in the source entity, so they are looked up
        /// through item.Database.GetString. Each absent attribute maps to null, LOGICAL.NULL or
        /// IfcId.Null. A missing ShapeRepresentations list becomes a null reference, not an empty
        /// collection.
        /// </summary>
        public ShapeAspect(NotIfc.Ifc2x3.IfcShapeAspect item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
            item.IfcId, item.ShapeRepresentations.HasValue ? item.ShapeRepresentations.Value : null, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null,
            item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.ProductDefinitional.HasValue ? item.ProductDefinitional.Value : LOGICAL.NULL,
            item.PartOfProductDefinitionShape.HasValue ? item.PartOfProductDefinitionShape.Value : NotIfc.IfcId.Null)
        { }

        public ShapeAspect(NotIfc.Ifc4.IfcShapeAspect item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
            item.IfcId, item.ShapeRepresentations.HasValue ? item.ShapeRepresentations.Value : null, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null,
            item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.ProductDefinitional.HasValue ? item.ProductDefinitional.Value : LOGICAL.NULL,
            item.PartOfProductDefinitionShape.HasValue ? item.PartOfProductDefinitionShape.Value : NotIfc.IfcId.Null)
        { }

        public ShapeAspect(NotIfc.Ifc4x3Add2.IfcShapeAspect item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId, item.ShapeRepresentations.HasValue ? item.ShapeRepresentations.Value : null, item.Name.HasValue ? item.Database.GetString(item.Name.Value) : null,
            item.Description.HasValue ? item.Database.GetString(item.Description.Value) : null, item.ProductDefinitional.HasValue ? item.ProductDefinitional.Value : LOGICAL.NULL,
            item.PartOfProductDefinitionShape.HasValue ? item.PartOfProductDefinitionShape.Value : NotIfc.IfcId.Null)
        { }

        /// <summary>
        /// Keeps the collection reference it is handed rather than building a new one, so the field
        /// holds the same list the caller passed in.
        /// </summary>
        private ShapeAspect(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> shapeRepresentations, string name,
            string description, LOGICAL productDefinitional, IfcId partOfProductDefinitionShape) : base(version, ifcId)
        {
            this.ShapeRepresentations = shapeRepresentations;
            this.Name = name;
            this.Description = description;
            this.ProductDefinitional = productDefinitional;
            this.PartOfProductDefinitionShape = partOfProductDefinitionShape;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Chooses the sub-database by db.Version. C# evaluates arguments left to right, so the
        /// string entities for name and description are created before the aspect itself, and the
        /// aspect refers to them by their new ids. Each argument becomes a Null entry when it is
        /// null, LOGICAL.NULL or IsNull, and a Value entry otherwise. The returned wrapper holds
        /// the new aspect's id but keeps the caller's original values rather than re-reading them.
        /// </summary>
        public static ShapeAspect Spawn(Database db, ReadOnlyCollection<IfcId> shapeRepresentations, string name, string description, LOGICAL productDefinitional, IfcId partOfProductDefinitionShape)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    NotIfc.Ifc2x3.IfcDatabase d2x3 = db.Database2x3;
                    var i2x3 = NotIfc.Ifc2x3.IfcShapeAspect.Spawn(d2x3,
                        shapeRepresentations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, shapeRepresentations),
                        name == null ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc2x3.ObteviaString.Spawn(d2x3, name).IfcId),
                        description == null ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc2x3.ObteviaString.Spawn(d2x3, description).IfcId),
                        productDefinitional == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, productDefinitional),
                        partOfProductDefinitionShape.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, partOfProductDefinitionShape));
                    return new ShapeAspect(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, i2x3.IfcId, shapeRepresentations, name, description, productDefinitional, partOfProductDefinitionShape);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    NotIfc.Ifc4.IfcDatabase d4 = db.Database4;
                    var i4 = NotIfc.Ifc4.IfcShapeAspect.Spawn(d4,
                        shapeRepresentations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, shapeRepresentations),
                        name == null ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(d4, name).IfcId),
                        description == null ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4.ObteviaString.Spawn(d4, description).IfcId),
                        productDefinitional == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, productDefinitional),
                        partOfProductDefinitionShape.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, partOfProductDefinitionShape));
                    return new ShapeAspect(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, i4.IfcId, shapeRepresentations, name, description, productDefinitional, partOfProductDefinitionShape);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    NotIfc.Ifc4x3Add2.IfcDatabase d = db.Database4x3Add2;
                    var i = NotIfc.Ifc4x3Add2.IfcShapeAspect.Spawn(d,
                        shapeRepresentations == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, shapeRepresentations),
                        name == null ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4x3Add2.ObteviaString.Spawn(d, name).IfcId),
                        description == null ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, NotIfc.Ifc4x3Add2.ObteviaString.Spawn(d, description).IfcId),
                        productDefinitional == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, productDefinitional),
                        partOfProductDefinitionShape.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, partOfProductDefinitionShape)
                    );
                    return new ShapeAspect(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, shapeRepresentations, name, description, productDefinitional, partOfProductDefinitionShape);
                // Other versions throw before any string or aspect entity is written, because the
                // switch picks the version first.
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion

    }
}
