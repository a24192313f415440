/*
 * Supplies declaration metadata for the Obtevia-specific object kinds by table lookup. Each
 * entry's ObjectDefInfo holds a set with the kind's own ObjectId and its property groups. Saved
 * scopes and selections share a group with only the Name path, while saved queries get Name plus
 * QueryString. Info turns the enum into an array index, so slot 0 holds a default entry.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static class ObteviaObjectDefinitionEnumInfo
    {
        /// <summary>
        /// End equals the table length, which is one past the last index Info can read.
        /// </summary>
        public const ushort Begin = 1;
        public const ushort End = 4;

        /// <summary>
        /// A single property group holding only the Name path, with its second argument left
        /// default; saved scopes and saved selections share this one instance.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _nameGroups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
            new DeclarationTable.PropertyGroup[]{new DeclarationTable.PropertyGroup(new ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[]{
                    new FullPropertyPathId(ObteviaPropertyPathEnum.Name)}),
                    default)
                });

        /// <summary>
        /// Used by saved queries; this group lists QueryString after Name.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _nameAndQueryStringGroups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
            new DeclarationTable.PropertyGroup[]{new DeclarationTable.PropertyGroup(new ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[]{
                    new FullPropertyPathId(ObteviaPropertyPathEnum.Name),
                    new FullPropertyPathId(ObteviaPropertyPathEnum.QueryString)}),
                    default)
                });

        /// <summary>
        /// Indexed directly by the enum's numeric value, so entry order must match
        /// ObteviaObjectDefinitionEnum. Values above End throw IndexOutOfRangeException.
        /// </summary>
        private static readonly DeclarationTable.ObjectDefInfo[] _lut = new[] {
            default(DeclarationTable.ObjectDefInfo),
            new DeclarationTable.ObjectDefInfo(new HashSet<ObjectId>(){
                new ObjectId(ObteviaObjectDefinitionEnum.ObteviaSavedScope)
            }, default, default, _nameGroups),
            new DeclarationTable.ObjectDefInfo(new HashSet<ObjectId>(){
                new ObjectId(ObteviaObjectDefinitionEnum.ObteviaSavedSelection)
            }, default, default, _nameGroups),
            new DeclarationTable.ObjectDefInfo(new HashSet<ObjectId>(){
                new ObjectId(ObteviaObjectDefinitionEnum.ObteviaSavedQuery)
            }, default, default, _nameAndQueryStringGroups)
        };

        /// <summary>
        /// A value of 0 returns the default placeholder entry rather than failing.
        /// </summary>
        public static DeclarationTable.ObjectDefInfo Info(ObteviaObjectDefinitionEnum value)
            => _lut[(ushort)value];
    }
}
