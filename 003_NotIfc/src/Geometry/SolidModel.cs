namespace NotIfc.Geometry
{
    /// <summary>
    /// Base of the solid models (swept, CSG and B-rep solids); it holds no attributes beyond the
    /// item id and version.
    /// </summary>
    public abstract class SolidModel : GeometricRepresentationItem
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.SolidModel;

        protected SolidModel(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId) : base(version, ifcId) { }
    }
}
