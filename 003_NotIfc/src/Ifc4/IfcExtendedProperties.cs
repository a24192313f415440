/*
 * Abstract base that stores the Name, Description and Properties entries. The database, id and a
 * content hash supplied by the caller are passed up to IfcPropertyAbstraction, so each concrete
 * subclass computes the hash itself.
 */
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
public abstract partial class IfcExtendedProperties : IfcPropertyAbstraction
// ENTITY IfcExtendedProperties
{
	public readonly Entry<IfcId> Name;
	public readonly Entry<IfcId> Description;
	public readonly Entry<ReadOnlyCollection<IfcId>> Properties;

	protected IfcExtendedProperties(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> properties_3, uint contentHash) : base (database, id, contentHash) 
	{
		Name = name_1;
		Description = description_2;
		Properties = properties_3;
	}




}
} // namespace Ifc4
