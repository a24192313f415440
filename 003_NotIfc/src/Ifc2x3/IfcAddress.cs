/*
 * Abstract base for address entities, holding the purpose enum and two optional references shared
 * by its subtypes. Subtypes construct it through the protected constructor and pass in a content
 * hash they compute themselves. Besides listing its own outgoing references, it answers inverse
 * queries by scanning the database for people and organizations whose address lists contain this
 * entity's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Ifc2x3 : IfcAddress = ENTITY ABSTRACT SUPERTYPE OF(ONEOF(IfcPostalAddress, IfcTelecomAddress))
    /// </summary>
    public abstract class IfcAddress : IfcBase, IIfcObjectReferenceSelect
    {
        public readonly Entry<IfcAddressTypeEnum> Purpose;
        public readonly Entry<IfcId/*IfcText*/> Description;
        public readonly Entry<IfcId/*IfcLabel*/> UserDefinedPurpose;
        /// <summary>
        /// Only stores the attributes; the content hash comes from the subtype and is passed on to
        /// IfcBase.
        /// </summary>
        protected IfcAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId/*IfcText*/> description_2, Entry<IfcId/*IfcLabel*/> userDefinedPurpose_3,uint contentHash) : base(database, id, contentHash)
        {
            Purpose = purpose_1;
            Description = description_2;
            UserDefinedPurpose = userDefinedPurpose_3;
        }

        /// <summary>
        /// Yields Description and then UserDefinedPurpose, each only when present and not null;
        /// Purpose is an enum and is never yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if ( Description.Data == DataEntry.Value )
            {
                var test = Description.Value;
                if (!test.IsNull)
                {
                    yield return (Description.Value);
                }
            }
            if ( UserDefinedPurpose.Data == DataEntry.Value )
            {
                var test = UserDefinedPurpose.Value;
                if (!test.IsNull)
                {
                    yield return (UserDefinedPurpose.Value);
                }
            }
            yield break;
        }

        // check
        public IEnumerable<IfcPerson> OfPerson => Database.GetAllEntitiesOfType(IfcClassId.IfcPerson).Select( x => (IfcPerson)x )
                                                        .Where(x =>
                                                        {
                                                            // Each enumeration rescans every person in the
                                                            // database, so cost grows with their number. A
                                                            // person matches only when its Addresses entry has a
                                                            // value, is not null and contains this IfcId, and
                                                            // the cast relies on GetAllEntitiesOfType returning
                                                            // only persons.
                                                            if (x.Addresses.Data == DataEntry.Value)
                                                            {
                                                                if (x.Addresses.Value != null)
                                                                {
                                                                    return x.Addresses.Value.Contains(IfcId);
                                                                }
                                                            }
                                                            return false;
                                                        });

        public IEnumerable<IfcOrganization> OfOrganization => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganization).Select(x => (IfcOrganization)x)
                                                                .Where(x =>
                                                                {
                                                                    // Same test as OfPerson applied to organizations;
                                                                    // the cast relies on GetAllEntitiesOfType returning
                                                                    // only organizations.
                                                                    if (x.Addresses.Data == DataEntry.Value)
                                                                    {
                                                                        if (x.Addresses.Value != null)
                                                                        {
                                                                            return x.Addresses.Value.Contains(IfcId);
                                                                        }
                                                                    }
                                                                    return false;
                                                                });

    }
}
