/*
 * Abstract base for association relationships: it stores the related object ids and adds them to
 * the ids reported by IfcRelationship.
 */
using Obtevia;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public abstract class IfcRelAssociates : IfcRelationship
	, IRelAssociates
	{
public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedObjects;
/// <summary>
/// Resolves each id with Database.GetObject and keeps only IRoot results; gives null, not an empty
/// sequence, when the list is unset.
/// </summary>
public IEnumerable<IRoot> GetRelatedObjects => RelatedObjects.Data == DataEntry.Value ? RelatedObjects.Value.Select(Database.GetObject).OfType<IRoot>() : null;

protected IfcRelAssociates(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5, uint contentHash): base(database,id,globalId_1,ownerHistory_2,name_3,description_4, contentHash)
{
RelatedObjects=relatedObjects_5;
}

public override IEnumerable<IfcId> ReferencedIfcIds()
{
	foreach(var id in base.ReferencedIfcIds()) { yield return id; }
	if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) {
		foreach(var relatedObjectsId in RelatedObjects.Value.Where(id => !id.IsNull))
			yield return relatedObjectsId;
	}
}

	}
}
