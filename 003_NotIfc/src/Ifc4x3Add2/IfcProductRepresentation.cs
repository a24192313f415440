/*
 * Abstract base holding the name, description and representation-list references shared by product
 * representations, all stored as readonly id entries. Its ReferencedIfcIds supplies the references
 * that IfcProductDefinitionShape forwards unchanged.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// The product representations provide various geometric or topologic representations. These product representations may be accessed from a product.
    /// </summary>
    public abstract class IfcProductRepresentation : IfcBase
    {
        #region Public Fields
        public readonly Entry<IfcId> Name;

        public readonly Entry<IfcId> Description;


        /// <summary>
        /// The list entry may be set yet hold a null collection, which ReferencedIfcIds guards
        /// against.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Representations;
        #endregion

        #region Constructors
        /// <param name="name">IfcLabel [Optional]</param>
        /// <param name="description">IfcText [Optional]</param>
        /// <param name="representations">IfcRepresentation List[1:?]</param>
        protected IfcProductRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            Representations = representations_3;
        }

        #endregion

        #region Queries
        /// <summary>
        /// Yields Name, then Description, then each non-null id of the list in order. Unset entries
        /// and null ids are skipped, so an entity with only a two-item list yields those two ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull)
                    yield return Name.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if (!id.IsNull)
                    yield return Description.Value;
            }
            if (Representations.Data == DataEntry.Value && Representations.Value != null)
            foreach (var id in Representations.Value.Where(id => !id.IsNull))
                 yield return id;
        }
        #endregion
    }
}
