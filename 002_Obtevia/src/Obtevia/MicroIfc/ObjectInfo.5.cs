#pragma warning disable 1591

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc {

public static partial class ObjectInfo {
  /// <summary>
  /// Table for the most general kind in this file. Its descendant set lists every more specific
  /// kind reachable from it at any depth, not only direct children. The descendant sets of the
  /// nested tables below (X75, XCF, XF2, X10F, X10E, XE8) all reappear here, so adding a kind
  /// further down means adding it here too.
  /// </summary>
  private static class IfcObjectInfo {
    /// <summary>
    /// A HashSet silently merges duplicate entries, so listing a kind twice does not fail; it just
    /// leaves one entry. Lookups depend only on membership; entry order carries no meaning.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.X83),
      new ObjectId(IfcObjectDefinitionEnum.X75),
      new ObjectId(IfcObjectDefinitionEnum.XCF),
      new ObjectId(IfcObjectDefinitionEnum.XF2),
      new ObjectId(IfcObjectDefinitionEnum.X10F),
      new ObjectId(IfcObjectDefinitionEnum.X10E),
      new ObjectId(IfcObjectDefinitionEnum.XE8),
      new ObjectId(IfcObjectDefinitionEnum.X93),
      new ObjectId(IfcObjectDefinitionEnum.X4B),
      new ObjectId(IfcObjectDefinitionEnum.XE),
      new ObjectId(IfcObjectDefinitionEnum.XA),
      new ObjectId(IfcObjectDefinitionEnum.X173),
      new ObjectId(IfcObjectDefinitionEnum.X11),
      new ObjectId(IfcObjectDefinitionEnum.XFB),
      new ObjectId(IfcObjectDefinitionEnum.X1B),
      new ObjectId(IfcObjectDefinitionEnum.X17C),
      new ObjectId(IfcObjectDefinitionEnum.X2B),
      new ObjectId(IfcObjectDefinitionEnum.X2E),
      new ObjectId(IfcObjectDefinitionEnum.X17E),
      new ObjectId(IfcObjectDefinitionEnum.X178),
      new ObjectId(IfcObjectDefinitionEnum.X8B),
      new ObjectId(IfcObjectDefinitionEnum.X3C),
      new ObjectId(IfcObjectDefinitionEnum.X183),
      new ObjectId(IfcObjectDefinitionEnum.X184),
      new ObjectId(IfcObjectDefinitionEnum.X1A7),
      new ObjectId(IfcObjectDefinitionEnum.X6E),
      new ObjectId(IfcObjectDefinitionEnum.X191),
      new ObjectId(IfcObjectDefinitionEnum.X7F),
      new ObjectId(IfcObjectDefinitionEnum.X19B),
      new ObjectId(IfcObjectDefinitionEnum.X19D),
      new ObjectId(IfcObjectDefinitionEnum.X19F),
      new ObjectId(IfcObjectDefinitionEnum.X8E),
      new ObjectId(IfcObjectDefinitionEnum.X1A2),
      new ObjectId(IfcObjectDefinitionEnum.X9B),
      new ObjectId(IfcObjectDefinitionEnum.X9D),
      new ObjectId(IfcObjectDefinitionEnum.X9E),
      new ObjectId(IfcObjectDefinitionEnum.XA4),
      new ObjectId(IfcObjectDefinitionEnum.X149),
      new ObjectId(IfcObjectDefinitionEnum.XAB),
      new ObjectId(IfcObjectDefinitionEnum.XB4),
      new ObjectId(IfcObjectDefinitionEnum.XB5),
      new ObjectId(IfcObjectDefinitionEnum.X1B0),
      new ObjectId(IfcObjectDefinitionEnum.XE0),
      new ObjectId(IfcObjectDefinitionEnum.XE3),
      new ObjectId(IfcObjectDefinitionEnum.XFD),
      new ObjectId(IfcObjectDefinitionEnum.X37),
      new ObjectId(IfcObjectDefinitionEnum.X35),
      new ObjectId(IfcObjectDefinitionEnum.XE9),
      new ObjectId(IfcObjectDefinitionEnum.XED),
      new ObjectId(IfcObjectDefinitionEnum.X109),
      new ObjectId(IfcObjectDefinitionEnum.X127),
      new ObjectId(IfcObjectDefinitionEnum.X13F),
      new ObjectId(IfcObjectDefinitionEnum.X148),
      new ObjectId(IfcObjectDefinitionEnum.X165),
      new ObjectId(IfcObjectDefinitionEnum.X39),
      new ObjectId(IfcObjectDefinitionEnum.X33),
      new ObjectId(IfcObjectDefinitionEnum.X50),
      new ObjectId(IfcObjectDefinitionEnum.XEC),
      new ObjectId(IfcObjectDefinitionEnum.XF0),
      new ObjectId(IfcObjectDefinitionEnum.XF3),
      new ObjectId(IfcObjectDefinitionEnum.XFA),
      new ObjectId(IfcObjectDefinitionEnum.XFF),
      new ObjectId(IfcObjectDefinitionEnum.X103),
      new ObjectId(IfcObjectDefinitionEnum.X10A),
      new ObjectId(IfcObjectDefinitionEnum.X10B),
      new ObjectId(IfcObjectDefinitionEnum.X118),
      new ObjectId(IfcObjectDefinitionEnum.X119),
      new ObjectId(IfcObjectDefinitionEnum.X11C),
      new ObjectId(IfcObjectDefinitionEnum.X11E),
      new ObjectId(IfcObjectDefinitionEnum.X11F),
      new ObjectId(IfcObjectDefinitionEnum.X12D),
      new ObjectId(IfcObjectDefinitionEnum.X12E),
      new ObjectId(IfcObjectDefinitionEnum.X137),
      new ObjectId(IfcObjectDefinitionEnum.X14B),
      new ObjectId(IfcObjectDefinitionEnum.X161),
      new ObjectId(IfcObjectDefinitionEnum.X162),
      new ObjectId(IfcObjectDefinitionEnum.X167),
      new ObjectId(IfcObjectDefinitionEnum.X5E),
      new ObjectId(IfcObjectDefinitionEnum.XEB),
      new ObjectId(IfcObjectDefinitionEnum.X10D),
      new ObjectId(IfcObjectDefinitionEnum.X180),
      new ObjectId(IfcObjectDefinitionEnum.X11A),
      new ObjectId(IfcObjectDefinitionEnum.X128),
      new ObjectId(IfcObjectDefinitionEnum.X13E),
      new ObjectId(IfcObjectDefinitionEnum.X15B),
      new ObjectId(IfcObjectDefinitionEnum.X168),
      new ObjectId(IfcObjectDefinitionEnum.X60),
      new ObjectId(IfcObjectDefinitionEnum.XF5),
      new ObjectId(IfcObjectDefinitionEnum.XF7),
      new ObjectId(IfcObjectDefinitionEnum.X111),
      new ObjectId(IfcObjectDefinitionEnum.X131),
      new ObjectId(IfcObjectDefinitionEnum.X13A),
      new ObjectId(IfcObjectDefinitionEnum.X64),
      new ObjectId(IfcObjectDefinitionEnum.X102),
      new ObjectId(IfcObjectDefinitionEnum.X124),
      new ObjectId(IfcObjectDefinitionEnum.X141),
      new ObjectId(IfcObjectDefinitionEnum.X66),
      new ObjectId(IfcObjectDefinitionEnum.XF6),
      new ObjectId(IfcObjectDefinitionEnum.XF9),
      new ObjectId(IfcObjectDefinitionEnum.X17A),
      new ObjectId(IfcObjectDefinitionEnum.X112),
      new ObjectId(IfcObjectDefinitionEnum.X13B),
      new ObjectId(IfcObjectDefinitionEnum.X68),
      new ObjectId(IfcObjectDefinitionEnum.X117),
      new ObjectId(IfcObjectDefinitionEnum.X15D),
      new ObjectId(IfcObjectDefinitionEnum.X6A),
      new ObjectId(IfcObjectDefinitionEnum.XEA),
      new ObjectId(IfcObjectDefinitionEnum.XEE),
      new ObjectId(IfcObjectDefinitionEnum.X100),
      new ObjectId(IfcObjectDefinitionEnum.X114),
      new ObjectId(IfcObjectDefinitionEnum.X126),
      new ObjectId(IfcObjectDefinitionEnum.X133),
      new ObjectId(IfcObjectDefinitionEnum.X134),
      new ObjectId(IfcObjectDefinitionEnum.X195),
      new ObjectId(IfcObjectDefinitionEnum.X135),
      new ObjectId(IfcObjectDefinitionEnum.X199),
      new ObjectId(IfcObjectDefinitionEnum.X138),
      new ObjectId(IfcObjectDefinitionEnum.X147),
      new ObjectId(IfcObjectDefinitionEnum.X1AB),
      new ObjectId(IfcObjectDefinitionEnum.X14D),
      new ObjectId(IfcObjectDefinitionEnum.X152),
      new ObjectId(IfcObjectDefinitionEnum.X16B),
      new ObjectId(IfcObjectDefinitionEnum.X6C),
      new ObjectId(IfcObjectDefinitionEnum.X113),
      new ObjectId(IfcObjectDefinitionEnum.X185),
      new ObjectId(IfcObjectDefinitionEnum.X125),
      new ObjectId(IfcObjectDefinitionEnum.X12F),
      new ObjectId(IfcObjectDefinitionEnum.X4C),
      new ObjectId(IfcObjectDefinitionEnum.X4D),
      new ObjectId(IfcObjectDefinitionEnum.X10),
      new ObjectId(IfcObjectDefinitionEnum.X31),
      new ObjectId(IfcObjectDefinitionEnum.X57),
      new ObjectId(IfcObjectDefinitionEnum.X18F),
      new ObjectId(IfcObjectDefinitionEnum.X7D),
      new ObjectId(IfcObjectDefinitionEnum.XA1),
      new ObjectId(IfcObjectDefinitionEnum.XA0),
      new ObjectId(IfcObjectDefinitionEnum.XA2),
      new ObjectId(IfcObjectDefinitionEnum.XD3),
      new ObjectId(IfcObjectDefinitionEnum.XD4),
      new ObjectId(IfcObjectDefinitionEnum.X1AE),
      new ObjectId(IfcObjectDefinitionEnum.X1AA),
      new ObjectId(IfcObjectDefinitionEnum.X1B6),
      new ObjectId(IfcObjectDefinitionEnum.X169),
      new ObjectId(IfcObjectDefinitionEnum.X59),
      new ObjectId(IfcObjectDefinitionEnum.X5B),
      new ObjectId(IfcObjectDefinitionEnum.X86),
      new ObjectId(IfcObjectDefinitionEnum.X6F),
      new ObjectId(IfcObjectDefinitionEnum.X12A),
      new ObjectId(IfcObjectDefinitionEnum.X15C),
      new ObjectId(IfcObjectDefinitionEnum.X12B),
      new ObjectId(IfcObjectDefinitionEnum.X18D),
      new ObjectId(IfcObjectDefinitionEnum.X18C),
      new ObjectId(IfcObjectDefinitionEnum.X175),
      new ObjectId(IfcObjectDefinitionEnum.X18A),
      new ObjectId(IfcObjectDefinitionEnum.X18B),
      new ObjectId(IfcObjectDefinitionEnum.X18E),
      new ObjectId(IfcObjectDefinitionEnum.X1B2),
      new ObjectId(IfcObjectDefinitionEnum.XD7),
      new ObjectId(IfcObjectDefinitionEnum.X1B4),
      new ObjectId(IfcObjectDefinitionEnum.XDF),
      new ObjectId(IfcObjectDefinitionEnum.X90),
      new ObjectId(IfcObjectDefinitionEnum.X3B),
      new ObjectId(IfcObjectDefinitionEnum.X14E),
      new ObjectId(IfcObjectDefinitionEnum.X123),
      new ObjectId(IfcObjectDefinitionEnum.X122),
      new ObjectId(IfcObjectDefinitionEnum.XB1),
      new ObjectId(IfcObjectDefinitionEnum.X14),
      new ObjectId(IfcObjectDefinitionEnum.X187),
      new ObjectId(IfcObjectDefinitionEnum.X176),
      new ObjectId(IfcObjectDefinitionEnum.XD),
      new ObjectId(IfcObjectDefinitionEnum.X197),
      new ObjectId(IfcObjectDefinitionEnum.X1A4),
      new ObjectId(IfcObjectDefinitionEnum.X1A8),
      new ObjectId(IfcObjectDefinitionEnum.X188),
      new ObjectId(IfcObjectDefinitionEnum.X177),
      new ObjectId(IfcObjectDefinitionEnum.X189),
      new ObjectId(IfcObjectDefinitionEnum.X198),
      new ObjectId(IfcObjectDefinitionEnum.X1A5),
      new ObjectId(IfcObjectDefinitionEnum.X1A9),
      new ObjectId(IfcObjectDefinitionEnum.XAA),
      new ObjectId(IfcObjectDefinitionEnum.XAD),
      new ObjectId(IfcObjectDefinitionEnum.X150),
    };

    /// <summary>
    /// Static field initializers run in textual order, so Info must stay below _descendants. Moved
    /// above it, Info would be built while _descendants is still null. The minimum and maximum
    /// version tags are the same three values, so this kind is bounded on both sides by one tag. No
    /// property groups are given, so nothing attaches at this level.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      propertyGroups: null
    );
  }

  /// <summary>
  /// Table for a kind that sits in the IfcObject descendant set. It lists its own descendants and
  /// the attribute and property-set groups that apply to it.
  /// </summary>
  private static class IfcGroupInfo {
    /// <summary>
    /// Entity attribute paths that apply without conditions. These same three paths (X4F, X21, X55)
    /// open the entity lists of every derived table below, so each table repeats its parent's paths
    /// instead of inheriting them.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
    });

    /// <summary>
    /// Must stay below _entityPaths: static initializers run in order, and placed first this array
    /// would capture a null path. The entity group comes first and is the only one with null
    /// constraints. The Risk property set applies only under constraint X596486ad.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
    });

    /// <summary>
    /// Every kind here also appears in the IfcObject descendant set. The IfcSystem set is this one
    /// minus X75.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.X75),
      new ObjectId(IfcObjectDefinitionEnum.XCF),
      new ObjectId(IfcObjectDefinitionEnum.XF2),
      new ObjectId(IfcObjectDefinitionEnum.X10F),
      new ObjectId(IfcObjectDefinitionEnum.X10E),
      new ObjectId(IfcObjectDefinitionEnum.XE8),
    };

    /// <summary>
    /// The minimum version uses the same three-value tag as IfcObject. The maximum is left at the
    /// type's default rather than set equal to the minimum, so this table is not bounded the same
    /// way IfcObject is.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }

  /// <summary>
  /// Table for a kind in the IfcGroup descendant set. Its property groups repeat IfcGroup's entity
  /// paths and Risk group and add more, because no group is taken from the parent table.
  /// </summary>
  private static class IfcSystemInfo {
    /// <summary>
    /// The same three paths as IfcGroup. If the parent's entity paths change, this list must change
    /// with them.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
    });

    /// <summary>
    /// After the unconditional entity group, the property sets follow in name order. Several sets
    /// share one constraint object (X3d587489, X6e8050bf), so editing a shared constraint affects
    /// every set that uses it. Risk keeps the same constraint it has under IfcGroup.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsAirSideSystemInformation,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDrainageCulvert,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDuctDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsInstallationOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceStrategy,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerDuration,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerPerformance,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRepairOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsServiceLifeFactors,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadAggregate,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsWarranty,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
    });

    /// <summary>
    /// A subset of the IfcGroup descendant set, without X75. The sets of IfcBuiltSystem ({XF2}) and
    /// IfcDistributionSystem ({X10F, X10E}) both fall inside it.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.XCF),
      new ObjectId(IfcObjectDefinitionEnum.XF2),
      new ObjectId(IfcObjectDefinitionEnum.X10F),
      new ObjectId(IfcObjectDefinitionEnum.X10E),
      new ObjectId(IfcObjectDefinitionEnum.XE8),
    };

    /// <summary>
    /// Same version bounds as IfcGroup: the three-value minimum tag and a default maximum.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }

  /// <summary>
  /// Table for a kind derived from IfcSystem. Its entity paths and property groups are IfcSystem's
  /// plus extra entries, all written out in full.
  /// </summary>
  private static class IfcBuiltSystemInfo {
    /// <summary>
    /// The first three paths match the parent tables. X111 and X47 are added at this level, and X47
    /// also appears in IfcDistributionSystem.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
      new FullPropertyPathId(EntityPropertyPathEnum.X111),
      new FullPropertyPathId(EntityPropertyPathEnum.X47),
    });

    /// <summary>
    /// This list keeps all of IfcSystem's property groups with the same constraints. It adds
    /// BuildingSystemCommon, two railway sets with their own constraints (X4edaff26, Xb3958ccf) and
    /// ProcessCapacity, still in name order after the entity group.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsAirSideSystemInformation,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsBuildingSystemCommon,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsBuiltSystemRailwayLine,
        ObjectInfo.ObjectDefConstraints.X4edaff26
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsBuiltSystemRailwayTrack,
        ObjectInfo.ObjectDefConstraints.Xb3958ccf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDrainageCulvert,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDuctDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsInstallationOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceStrategy,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerDuration,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerPerformance,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsProcessCapacity,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRepairOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsServiceLifeFactors,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadAggregate,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsWarranty,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
    });

    /// <summary>
    /// The only descendant, XF2, is also in the IfcSystem and IfcGroup sets, as the containment
    /// between tables requires.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.XF2),
    };

    /// <summary>
    /// The minimum version tag has only two values (X8, X9), without the XFF1 that the more general
    /// tables carry. This kind's lower bound therefore differs from theirs even though it derives
    /// from them.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }

  /// <summary>
  /// Table for the second kind derived from IfcSystem. Its extra entries are distribution-specific:
  /// paths X47 and X11D, and electrical, overhead-contact-line, ventilation and traction-power
  /// property sets.
  /// </summary>
  private static class IfcDistributionSystemInfo {
    /// <summary>
    /// The three shared paths come first, then X47 and X11D. X111, which IfcBuiltSystem has, does
    /// not appear here.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
      new FullPropertyPathId(EntityPropertyPathEnum.X47),
      new FullPropertyPathId(EntityPropertyPathEnum.X11D),
    });

    /// <summary>
    /// This list keeps IfcSystem's groups with their constraints and adds DistributionSystemCommon,
    /// three DistributionSystemType sets, ProcessCapacity and TractionPowerSystem. Each of the
    /// type-specific sets has its own constraint, unlike the shared ones above. Name order after
    /// the entity group is kept.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsAirSideSystemInformation,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemCommon,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemTypeElectrical,
        ObjectInfo.ObjectDefConstraints.Xee25a193
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemTypeOverheadContactlineSystem,
        ObjectInfo.ObjectDefConstraints.X8dcb015f
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemTypeVentilation,
        ObjectInfo.ObjectDefConstraints.Xc6f19e95
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDrainageCulvert,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDuctDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsInstallationOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceStrategy,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerDuration,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerPerformance,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsProcessCapacity,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRepairOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsServiceLifeFactors,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadAggregate,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsTractionPowerSystem,
        ObjectInfo.ObjectDefConstraints.X8af81c0a
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsWarranty,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
    });

    /// <summary>
    /// Both descendants are also in the IfcSystem set. This set shares no member with
    /// IfcBuiltSystem's.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.X10F),
      new ObjectId(IfcObjectDefinitionEnum.X10E),
    };

    /// <summary>
    /// Uses the same two-value minimum tag as IfcBuiltSystem, and the maximum is left at the
    /// default. Info stays last so that _groups and _descendants are already set when it is built.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }
}


} // end of namespace
