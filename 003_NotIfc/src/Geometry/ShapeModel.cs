/*
 * Abstract intermediate wrapper for shape representations that keeps Representation's fields and
 * only changes the kind tag to ShapeModel. Its per-schema constructors do the same attribute
 * mapping as Representation's and route through its protected constructor, so subclasses get
 * filled fields whichever path they use. Spawn cannot create an instance for any schema version.
 */
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public abstract class ShapeModel : Representation
    {
        /// <summary>
        /// Every subclass inherits this value unless it overrides it again, so a wrapper built
        /// through any constructor here reports ShapeModel rather than Representation.
        /// </summary>
        public override RepresentationId RepresentationId { get { return RepresentationId.ShapeModel; } }


        public ShapeModel(Ifc2x3.IfcShapeModel item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
            item.IfcId,
            item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null,
            item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null,
            item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null,
            item.Items.HasValue ? item.Items.Value : null)
        {
        }

        public ShapeModel(Ifc4.IfcShapeModel item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
            item.IfcId,
            item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null,
            item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null,
            item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null,
            item.Items.HasValue ? item.Items.Value : null)
        {
        }

        public ShapeModel(Ifc4x3Add2.IfcShapeModel item) : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId,
            item.ContextOfItems.HasValue ? item.ContextOfItems.Value : IfcId.Null,
            item.RepresentationIdentifier.HasValue ? item.Database.GetString(item.RepresentationIdentifier.Value) : null,
            item.RepresentationType.HasValue ? item.Database.GetString(item.RepresentationType.Value) : null,
            item.Items.HasValue ? item.Items.Value : null)
        {
        }

        /// <summary>
        /// Forwards every argument unchanged to Representation's protected constructor; the
        /// per-schema constructors above chain to it.
        /// </summary>
        protected ShapeModel(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items) : base(version, ifcId, contextOfItems, representationIdentifier, representationType, items)
        {
        }

        /// <summary>
        /// Throws in every case. Each supported schema version treats the entity as abstract, and
        /// any other version raises NotImplementedException with the version's name, so nothing is
        /// ever written to the database.
        /// </summary>
        public static ShapeModel Spawn(Database db, IfcId contextOfItems, string representationIdentifier, string representationType, ReadOnlyCollection<IfcId> items)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    throw new System.Exception("Ifc2x3Tc1.IfcShapeModel is abstract.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new System.Exception("Ifc4Add2Tc1.IfcShapeModel is abstract.");

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new System.Exception("Ifc4x3Add2.IfcShapeModel is abstract.");

                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
