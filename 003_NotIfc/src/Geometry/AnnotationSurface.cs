/*
 * Wraps a surface annotation entity, keeping the ids of its surface item and its texture
 * coordinates. It can be read from or written to an Ifc2x3 database only: the single public
 * constructor takes the Ifc2x3 item, and Spawn throws for the two later versions.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public sealed class AnnotationSurface : GeometricRepresentationItem
    {
        public readonly IfcId Item;
        public readonly IfcId TextureCoordinates;

        override public RepresentationItemId RepresentationItemId => RepresentationItemId.AnnotationSurface;


        public AnnotationSurface(Ifc2x3.IfcAnnotationSurface item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Item.HasValue ? item.Item.Value : IfcId.Null, item.TextureCoordinates.HasValue ? item.TextureCoordinates.Value : IfcId.Null)
        { }
        private AnnotationSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId item, IfcId textureCoordinates) : base(version, ifcId)
        {
            Item = item;
            TextureCoordinates = textureCoordinates;
        }

        /// <summary>
        /// For Ifc2x3, IfcId.Null in either argument is written as a DataEntry.Null entry; for
        /// example Spawn(db, surfaceId, IfcId.Null) stores the surface reference with no texture
        /// coordinates, and the wrapper keeps TextureCoordinates as IfcId.Null.
        /// </summary>
        public static AnnotationSurface Spawn(Database db, IfcId item, IfcId textureCoordinates)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db2x3 = db.Database2x3;
                        var item2x3 = Ifc2x3.IfcAnnotationSurface.Spawn(
                            db2x3,
                            item.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, item),
                            textureCoordinates.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, textureCoordinates));
                        return new AnnotationSurface(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, item, textureCoordinates);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // These plain exceptions, unlike the NotImplementedException of the default
                    // branch, mark versions whose schema the message says has no such entity;
                    // nothing is written before they are thrown.
                    throw new System.Exception("Ifc4Add2Tc1.IfcAnnotationSurface does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new System.Exception("Ifc4x3Add2.IfcAnnotationSurface does not exist.");
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
