using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Obtevia.MicroIfc;

[SuppressMessage("Style",
    "IDE0060:Remove unused parameter",
    Justification = "These methods are used to make our objects more readable based on context.")]
public static partial class EnumOptionLists
{
    // This class contains two dictionaries, one for entity property enum types and another for pset property enum types.
    // The keys are the enum types, and the values are read-only collections of tuples containing the option names and their versioning tags.
    // The versioning tag indicates which IFC schema versions the option is applicable to.
    private static readonly Dictionary<EntityPropertyPathEnum, ReadOnlyCollection<(string EnumOptionText, IfcVersionTag VersionTag)>> _entityPropertyPathEnumOptions = new()
    {
        [EntityPropertyPathEnum.OverallWidth] = new(
        [
            (EntityPropertyPathEnum.OverallWidth.ToString(), IfcVersionTag.Ifc43),
            (EntityPropertyPathEnum.NominalWidth.ToString(), IfcVersionTag.Ifc43),
        ]),
        [EntityPropertyPathEnum.OverallHeight] = new(
        [
            (EntityPropertyPathEnum.OverallHeight.ToString(), IfcVersionTag.Ifc43),
            (EntityPropertyPathEnum.NominalHeight.ToString(), IfcVersionTag.Ifc43),
        ]),
        [EntityPropertyPathEnum.OverallDepth] = new(
        [
            (EntityPropertyPathEnum.OverallDepth.ToString(), IfcVersionTag.Ifc43),
            (EntityPropertyPathEnum.NominalDepth.ToString(), IfcVersionTag.Ifc43),
        ]),
        [EntityPropertyPathEnum.Location] = new(
        [
            (EntityPropertyPathEnum.Location.ToString(), IfcVersionTag.All),
            (EntityPropertyPathEnum.SchemaRepresentationPath.ToString(), IfcVersionTag.All),
            (EntityPropertyPathEnum.ObjectReferenceRepresentationPath.ToString(), IfcVersionTag.All),
        ]),
    };

    /// <summary>
    /// Keys are pset property paths. Each entry lists the key's own name first, then the names that
    /// can stand in for it. Every entry here is tagged All, so schema version never filters these
    /// options out.
    /// </summary>
    private static readonly Dictionary<PsetPropertyPathEnum, ReadOnlyCollection<(string EnumOptionText, IfcVersionTag VersionTag)>> _psetPropertyPathEnumOptions = new()
    {
        [PsetPropertyPathEnum.Duration] = new(
        [
            (PsetPropertyPathEnum.Duration.ToString(), IfcVersionTag.All),
            (PsetPropertyPathEnum.FinishTime.ToString(), IfcVersionTag.All),
            (PsetPropertyPathEnum.StartTime.ToString(), IfcVersionTag.All),
        ]),
        [PsetPropertyPathEnum.LegalReference] = new(
        [
            (PsetPropertyPathEnum.LegalReference.ToString(), IfcVersionTag.All),
            (PsetPropertyPathEnum.LegalName.ToString(), IfcVersionTag.All),
            (PsetPropertyPathEnum.OwnerName.ToString(), IfcVersionTag.All),
        ]),
    };

    /// <summary>
    /// Gets the enum options alongside their IFC versioning tags for the given key.
    /// </summary>
    /// <param name="key">The <see cref="EntityPropertyPathEnum"/> member to look up.</param>
    /// <returns>The options registered for the key, or <c>null</c> if none are registered.</returns>
    public static ReadOnlyCollection<(string EnumOptionText, IfcVersionTag VersionTag)>? GetEnumOptions(this EntityPropertyPathEnum key)
    {
        // A key with no entry gives null, never an empty collection, so callers must check for
        // null. The list for OverallWidth, OverallHeight or OverallDepth holds two options, both
        // tagged Ifc43. Location has three options, all tagged All.
        return !_entityPropertyPathEnumOptions.TryGetValue(key, out ReadOnlyCollection<(string, IfcVersionTag)>? enumOption)
            ? null
            : enumOption;
    }

    /// <summary>
    /// Gets the enum options as <see cref="string"/>s, alongside their IFC versioning tags for the given key.
    /// </summary>
    /// <param name="key">The <see cref="PsetPropertyPathEnum"/> member to look up.</param>
    /// <returns>The options registered for the key, or <c>null</c> if none are registered.</returns>
    public static ReadOnlyCollection<(string EnumOptionText, IfcVersionTag VersionTag)>? GetEnumOptions(this PsetPropertyPathEnum key)
    {
        // Only Duration and LegalReference have entries, so every other pset path gives null. The
        // returned collection is the shared instance stored in the dictionary. Its
        // ReadOnlyCollection wrapper stops callers from adding or removing options through it.
        return !_psetPropertyPathEnumOptions.TryGetValue(key, out ReadOnlyCollection<(string, IfcVersionTag)>? enumOption)
            ? null
            : enumOption;
    }
}
