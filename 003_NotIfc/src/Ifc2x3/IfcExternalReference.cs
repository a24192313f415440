/*
 * Holds the three reference-valued attributes shared by external-reference entities and reports
 * which other objects they point to. Subclasses pass these attributes and a precomputed content
 * hash up through the protected constructor, and the hash goes on to the base class unchanged.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace NotIfc.Ifc2x3
{
public abstract class IfcExternalReference :
	IfcBase,
	IIfcLightDistributionDataSourceSelect,
	IIfcObjectReferenceSelect
{
	public readonly Entry<IfcId> Location;
	public readonly Entry<IfcId> ItemReference;
	public readonly Entry<IfcId> Name;

	protected IfcExternalReference
	(
		IfcDatabase                 database,
		IfcId                       id,
		Entry<IfcId>                location_1,
		Entry<IfcId>                itemReference_2,
		Entry<IfcId>                name_3,
		UInt32                      contentHash
	)
	:
	base                           (database, id, contentHash)
	{
		Location          = location_1;
		ItemReference     = itemReference_2;
		Name              = name_3;
	}

	/// <summary>
	/// Yields in attribute order only entries marked as holding a value whose id is not null, so
	/// unset or null attributes add nothing to the reference list.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		if (Location.Data == DataEntry.Value)
		{
			IfcId id = Location.Value;
			if (!id.IsNull) yield return Location.Value;
		}
		if (ItemReference.Data == DataEntry.Value)
		{
			IfcId id = ItemReference.Value;
			if (!id.IsNull) yield return ItemReference.Value;
		}
		if (Name.Data == DataEntry.Value)
		{
			IfcId id = Name.Value;
			if (!id.IsNull) yield return Name.Value;
		}
	}
}
}
