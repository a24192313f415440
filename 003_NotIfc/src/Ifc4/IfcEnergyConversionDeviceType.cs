/*
 * Abstract base for energy conversion device types. It adds no fields of its own and passes every
 * type attribute and the precomputed content hash straight to its base class, which leaves
 * hashing, registration and copying to that base and to derived classes.
 */
using System.Collections.Generic;
using Obtevia;



namespace NotIfc.Ifc4
{
  /// <remarks>
  /// https://standards.buildingsmart.org/IFC/DEV/IFC4_3/FINAL/HTML/link/ifcenergyconversiondevicetype.htm
  /// </remarks>
	public abstract class IfcEnergyConversionDeviceType : IfcDistributionFlowElementType
	{
    /// <summary>
    /// Only derived classes can call this constructor, and they must compute the content hash
    /// themselves.
    /// </summary>
    protected IfcEnergyConversionDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
	}
}
