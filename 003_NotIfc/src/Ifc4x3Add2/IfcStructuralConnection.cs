/*
 * Two abstract bases: a structural connection adding one optional condition reference to the
 * structural item, and a connection condition carrying only a name reference. Each reports its
 * added reference from ReferencedIfcIds when it holds a non-null value.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
public abstract class IfcStructuralConnection : IfcStructuralItem
{
	public readonly 	      Entry<IfcId                           > AppliedCondition       ;

	protected IfcStructuralConnection( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId                  > ownerHistory_2, Entry<IfcId                  > name_3, Entry<IfcId                  > description_4, Entry<IfcId                  > objectType_5, Entry<IfcId                  > objectPlacement_6, Entry<IfcId                  > representation_7, Entry<IfcId> appliedCondition_8, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash ) 
	{
		AppliedCondition = appliedCondition_8;
	}


	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach ( var id in base.ReferencedIfcIds() )
			yield return id;
		if ( AppliedCondition.Data == DataEntry.Value )
		{
			var idx = AppliedCondition.Value;
			if ( !idx.IsNull ) yield return AppliedCondition.Value;
		}	
	}

	/// <summary>
	/// Every IfcRelConnectsStructuralMember in the database is scanned on each enumeration, keeping
	/// those whose RelatedStructuralConnection holds this IfcId.
	/// </summary>
	public IEnumerable<IfcRelConnectsStructuralMember> ConnectsStructuralMembers => Database.GetAllEntitiesOfType( IfcClassId.IfcRelConnectsStructuralMember ).Select( x => (IfcRelConnectsStructuralMember) x ).Where( x => x.RelatedStructuralConnection.Data == DataEntry.Value && x.RelatedStructuralConnection.Value == IfcId );
}

public abstract class IfcStructuralConnectionCondition : IfcBase
{
	public readonly 	      Entry<IfcId> Name ;

	protected IfcStructuralConnectionCondition( IfcDatabase database, IfcId id, Entry<IfcId                  > name_1, uint contentHash ) : base( database, id, contentHash ) 
	{
		Name = name_1;
	}

	/// <summary>
	/// Unlike the connection class above, base.ReferencedIfcIds is not included here.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		if ( Name.Data == DataEntry.Value )
		{
			var idx = Name.Value;
			if ( !idx.IsNull ) yield return Name.Value;
		}
	}
}
}
