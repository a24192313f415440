using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /*
   * IFC SCHEMA:
   * ENTITY IfcExtendedProperties
   * 	SUPERTYPE OF (ONEOF (IfcMaterialProperties, IfcProfileProperties, IfcPropertySet))
   * 	SUBTYPE OF (IfcPropertyAbstraction);
   * 	Name : OPTIONAL IfcIdentifier;
   * 	Description : OPTIONAL IfcText;
   * 	Properties : LIST [1:?] OF IfcProperty;
   * END_ENTITY;
   */
  public abstract class IfcExtendedProperties : IfcPropertyAbstraction
  {
    // attributes

    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    /// <summary>
    /// Schema requires at least one property, but an empty or unset list is stored as given.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Properties;

    // implement IfcBase

    protected IfcExtendedProperties(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> properties_3, uint contentHash) : base(database, id, contentHash)
    {
      this.Name = name_1;
      this.Description = description_2;
      this.Properties = properties_3;
    }

    // referenced ifc_ids

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (this.Name.Data == DataEntry.Value) { var id = this.Name.Value; if (!id.IsNull) yield return this.Name.Value; }
      if (this.Description.Data == DataEntry.Value) { var id = this.Description.Value; if (!id.IsNull) yield return this.Description.Value; }
      // Value is checked for null before enumerating, and null ids inside the list are skipped, so
      // a partly unresolved list still yields its valid references.
      if (this.Properties.Data == DataEntry.Value && this.Properties.Value != null) foreach (var id in this.Properties.Value.Where(id => !id.IsNull)) yield return id;
    }
  }
}
