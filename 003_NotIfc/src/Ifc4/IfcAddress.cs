/*
 * Holds the attributes shared by every address and finds which people and organizations list this
 * address. Purpose is an enum, while Description and UserDefinedPurpose hold ids of other objects,
 * which ReferencedIfcIds reports.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public abstract class IfcAddress : IfcBase, IIfcObjectReferenceSelect
    {
        public readonly Entry<IfcAddressTypeEnum> Purpose;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> UserDefinedPurpose;
		protected IfcAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, uint contentHash) : base(database, id, contentHash)
		{
			Purpose = purpose_1;
			Description = description_2;
			UserDefinedPurpose = userDefinedPurpose_3;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
		  // Only entries holding a non-null id are yielded. Purpose is an enum and references
		  // nothing.
		  if (Description.Data == DataEntry.Value) { var refid = Description.Value; if (!refid.IsNull) yield return Description.Value; }
		  if (UserDefinedPurpose.Data == DataEntry.Value) { var refid = UserDefinedPurpose.Value; if (!refid.IsNull) yield return UserDefinedPurpose.Value; }
		}
		public IEnumerable<IfcPerson> OfPerson
        {
            get
            {
                // No back-reference is stored. Each enumeration scans every IfcPerson in Database
                // and keeps those whose Addresses value contains this id, so the cost grows with
                // the number of people.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcPerson).Select(x => (IfcPerson)x).Where(x => x.Addresses.Data == DataEntry.Value && x.Addresses.Value != null && x.Addresses.Value.Contains(IfcId));
            }
        }
        public IEnumerable<IfcOrganization> OfOrganization
        {
            get
            {
                // Performs the same scan over IfcOrganization objects.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcOrganization).Select(x => (IfcOrganization)x).Where(x => x.Addresses.Data == DataEntry.Value && x.Addresses.Value != null && x.Addresses.Value.Contains(IfcId));
            }
        }
    }
}
