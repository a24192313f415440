/*
 * Abstract structural member with no attributes of its own. It exposes two inverse relations that
 * are found by scanning the database, not stored on the member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Guid = Obtevia.QGuid;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcStructuralMember
      : IfcStructuralItem
    {
        protected IfcStructuralMember(IfcDatabase database, IfcId id, Guid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            yield break;
        }
        /// <summary>
        /// Scans every IfcRelConnectsStructuralElement on each enumeration and keeps those whose
        /// RelatedStructuralMember holds a value equal to this id. Null references never match, and
        /// the cost grows with the number of such relations.
        /// </summary>
        public IEnumerable<IfcRelConnectsStructuralElement> ReferencesElement => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralElement)
            .Select(x => (IfcRelConnectsStructuralElement)x)
            where x.RelatedStructuralMember.Data == DataEntry.Value && x.RelatedStructuralMember.Value == this.IfcId
            select x;
        /// <summary>
        /// Runs the same scan over IfcRelConnectsStructuralMember, but matches on
        /// RelatingStructuralMember instead.
        /// </summary>
        public IEnumerable<IfcRelConnectsStructuralMember> ConnectedBy => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralMember)
            .Select(x => (IfcRelConnectsStructuralMember)x)
            where x.RelatingStructuralMember.Data == DataEntry.Value && x.RelatingStructuralMember.Value == this.IfcId
            select x;
  }
}
