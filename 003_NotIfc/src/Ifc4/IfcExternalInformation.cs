/*
 * Abstract base with no fields of its own; it passes the database, id and content hash straight to
 * IfcBase.
 */
using Obtevia;

namespace NotIfc.Ifc4
{
public abstract partial class IfcExternalInformation : IfcBase, IIfcResourceObjectSelect
// ENTITY IfcExternalInformation
{

	protected IfcExternalInformation(IfcDatabase database, IfcId id, uint contentHash) : base (database, id, contentHash) 
	{
	}




}
} // namespace Ifc4
