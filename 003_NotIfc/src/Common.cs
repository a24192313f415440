/*
 * Declares the shared vocabulary of a layer that wraps IFC model data. It holds small byte-backed
 * enums for schema version, storage mode, entry state and three-valued logic, and a base entity
 * contract, IIfcBase, that covers identity, text output, rewriting references and several levels
 * of hashing and equality. On top of that contract sit interfaces for typed values, properties,
 * units, materials, classifications and association relations. Empty marker interfaces let one
 * entity fill several schema slots. Internal bucket interfaces describe storage keyed by IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc
{
  /// <summary>
  /// Zero is UNKNOWN, so a default-initialized IfcVersion reads as unknown rather than as a real
  /// schema.
  /// </summary>
  public enum IfcVersion : byte
  {
    UNKNOWN = 0,
    IFC2X3 = 1,
    IFC4 = 2,
    IFC4X3_ADD2 = 3,
  }
  #region interfaces
  /// <summary>
  /// Base contract for every wrapped entity: numeric class, IfcId, optional GUID, serialized text,
  /// outgoing references and content-based hashing and comparison.
  /// </summary>
  public interface IIfcBase : IEquatable<IIfcBase>
  {
    ushort GetClassNr();
    IfcId GetIfcId();
    Obtevia.QGuid? GetGuid();
    string ToIfcString();

    IEnumerable<IfcId> ReferencedIfcIds();

    /// <summary>
    /// Receives a map from IfcId to IfcId, the same key type that ReferencedIfcIds yields.
    /// </summary>
    void Update(Dictionary<IfcId, IfcId> replacement);

    /// <summary>
    /// Returns uint, a content-based hash kept separate from the int object.GetHashCode that
    /// IEquatable users rely on.
    /// </summary>
    uint ContentHashCode();

    bool ContentEquals(IIfcBase item);

    bool DataEquals(IIfcBase item);

    IEnumerable<IfcId> AddOnTo();

    /// <summary>
    /// Both deep methods take add-on maps from an IfcId to a list of IfcIds plus a callAsAddOn
    /// flag. DeepEquals receives one map for each side of the comparison.
    /// </summary>
    uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn);

    bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn);
  }
  /// <summary>
  /// Narrows the nullable GetGuid of IIfcBase to a GUID that is always present.
  /// </summary>
  public interface IRoot : IIfcBase, IEquatable<IIfcBase>
  {
    Obtevia.QGuid Guid { get; }
  }
  /// <summary>
  /// DefinedType tags the concrete value kind. Each sub-interface fixes the CLR type that GetData
  /// returns.
  /// </summary>
  public interface IValue
  {
    DefinedTypeEnum DefinedType { get; }

    string ToIfcString();
  }
  /// <summary>
  /// Uses the LOGICAL enum, which has NULL and UNKNOWN besides TRUE and FALSE.
  /// </summary>
  public interface ILogical : IValue
  {
    LOGICAL GetData { get; }
  }

  public interface IBoolean : IValue
  {
    bool GetData { get; }
  }

  public interface IInteger : IValue
  {
    int GetData { get; }
  }

  public interface IReal : IValue
  {
    double GetData { get; }
  }

  public interface IString : IValue
  {
    string GetData { get; }
  }

  public interface IProperty
  {
    string PropertyName { get; }
    string ToIfcString();
  }
  /// <summary>
  /// The bounded, enumerated and list properties carry arrays of IValue, and the single-value
  /// property carries one. Every kind except the enumerated one also carries a unit IfcId.
  /// </summary>
  public interface IPropertyBoundedValue : IProperty
  {
    IValue[] GetData { get; }
    IfcId UnitIfcId { get; }
  }
  public interface IPropertyEnumeratedValue : IProperty
  {
    IValue[] GetData { get; }
  }
  public interface IPropertyListValue : IProperty
  {
    IValue[] GetData { get; }
    IfcId UnitIfcId { get; }
  }
  public interface IPropertySingleValue : IProperty
  {
    IValue GetData { get; }
    IfcId UnitIfcId { get; }
  }
  public interface IComplexNumber : IValue
  {
    ReadOnlyCollection<double> GetData { get; }
  }

  public interface ICompoundPlaneAngleMeasure : IValue
  {
    ReadOnlyCollection<int> GetData { get; }
  }

  /// <summary>
  /// Implements IClassificationSelect, so it can be returned as the relating classification of
  /// IRelAssociatesClassification, and so can IClassificationReference.
  /// </summary>
  public interface IClassification : IClassificationSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetSource { get; }
    string GetEdition { get; }
    string GetEditionDate { get; }
    string GetName { get; }
    string GetDescription { get; }
    string GetSpecification { get; }
  }
  public interface IClassificationReference : IClassificationSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetIdentification { get; }
    string GetName { get; }
    string GetDescription { get; }
    string GetLocation { get; }
  }

  public interface INamedUnit : IUnit, IIfcBase, IEquatable<IIfcBase>
  {
    Obtevia.Units.IfcUnitEnum Type { get; }
  }
  public interface IContextDependentUnit : INamedUnit, IUnit, IIfcBase, IEquatable<IIfcBase>
  {
    string UnitName { get; }
  }
  public interface IConversionBasedUnit : INamedUnit, IUnit, IIfcBase, IEquatable<IIfcBase>
  {
    string UnitName { get; }
    INamedUnit BaseUnit { get; }
    IReal Prefactor { get; }
    double Offset { get; }
  }
  public interface ISIUnit : INamedUnit, IUnit, IIfcBase, IEquatable<IIfcBase>
  {
    Obtevia.Units.IfcSIPrefix SIPrefix { get; }
    Obtevia.Units.IfcSIUnitName SIName { get; }
  }
  public interface IDerivedUnit : IUnit, IIfcBase, IEquatable<IIfcBase>
  {
    /// <summary>
    /// Pairs each named unit with an integer.
    /// </summary>
    IEnumerable<(INamedUnit, int)> UnitElements { get; }
    Obtevia.Units.IfcDerivedUnitEnum DerivedUnitType { get; }
  }
  public interface IMonetaryUnit : IUnit, IIfcBase, IEquatable<IIfcBase>
  {
    string CurrencyCode { get; }
  }
  public interface IUnitAssignment
  {
    /// <summary>
    /// Units come back only as IUnit, which exposes nothing but GetIfcId, so callers type-test for
    /// the specific unit interfaces.
    /// </summary>
    IEnumerable<IUnit> AssignedUnits { get; }
  }

  /// <summary>
  /// Every material interface below implements both IMaterialDefinition and IMaterialSelect, so any
  /// of them can be the relating material of IRelAssociatesMaterial.
  /// </summary>
  public interface IMaterial : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetName { get; }
    string GetDescription { get; }
    string GetCategory { get; }
  }
  public interface IMaterialConstituent : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetName { get; }
    string GetDescription { get; }
    string GetCategory { get; }
    IMaterial GetMaterial { get; }
    double GetFraction { get; }
  }
  public interface IMaterialConstituentSet : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetName { get; }
    string GetDescription { get; }
    IEnumerable<IMaterialConstituent> GetMaterialConstituents { get; }
  }
  public interface IMaterialLayer : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    IMaterial GetMaterial { get; }
    double GetLayerThickness { get; }
    bool? GetIsVentilated { get; }
    string GetName { get; }
    string GetDescription { get; }
    string GetCategory { get; }
    int? GetPriority { get; }
  }
  public interface IMaterialLayerSet : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetLayerSetName { get; }
    string GetDescription { get; }
    IEnumerable<IMaterialLayer> GetMaterialLayers { get; }
  }
  public interface IMaterialLayerSetUsage : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    IMaterialLayerSet LayerSet { get; }
    IfcCommon.IfcLayerSetDirectionEnum GetLayerSetDirection { get; }
    IfcCommon.IfcDirectionSenseEnum GetDirectionSense { get; }
    double GetOffsetFromReferenceLine { get; }
    double? GetReferenceExtent { get; }
  }
  public interface IMaterialProfile : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetName { get; }
    string GetDescription { get; }
    string GetCategory { get; }
    IMaterial GetMaterial { get; }
    int? GetPriority { get; }
  }
  public interface IMaterialProfileSet : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    string GetName { get; }
    string GetDescription { get; }
    IEnumerable<IMaterialProfile> GetMaterialProfiles { get; }
  }
  public interface IMaterialProfileSetUsage : IMaterialDefinition, IMaterialSelect, IIfcBase, IEquatable<IIfcBase>
  {
    IMaterialProfileSet ProfileSet { get; }
  }

  /// <summary>
  /// Select types of the schemas: entities that may stand where the select is expected implement
  /// them. They carry no members; readers test for them with is/OfType.
  /// </summary>
  public interface IMaterialSelect { }
  public interface IMaterialDefinition { }
  public interface IClassificationSelect { }
  /// <summary>
  /// GetIfcId has the same signature as in IIfcBase, so a unit class implementing both needs only
  /// one method.
  /// </summary>
  public interface IUnit
  {
    IfcId GetIfcId();
  }

  public interface IRelAssociates : IIfcBase, IEquatable<IIfcBase>
  {
    IEnumerable<IRoot> GetRelatedObjects { get; }
  }
  public interface IRelAssociatesClassification : IRelAssociates, IIfcBase, IEquatable<IIfcBase>
  {
    IClassificationSelect GetRelatingClassification { get; }
  }
  public interface IRelAssociatesMaterial : IRelAssociates, IIfcBase, IEquatable<IIfcBase>
  {
    IMaterialSelect GetRelatingMaterial { get; }
  }

  /// <summary>
  /// Internal storage of entities addressed by IfcId. Remove reports through its bool whether an id
  /// was taken out.
  /// </summary>
  internal interface IBucket
  {
    int Size();
    IEnumerable<IIfcBase> Items();
    void Add(IIfcBase item);
    bool Remove(IfcId ifcId);
    IIfcBase Get(IfcId ifcId);
  }
  internal interface IReverseBucket : IBucket
  {
    /// <summary>
    /// Takes an entity and returns a sequence of IfcIds instead of a single id.
    /// </summary>
    IEnumerable<IfcId> HasContent(IIfcBase item);
  }
  internal interface ICompressableBucket : IReverseBucket, IBucket
  {
    /// <summary>
    /// Returns groups of IfcIds, one inner sequence per group.
    /// </summary>
    IEnumerable<IEnumerable<IfcId>> Duplicates();
  }

  public enum BucketVersion : byte
  {
    ReadOnly = 0,
    ClientEditable = 1,
    ServerCompressable = 2,
    FileRead = 3,
  }
  #endregion

  #region enums
  /// <summary>
  /// Invalid is zero, so an uninitialized entry never passes for Null or Value. Spawn code builds
  /// entries with Null or Value.
  /// </summary>
  public enum DataEntry : byte
  {
    Invalid = 0,
    Null = 1,
    Inheritance = 2,
    Value = 3,
  }
  public enum LOGICAL : byte
  {
    /// <summary>
    /// NULL is zero, so a default LOGICAL is NULL and not FALSE.
    /// </summary>
    NULL = 0,
    FALSE = 1,
    TRUE = 2,
    UNKNOWN = 3,
  }
  #endregion
}
