namespace NotIfc.Ifc4 
{
    /// <summary>
    /// <p>An IfcPoint is a 0 dimensional geometric element that represents a position in space. The IfcPoint is the basis for definition of the basic geometric entities (such as lines).</p>
    /// </summary>
    ///
    /// <remarks>
    /// <para> IFC Inheritance </para>
    /// <list type ="bullet">
    /// <item><description>IfcRepresentationItem <- IfcGeometricRepresentationItem <- <b>IfcPoint</b></description></item>
    /// </list>
    /// </remarks>
    public abstract class IfcPoint : IfcGeometricRepresentationItem, IIfcGeometricSetSelect , IIfcPointOrVertexPoint
    {
        #region Constructors
        /// <summary>
        /// Abstract base for points, holding no attributes of its own; the content hash is computed
        /// by the concrete subtype and passed through.
        /// </summary>
        protected IfcPoint(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
        {
        }
        #endregion

        #region Database
        #region Graph

    /// Enumerates referenced ifc Id's with no duplicates

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() 
        { 
            // An abstract point holds no references; subtypes override this to yield their own.
            yield break;
        }
        #endregion

        #endregion

    }
}
