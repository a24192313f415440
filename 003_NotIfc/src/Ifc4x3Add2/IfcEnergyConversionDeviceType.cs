/*
 * Abstract base for energy conversion device types. It adds no attributes of its own, forwards
 * every constructor argument (including the precomputed content hash) unchanged to
 * IfcDistributionFlowElementType, and does not call AddToDatabase itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>Energy conversion device type entity.</summary>
  public abstract class IfcEnergyConversionDeviceType : IfcDistributionFlowElementType {
    /// <summary>Constructor.</summary>
    protected IfcEnergyConversionDeviceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      // SubTypeEnum
    }
    /// <summary>Returns all linked IfcIds of the instance.</summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // No references beyond those collected by the base type.
      return base.ReferencedIfcIds();
    }
  } // IfcEnergyConversionDeviceType
} // NotIfc.Ifc4x3Add2
