using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// collection of properties or quantities
	/// </summary>
	/// <remarks>
	/// <para>The <b>IfcPropertySetDefinition</b> entity introduces the supertype collection of properties and quantities. There are two subtypes, IfcPropertySet, for collections of properties, and IfcQuantitySet, for collections of quantities.</para>
	/// <para>Only those instances of <see cref="IfcPropertySetDefinition"/> that are one of the subtypes may occur in a project. </para>
	///<para>Properties and quantities usually serve as additional, attribute-like information extending the specification of entities of the <see cref="IfcRoot"/> hierarchy.  <see cref="IfcPropertySetDefinition"/> may be attached to entities of the <see cref="IfcRoot"/> hierarchy by using the <see cref="IfcRelDefinesByProperties"/> relationship. </para>
	/// <para>However, other usages or types-inheritance like behavior have been built, e.g. one of the subtypes of <see cref="IfcPropertySetDefinition"/> has been re-used in the <see cref="IfcMaterialDefinitionRepresentation"/>.</para>
	/// <h4>Inheritance</h4>
	/// <para>IfcRoot (<see href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifckernel/lexical/ifcroot.htm">ifckernel</see>)</para>
	/// <para> +- IfcPropertyDefinition</para>
	/// <para>  +- IfcPropertySetDefinition</para>
	/// <para>   +- IfcQuantitySet (<see href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcproductextension/lexical/ifcquantityset.htm">ifcproductextension</see>)</para>
	/// <para>   +- IfcPropertySet (<see href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcproductextension/lexical/ifcpropertyset.htm">ifcproductextension</see>)</para>
	/// <h4>Alias declarations</h4>
	/// <ul>
	/// <li>PID = PropertyDef</li>
	/// <li>QID = QtoDef</li>
	/// </ul>
	/// <h4>Use cases</h4>
	/// <para>The main use case for <see cref="IfcPropertySetDefinition"/> is either to define additional properties (<see cref="IfcPropertySet"/>) or to define additional quantities (<see cref="IfcQuantitySet"/>) for an object instance in the same way as has been done in the past by using so called "user defined properties". </para>
	/// <para>Structuring guidelines on how to use <see cref="IfcPropertySet"/> and <see cref="IfcQuantitySet"/> for objects (subtypes of <see cref="IfcObject"/>) or, with IFC2x edition 3, objects (subtypes of <see cref="IfcTypeObject"/>, defining a type object definition) and how to use <see cref="IfcPropertySet"/> and <see cref="IfcQuantitySet"/> for instances of (subtypes of <see cref="IfcPropertyDefinition"/>) to further refined sets of properties and quantities has been defined originally as usage guideline and in informal way, e.g. through the concept of property set libraries. In the largest and best known set, the IFC Property Set Library, the common textbook style presentation includes:</para>
	/// <ol>
	/// <li>Name of the property set</li>
	/// <li>Description of the property set</li>
	/// <li>List of items (a single PropertyDef or QtoDef) of the property set (both being subtypes of IfcPropertySetDefinition) including:
	/// <ol>
	/// <li>Name of the property or quantity item</li>
	/// <li>Description of the property or quantity item</li>
	/// <li>Data type of the property item (only for IfcPropertySetDefinition which are IfcPropertySet).</li>
	/// </ol></li>
	/// </ol>
	/// <h4>Supertype - subtype graph</h4><a title="graph of supertypes and subtypes of type IfcPropertySetDefinition" href="http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcproductextension/HIERARCHY-Ifc2x3-BLUE/ifcpropertysetdefinition.svg">supertype - subtype graph</a>
	/// </remarks>
	public abstract class IfcPropertySetDefinition : IfcPropertyDefinition
	{
		/// <summary>
		/// constructor - for internal use only - use Spawn instead
		/// </summary>
		protected IfcPropertySetDefinition(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) :
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
		}

		/// <summary>
		/// referenced IfcIds - same as the base class
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// inverse IfcRelDefinesByProperties.RelatingPropertyDefinition
		/// </summary>
		public IEnumerable<IfcRelDefinesByProperties> PropertyDefinitionOf
		{
			// Computed on every read by scanning all IfcRelDefinesByProperties in the database, so
			// the cost grows with model size; nothing is cached.
			get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x => (IfcRelDefinesByProperties)x).
					Where(x => x.RelatingPropertyDefinition.Data == DataEntry.Value && x.RelatingPropertyDefinition.Value == IfcId); }
		}

		/// <summary>
		/// inverse IfcTypeObject.HasPropertySets
		/// </summary>
		public IEnumerable<IfcTypeObject> DefinesType
		{
			// Scans every IfcTypeObject in the database, skipping those whose property-set list is
			// unset or null.
			get { return Database.GetAllEntitiesOfType(IfcClassId.IfcTypeObject).Select(x => (IfcTypeObject)x).
					Where(x => x.HasPropertySets.Data == DataEntry.Value && x.HasPropertySets.Value != null && x.HasPropertySets.Value.Contains(IfcId)); }
		}
	} // class
} // namespace
