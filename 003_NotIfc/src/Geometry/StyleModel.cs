/*
 * Abstract schema-neutral base for style representations, sitting between Representation and
 * StyledRepresentation. Its public constructors read an Ifc2x3, Ifc4 or Ifc4x3Add2 style model
 * entity the same way the other representation wrappers do. Because the class is abstract, they
 * can only run while a subclass is being constructed. Its Spawn never creates anything, since
 * every branch throws.
 */
#nullable disable

using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public abstract class StyleModel : Representation
    {
        /// <summary>
        /// Kind tag for this level. StyledRepresentation overrides it again with its own value.
        /// </summary>
        public override RepresentationId RepresentationId { get { return RepresentationId.StyleModel; } }
        /// <summary>
        /// Absent fields map to IfcId.Null or null exactly as in the concrete wrappers. Subclasses
        /// in this group chain to the protected constructor below instead.
        /// </summary>
        public StyleModel(Ifc2x3.IfcStyleModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public StyleModel(Ifc4.IfcStyleModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }
        public StyleModel(Ifc4x3Add2.IfcStyleModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null, item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null, item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null, item.Items.HasValue ? item.Items.Value : null) { }

        /// <summary>
        /// Subclasses chain here, and every value passes unchanged to Representation.
        /// </summary>
        protected StyleModel(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items) : base(version, ifcId, contextOfItems, representationIdentifier, representationType, items) { }
        /// <summary>
        /// Never returns. The three known versions throw a plain Exception stating that the entity
        /// type is abstract, and any other version throws NotImplementedException.
        /// StyledRepresentation.Spawn is the creation path for this branch of types.
        /// </summary>
        public static StyleModel Spawn(Database db, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new Exception("Ifc2x3Tc1.IfcStyleModel is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new Exception("Ifc4Add2Tc1.IfcStyleModel is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcStyleModel is abstract.");
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
