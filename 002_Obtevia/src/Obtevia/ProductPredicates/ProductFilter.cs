/*
 * Abstract predicate over model products. Subclasses implement Eval, and Filter applies it to a
 * sequence, looking up each product's scope filter by its model. Identity builds a filter that
 * accepts exactly a given set of references.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia.ProductPredicates {
    public abstract class ProductFilter
    {
        public abstract Task<bool> Eval(ModelProductReference productRef, ScopeFilter scopeFilter);

        /// <summary>
        /// Evaluates products one at a time, awaiting each Eval, and keeps input order. A duplicate
        /// in the input appears in the result as often as it passes.
        /// </summary>
        public virtual async Task<ModelProductReference[]> Filter(IEnumerable<ModelProductReference> products,
            ScopeFilters scopeFilters) {
            var result = new List<ModelProductReference>();
            foreach (var p in products) {
                if (await Eval(p, scopeFilters.GetScopeFilter(p.Model))) {
                    result.Add(p);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Duplicate references collapse in the set. Called with no arguments, the filter rejects
        /// every product.
        /// </summary>
        public static ProductFilter Identity(params ModelProductReference[] productRefs) {
            return IdentityFilter.Create(new HashSet<ModelProductReference>(productRefs));
        }


        private class IdentityFilter : ProductFilter
        {
            public readonly HashSet<ModelProductReference> ProductRefs;

            public static ProductFilter Create(HashSet<ModelProductReference> productRefs) {
                return new IdentityFilter(productRefs);
            }

            private IdentityFilter(HashSet<ModelProductReference> productRefs) {
                // Copies the set, so later changes to the caller's set don't affect this filter.
                ProductRefs = new HashSet<ModelProductReference>(productRefs);
            }

            public override async Task<bool> Eval(ModelProductReference productRef, ScopeFilter scopeFilter) {
                // Ignores the scope filter; the result depends only on ModelProductReference
                // equality.
                return ProductRefs.Contains(productRef);
            }
        }
    }
}
