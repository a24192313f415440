using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// <para>
    /// The IfcExternalReference object is an abstract generalization of the
    /// relationship between the information about an object defined within the IFC specification and one defined
    /// external to the IFC specification.
    /// </para>
    /// <para>
    /// NOTE  A specific case of the use of this generalization is the information provided by classifications and libraries
    /// from other information sources. It also may be used for references that will allow the identification of
    /// document information.
    /// </para>
    /// <para>
    /// Express definition:
    /// <code>
    /// ENTITY IfcExternalReference
    ///   ABSTRACT SUPERTYPE OF(ONEOF(IfcClassificationReference, IfcDocumentReference, IfcExternallyDefinedFileStyleAsset, IfcExternallyDefinedHatchStyle, IfcExternallyDefinedMaterial, IfcExternallyDefinedSurfaceStyle, IfcExternallyDefinedSurfaceStyleTexture, IfcExternallyDefinedTextFont, IfcLibraryReference, IfcSoundContent));
    ///     Location : OPTIONAL IfcURIReference;
    ///     Identification : OPTIONAL IfcIdentifier;
    ///     Name : OPTIONAL IfcLabel;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// </summary>
    public abstract class IfcExternalReference : IfcBase,
        IIfcLightDistributionDataSourceSelect,
        IIfcObjectReferenceSelect,
        IIfcResourceObjectSelect
    {
        /// <summary>
        /// Reference to document, file or external resource where further information for the represented entity could be found.
        /// </summary>
        public readonly Entry<IfcId> Location;

        /// <summary>
        /// A globally unique identifier by which the external information could be referred to. For documents an
        /// additional identifier is often used, the content of this attribute depends whether the language and groupings used
        /// within the identification has an external specification
        /// </summary>
        public readonly Entry<IfcId> Identification;

        /// <summary>
        /// A textual, user defined name for the external reference
        /// </summary>
        public readonly Entry<IfcId> Name;

        /// <inheritdoc/>
        /// <param name="location_1">
        /// See <see cref="Location"/> for details.
        /// </param>
        /// <param name="identification_2">
        /// See <see cref="Identification"/> for details.
        /// </param>
        /// <param name="name_3">
        /// See <see cref="Name"/> for details.
        /// </param>
        protected IfcExternalReference(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> location_1,
            Entry<IfcId> identification_2,
            Entry<IfcId> name_3,
            uint contentHash) : base(database, id, contentHash)
        {
            // The three fields are readonly, so the content hash given to the base stays valid for
            // the life of the instance.
            Location = location_1;
            Identification = identification_2;
            Name = name_3;
        }

        /// <inheritdoc/>
        /// <remarks>Ids in <see cref="Location"/>, <see cref="Identification"/>, and <see cref="Name"/> counts as references</remarks>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only entries that hold a value and a non-null id count as references; unset or
            // derived entries yield nothing.
            if (Location.Data == DataEntry.Value && !Location.Value.IsNull)
                yield return Location.Value;

            if (Identification.Data == DataEntry.Value && !Identification.Value.IsNull)
                yield return Identification.Value;

            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
        }

        /// <value>
        /// Used where the external reference information is provided for one or several resources through the use of
        /// one or more IfcExternalReferenceRelationship.
        /// </value>
        public IEnumerable<IfcExternalReferenceRelationship> ExternalReferenceForResources =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).
            Select(x => (IfcExternalReferenceRelationship)x).
            Where(x => x.RelatingReference.Data == DataEntry.Value && x.RelatingReference.Value == IfcId);
    }
}
