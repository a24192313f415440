/*
 * Identifies one product within one model and supports equality, hashing and ordering. Two
 * references are equal when their models are equal by the default comparer and their product ids
 * are equal.
 */
using System;
using System.Collections.Generic;

namespace Obtevia.ProductPredicates
{
    public class ModelProductReference : IComparable<ModelProductReference>
    {
        public readonly Model Model;
        public readonly QGuid ProductId;
        public ModelProductReference(Model model, QGuid productId)
        {
            Model = model;
            ProductId = productId;
        }

        public override bool Equals(object? obj)
        {
            return obj is ModelProductReference that &&
                   EqualityComparer<Model>.Default.Equals(Model, that.Model) &&
                   ProductId == that.ProductId;
        }

        public override int GetHashCode() => HashCode.Combine(Model, ProductId);

        /// <summary>
        /// Sorts first by the model's Id using culture-sensitive string.Compare, then by product
        /// id, so sorted references group by model.
        /// </summary>
        public int CompareTo(ModelProductReference? that)
        {
            var comp = string.Compare(Model.Id, that.Model.Id);
            if (comp != 0) return comp;
            return ProductId.CompareTo(that.ProductId);
        }
    }
}
