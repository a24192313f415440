namespace NotIfc.Geometry
{
    /// <summary>
    /// Base of the surfaces (elementary, swept, bounded and sectioned); it holds no attributes
    /// beyond the item id and version.
    /// </summary>
    public abstract class Surface : GeometricRepresentationItem
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Surface;

        protected Surface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }
    }
}
