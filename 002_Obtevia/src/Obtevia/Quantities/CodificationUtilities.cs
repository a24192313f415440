/*
 * Provides helpers around classification codes: fuzzy text matching, finding the measure
 * definitions that apply to a code, building display text and summaries, visualizing a product's
 * quantity, and arranging quantity groups into the classification hierarchy. Measure definitions
 * are looked up by walking up the parent chain, with a single volume-in-cubic-meters definition as
 * the fallback. The generic GroupByParent builds tree nodes through caller-supplied callbacks. The
 * QuantityGroup overload supplies those callbacks for quantity groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using Obtevia.MeshModel;
using Obtevia.Units;
using Obtevia.Utils;

namespace Obtevia.Quantities
{
    public static class CodificationUtilities
    {
        public static bool FulFillsSearch(string searchValue, ClassificationCode classification)
        {
            // Joining identification and name lets one search term match either part, or text that
            // spans both.
            string toControl = classification.Identification + " " + classification.Name;

            // Strips every character except ASCII letters, digits, spaces and hyphens. Spaces are
            // removed next, so word spacing never affects a match.
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9 -]");

            searchValue = rgx.Replace(searchValue, "");
            searchValue = System.Text.RegularExpressions.Regex.Replace(searchValue, @" ", "");

            toControl = rgx.Replace(toControl, "");
            toControl = System.Text.RegularExpressions.Regex.Replace(toControl, @" ", "");

            // Example: the search "21.1 wall" becomes "211wall", and "21.1" plus "Wall" becomes
            // "211Wall". That matches ignoring case. An empty search after cleaning matches every
            // code.
            return toControl.Contains(searchValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Generate a generic quantity calculation list for when no classification specific calculations exist.
        /// </summary>
        private static List<MeasureDefinitionItem> DefaultMeasureCodes()
        {
            return new List<MeasureDefinitionItem>
            {
                new MeasureDefinitionItem("Default", default(CostCalculationItem), Calculators.CreateDefaultParameters(QuantityCalculator.CalculatorType.Volume), new Unit(UnitName.CubicMeter))
            };
        }

        /// <summary>
        /// Starting at the code itself, the nearest code in the ancestor chain with non-empty
        /// definitions wins. A null classification skips the loop and gets the default list.
        /// </summary>
        public static List<MeasureDefinitionItem> GetMeasurementCodes(this ClassificationCode classification)
        {
            ClassificationCode code = classification;
            while (code != null)
            {
                if (!code.MeasureDefinitions.IsNullOrEmpty())
                {
                    return code.MeasureDefinitions;
                }

                code = code.Parent;
            }
            
            return DefaultMeasureCodes();
        }

        /// <summary>
        /// Creates a visualization of the requested quantity according to the classification codes
        /// </summary>
        public static async Task<QuantityVisualization?> VisualizeQuantity(this QGuid product, ClassificationCode classification, Model model, Color color, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            // Only the classification's own definitions are used here; ancestors are not
            // consulted, unlike GetMeasurementCodes.
            if (!classification.MeasureDefinitions.Any())
            {
                return null;
            }

            // Takes the first definition whose parameters exist and instantiate to a non-null
            // calculator.
            var calculator = classification.MeasureDefinitions.Select(x => x.CalculatorParameters?.InstantiateCalculator()).FirstOrDefault(x => x != null);

            if (calculator == null)
            {
                return null;
            }

            return await calculator.Visualize(Std.ToEnumerable(product), model, color, scopeFilter, errors, isCanceledWithYield);
        }

        public static List<ClassificationCode> GetRootCodes(List<ClassificationCode> inputGroups, ClassificationTable system)
        {
            var roots = new HashSet<ClassificationCode>();
            foreach (ClassificationCode input in inputGroups)
            {
                ClassificationCode root = input;
                // Climbs until the parent id is null. The HashSet merges inputs that share a root,
                // and the returned list order is not defined.
                while (!root.ParentId.IsNull)
                {
                    root = root.Parent;
                }

                roots.Add(root);
            }

            return roots.ToList();
        }

        /// <summary>
        /// Produces a list of English descriptions of the different calculators defined on the classification.
        /// </summary>
        public static string GetMeasurementDefinitionSummary(ClassificationCode classificationCode)
        {
            string summary = "";

            // Each entry adds "<i>Default</i>" for the fallback definition, otherwise the
            // calculator type, otherwise the cost calculation name.
            classificationCode.GetMeasurementCodes().ForEach(delegate(MeasureDefinitionItem measureDefinition)
            {
                if (measureDefinition.Description.Equals("Default"))
                {
                    summary += "<i>Default</i>";
                }
                else 
                if (measureDefinition.CalculatorParameters != null)
                {
                    summary += measureDefinition.CalculatorParameters.Type;
                }
                else
                {
                    summary += measureDefinition.CostCalculation.Name;
                }

                // Example: definitions Volume and Area build "Volume, Area, ". The final two
                // characters are then cut, giving "Volume, Area".
                if (!summary.EndsWith(", "))
                {
                    summary += ", ";
                }
            });

            if (!summary.IsNullOrEmpty())
            {
                return summary[..^2];
            }
            
            return "";
        }

        public static string GetCleanedClassificationName(ClassificationCode code)
        {
            // Names already fully uppercase are kept. Otherwise only the first character is
            // capitalized, so "exterior walls" becomes "Exterior walls".
            string name = code.Name.ToUpper().Equals(code.Name) ? code.Name : char.ToUpper(code.Name[0]) + code.Name[1..];
            return name;
        }

        public static string GetCleanedClassificationText(ClassificationCode code)
        {
            string name = GetCleanedClassificationName(code);
            return $"{code.Identification}\n{name}";
        }

        public static List<T> GroupByParent<T>(List<T> inputGroups, ClassificationTable system, Func<T, LibraryDataId> getId, Func<ClassificationCode, List<T>, T> createItem, Action<T, T> addChild)
        {
            // Input ids must be distinct, since ToDictionary throws on a duplicate key. Parents
            // created below are added to this same map, so later groups can attach to them.
            Dictionary<LibraryDataId, T> generatedParents = inputGroups.ToDictionary(group => getId(group), group => group);
            var rootGroups = new List<T>();
            foreach (var group in inputGroups)
            {
                LibraryDataId childId = getId(group);
                bool hasAdded = false;
                // Climbs from the group toward the root. When the parent already has a node, the
                // current node is attached there and the climb stops. Otherwise a new parent node
                // is created holding the child, and the climb continues from that parent.
                while (!hasAdded)
                {
                    LibraryDataId parentId = system.GetClassificationCode(childId).ParentId;
                    
                    // The chain reached a root without finding an existing parent, so childId now
                    // holds that root's id.
                    if (parentId.IsNull)
                    {
                        break;
                    }

                    T child = generatedParents[childId];
                    if (generatedParents.ContainsKey(parentId))
                    {
                        addChild(generatedParents[parentId], child);
                        hasAdded = true;
                    }
                    else
                    {
                        var parentClass = system.GetClassificationCode(parentId);
                        generatedParents[parentId] = createItem(parentClass, new List<T> { child });
                    }

                    childId = parentId;
                }

                // Example: input A under 2 under root 1 creates P2 holding A, then P1 holding P2,
                // and P1 becomes a root. A later input B under 2 is simply added to P2.
                if (!hasAdded)
                {
                    rootGroups.Add(generatedParents[childId]);
                }
            }

            return rootGroups;
        }

        public static List<QuantityGroup> GroupByParent(List<QuantityGroup> inputGroups, ClassificationTable system)
        {
            Func<QuantityGroup, LibraryDataId> getId = quantityGroup => quantityGroup.ClassificationId;
            // Created parent groups carry the classification's id, identification and name, start
            // with empty totals, and hold the child list given to them.
            Func<ClassificationCode, List<QuantityGroup>, QuantityGroup> createItem = (parentClass, children) => new QuantityGroup(parentClass.Id, parentClass.Identification, parentClass.Name, new List<TotalQuantityValue>(), children, null);
            Action<QuantityGroup, QuantityGroup> addChild = (quantityGroup, child) => AddChild(quantityGroup, child);
            return GroupByParent(inputGroups, system, getId, createItem, addChild);
        }

        public static void AddChild(this QuantityGroup parent, QuantityGroup child)
        {
            parent.Children.Add(child);
        }
    }
}
