namespace NotIfc.Ifc4x3Add2
{
    using Obtevia;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// <p>NOTE  Attributes are not provided in the definition header as this is an ABSTRACT entity.</p>
    /// </summary>
    /// <remarks>
    /// <p>HISTORY  New entity in IFC2x.</p>
    /// <p>Formal Propositions:</p>
    /// <table class="simple">
    /// <tr><th>   Name  </th><th>  Meaning  </th></tr>
    /// <tr><td><table class="simple"><tr><th>WR31</th></tr><tr><td>
    /// The combination of the geometric representation items used to
    /// define a surface needs not have a coherent (such as perfect butt
    /// joints) appearance.</td></tr></table></td><td> -- </td></tr>
    /// </table>
    /// </remarks>
    public abstract class  IfcSurface : IfcGeometricRepresentationItem, IIfcGeometricSetSelect, IIfcSurfaceOrFaceSurface
    {

        //--------------------------------------------------
        #region Constructors
        protected
        IfcSurface(
          IfcDatabase database
        , IfcId id
        , uint contentHash)
            : base(database, id, contentHash)
        {
        }

        #endregion

        /// <summary>
        /// No references at this level; subclasses that reference other entities override this.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

    }
}
