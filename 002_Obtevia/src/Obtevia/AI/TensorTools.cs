/*
 * Shared helpers for the tensor generators. They include static sets of standard property
 * sub-names per value bucket, computed once on first use of the class, and a depth-first walk over
 * relation children. There are also scalar squashing functions and lookups from a property
 * sub-name to the object types and objects that carry it.
 */
using Obtevia.MicroIfc;
using Newtonsoft.Json;
using OblaVio.BrepVariants;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;

namespace Obtevia.AI
{
    public static class TensorTools
    {
        /// <summary>
        /// This is the highest enum value with its own slot, since the type blocks are 500 wide and
        /// cover 0 to this value.
        /// </summary>
        public const int MaxIfcObjectDefinitionEnumValue = 499;

        /// <summary>
        /// Scans every property path enum value, skips custom sources and keeps those whose info
        /// falls in the requested bucket. Only the text after the last underscore is stored, so
        /// equal sub-names from different property sets collapse into one entry.
        /// </summary>
        private static HashSet<string> ComputeAllProperties(MicroIfc.PropertyTable.BucketEnum bucketEnumType)
        {
            HashSet<string> properties = new HashSet<string>();
            foreach (PsetPropertyPathEnum pset in Enum.GetValues(typeof(PsetPropertyPathEnum)))
            {
                var fullPropertyId = new FullPropertyPathId(pset);
                if (fullPropertyId.Source.IsCustom() == true) continue;
                if (fullPropertyId.Info is MicroIfc.PropertyTable.PropertyInfo propertyInfo)
                {
                    if (propertyInfo.Bucket() == bucketEnumType) properties.Add(pset.ToString().Split('_').Last());
                }
            }

            return properties;
        }

        public static readonly HashSet<string> AllBooleanProperties = ComputeAllProperties(MicroIfc.PropertyTable.BucketEnum.Boolean);

        public static readonly HashSet<string> AllDoubleProperties = ComputeAllProperties(MicroIfc.PropertyTable.BucketEnum.Double);

        public static readonly HashSet<string> AllIntegerProperties = ComputeAllProperties(MicroIfc.PropertyTable.BucketEnum.Integer);

        public static readonly HashSet<string> AllLogicalProperties = ComputeAllProperties(MicroIfc.PropertyTable.BucketEnum.Logical);

        ///
        /// Descendants
        /// 
        public static IEnumerable<QGuid> TraverseDescendants(QGuid id, MicroIfc.RelationTable.RelationTableState relationTable)
        {
            // The walk is pre-order depth first: each child is yielded before its whole subtree,
            // and then the next sibling follows. The starting id itself is never yielded.
            foreach (var child in relationTable.GetChildren(id, new ScopeFilter()))
            {
                yield return child;

                foreach (QGuid c in TraverseDescendants(child, relationTable)) yield return c;
            }
        }

        public static float Sigmoid(float x)
        {
            return (float)(1 / (1 + Math.Exp(-x)));
        }

        public static float Tanh(float x)
        {
            return (float)Math.Tanh(x);
        }

        // Smooth function like a tangens, contrast between -1 and 1
        public static float Compress(float x)
        {
            // The function is odd and maps 0 to 0, 1 to 0.5, 3 to 0.75 and -1 to -0.5, approaching
            // ±1 without reaching it.
            return x / (float)(Math.Abs(x) + 1);
        }

        private static IEnumerable<PsetPropertyPathEnum> PropertiesBySubName(string propertySubName)
        {
            // The leading underscore makes the match cover a whole name segment, so "_Width" does
            // not match a name ending in OverallWidth.
            var endsWith = "_" + propertySubName;
            foreach (PsetPropertyPathEnum psetProperty in Enum.GetValues(typeof(PsetPropertyPathEnum)))
            {
                if (psetProperty.ToString().EndsWith(endsWith) == true)
                    yield return psetProperty;
            }
        }

        public static IEnumerable<IfcObjectDefinitionEnum> TypesWithSubProperty(string propertySubName)
        {
            Dictionary<string, IfcObjectDefinitionEnum> types = [];
            foreach (IfcObjectDefinitionEnum ifcType in Enum.GetValues(typeof(IfcObjectDefinitionEnum)))
                types[ifcType.ToString()] = ifcType;

            foreach (var psetProperty in PropertiesBySubName(propertySubName))
            {
                // The type name is the first segment with its last six characters removed and Ifc
                // put in front. Names with no matching enum value are skipped, and one type can be
                // yielded several times when several property paths match.
                var typeName = psetProperty.ToString().Split('_').First();
                var ifcTypeName = "Ifc" + typeName.Substring(0, typeName.Length - 6);
                if (types.TryGetValue(ifcTypeName, out var ifcType))
                    yield return ifcType;
            }
        }

        public static HashSet<QGuid> ObjectsWithSubProperty(MicroIfc.DeclarationTable.DeclarationTableState declarations, ScopeFilter scopeFilter, string propertySubName)
        {
            HashSet<QGuid> result = [];
            // The HashSet merges repeats that come from types yielded more than once.
            foreach (var typeWithSubProperty in TypesWithSubProperty(propertySubName))
            {
                foreach (var id in declarations.GetAllEntitiesOfType(typeWithSubProperty, scopeFilter))
                {
                    result.Add(id);
                }
            }

            return result;
        }
    }
}
