using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    ///<summary>
    /// A tessellated shape representation, defined by a set of triangles.
    ///<para/> &lt;!-- : doc.element.ifctessellatedfaceset --&gt;
    ///</summary>
    public abstract class IfcTessellatedFaceSet
        : IfcTessellatedItem
        , IIfcBooleanOperand
    {
        ///<summary>Coordinates that correspond to the vertices of the triangular facets, by defining the coordinates of these vertices.</summary>
        public readonly Entry<IfcId> Coordinates;

        /// <summary>
        /// Coordinates is the only reference held at this level; subclasses pass their own content
        /// hash through.
        /// </summary>
        protected IfcTessellatedFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, uint contentHash)
            : base(database,id,contentHash)
        {
            Coordinates = coordinates_1;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Only a set, non-null coordinates id is reported, so null and unset entries never
            // show up as references.
            if (Coordinates.Data == DataEntry.Value) {var ew = Coordinates.Value; if (!ew.IsNull) {yield return Coordinates.Value;}}
        }

        /// <summary>
        /// Backreference to the corresponding IfcIndexedColourMap.
        ///</summary>
        public IEnumerable<IfcIndexedColourMap> HasColours => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcIndexedColourMap).Select(x=>(IfcIndexedColourMap)x) where x.MappedTo.Data==DataEntry.Value && x.MappedTo.Value == IfcId select x;

        /// <summary>
        /// Backreference to the corresponding IfcIndexedTextureMap.
        ///</summary>
        public IEnumerable<IfcIndexedTextureMap> HasTextures => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcIndexedTextureMap).Select(x=>(IfcIndexedTextureMap)x) where x.MappedTo.Data==DataEntry.Value && x.MappedTo.Value == IfcId select x;

    }
}
