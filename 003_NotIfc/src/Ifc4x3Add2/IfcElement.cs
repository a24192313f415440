using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Generalization of all tangible constituent parts of the construction, that are explicitly decomposed or aggregated parts of the project, or elements otherwise connected to elements.
  /// </summary>
  /// <remarks>
  /// Elements normally have a representation and are related to a certain location within the project. Elements can be attributed with properties.
  /// </remarks>
  public abstract class IfcElement : IfcProduct, IIfcInterferenceSelect, IIfcBase, IEquatable<IIfcBase>, IIfcStructuralActivityAssignmentSelect
  {
    /// <summary>
    /// The identifying tag (instance value, not the type) by which the element is identified for a specific project; also known as a serial number.
    /// </summary>
    public readonly Entry<IfcId> Tag;

    #region Constructor

    /// <summary>
    /// Realization of an IfcElement.
    /// </summary>
    protected IfcElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
    {
      // Tag is kept as an id reference to another entity, not as inline text.
      Tag = tag_8;
    }

    #endregion

    #region Methods

    /// <summary>
    /// List of IfcIds this entity references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base references come first; the Tag is added after them when set.
      foreach (var idFragm in base.ReferencedIfcIds())
        yield return idFragm;
      // Only an entry that is both set and not a null id is a reference; an unset or null Tag is
      // skipped.
      if (Tag.Data == DataEntry.Value && !Tag.Value.IsNull)
        yield return Tag.Value;
    }

    /// <summary>
    /// Reference to IfcRelFillsElement : The rel fills element relationship to which this element contributes.
    /// </summary>
    public IEnumerable<IfcRelFillsElement> FillsVoids => Database.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x).Where(x => x.RelatedBuildingElement.Data == DataEntry.Value && x.RelatedBuildingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelConnectsElements : The relationship object which ties the connected elements together by reference to an optional connection geometry element.
    /// </summary>
    public IEnumerable<IfcRelConnectsElements> ConnectedTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsElements).Select(x => (IfcRelConnectsElements)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelInterferesElements : The inverse relationship to the interfering element(s).
    /// </summary>
    public IEnumerable<IfcRelInterferesElements> IsInterferedByElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelInterferesElements).Select(x => (IfcRelInterferesElements)x).Where(x => x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelInterferesElements : The relationship that applies to this element.
    /// </summary>
    public IEnumerable<IfcRelInterferesElements> InterferesElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelInterferesElements).Select(x => (IfcRelInterferesElements)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelProjectsElement : The projections that apply to this element.
    /// </summary>
    public IEnumerable<IfcRelProjectsElement> HasProjections => Database.GetAllEntitiesOfType(IfcClassId.IfcRelProjectsElement).Select(x => (IfcRelProjectsElement)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelVoidsElement : The void relation associated with the building element, for example an opening element is the void related with a wall. Voiding relationships are established by adding features that represent subtracting solid shapes. These features can be used by referencing the IfcBooleanResult.Operator to DIFFERENCE combined with further subtraction operations.
    /// </summary>
    public IEnumerable<IfcRelVoidsElement> HasOpenings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement).Select(x => (IfcRelVoidsElement)x).Where(x => x.RelatingBuildingElement.Data == DataEntry.Value && x.RelatingBuildingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelConnectsWithRealizingElements : Reference to the connection relationships that are realized by this element.
    /// </summary>
    public IEnumerable<IfcRelConnectsWithRealizingElements> IsConnectionRealization => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsWithRealizingElements).Select(x => (IfcRelConnectsWithRealizingElements)x).Where(x => x.RealizingElements.Data == DataEntry.Value && x.RealizingElements.Value is ReadOnlyCollection<IfcId> o0 && o0.Contains(IfcId));
    /// <summary>
    /// Reference to IfcRelSpaceBoundary : The IfcRelSpaceBoundary for which the element is the related building element.
    /// </summary>
    public IEnumerable<IfcRelSpaceBoundary> ProvidesBoundaries => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x).Where(x => x.RelatedBuildingElement.Data == DataEntry.Value && x.RelatedBuildingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelConnectsElements : The relationship object which ties the connected elements together by reference to an optional connection geometry element.
    /// </summary>
    public IEnumerable<IfcRelConnectsElements> ConnectedFrom => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsElements).Select(x => (IfcRelConnectsElements)x).Where(x => x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelContainedInSpatialStructure : The reference to the relationship, to which this spatial element belongs.
    /// </summary>
    public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure => Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value is ReadOnlyCollection<IfcId> o0 && o0.Contains(IfcId));
    /// <summary>
    /// Reference to IfcRelCoversBldgElements : The coverings that apply to this element.
    /// </summary>
    public IEnumerable<IfcRelCoversBldgElements> HasCoverings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x).Where(x => x.RelatingBuildingElement.Data == DataEntry.Value && x.RelatingBuildingElement.Value == IfcId);
    /// <summary>
    /// Reference to IfcRelAdheresToElement : The adheresTo element relationship for which this element is the relating element.
    /// </summary>
    public IEnumerable<IfcRelAdheresToElement> HasSurfaceFeatures => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAdheresToElement).Select(x => (IfcRelAdheresToElement)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);

    #endregion
  }
}
