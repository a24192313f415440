/*
 * Adds or removes one classification code for a set of products. Each method reads the model's
 * classification system, records one change per product in a fresh modification set, and then
 * applies the whole set in a single ApplyModification call. An empty product list still ends in
 * one call, with an empty set.
 */
using Obtevia.CalculationBasis;
using Obtevia.Library;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public static class ClassificationHelper
    {
        public static async Task Classify(IEnumerable<QGuid> products, ClassificationCode classification, Model model)
        {
            var classificationTable = await model.GetClassificationSystem();
            var classificationChanges = ClassificationTableModifications.StartNew();
            foreach (QGuid guid in products)
            {
                classificationChanges.AssignClassification(classification, guid, classificationTable);
            }
            await model.ApplyModification(classificationTableModifications: classificationChanges);
        }

        public static async Task RemoveClassification(IEnumerable<QGuid> products, ClassificationCode classification, Model model)
        {
            var classificationTable = await model.GetClassificationSystem();
            var classificationChanges = ClassificationTableModifications.StartNew();
            foreach (QGuid guid in products)
            {
                // Each detachment is recorded against the table read before the loop, not against
                // a table updated by earlier changes.
                classificationChanges.DetachClassification(classification, guid, classificationTable);
            }
            await model.ApplyModification(classificationTableModifications: classificationChanges);
        }
    }
}
