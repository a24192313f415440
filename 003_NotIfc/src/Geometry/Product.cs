/*
 * Wraps product entities from three schema versions as version-neutral objects that keep the
 * global id and the entity ids of the object placement and the representation. Element and the
 * feature-element classes add no data of their own; each constructor upcasts the entity and passes
 * it to its base, so the kinds differ only by type. ProductConversion picks the most specific
 * wrapper by matching the entity's runtime type, and falls back to a plain Product.
 */
using NotIfc.Ifc2x3;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
using Ifc4x3Add2 = NotIfc.Ifc4x3Add2;
using System;
using NotIfc.IfcCommon;
using Obtevia;
using MicroIfc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    public class Product : GeometryBase
    {
        public readonly QGuid GlobalId;
        /// <summary>
        /// IfcId.Null when the product has no placement; Representation follows the same rule.
        /// </summary>
        public readonly IfcId ObjectPlacement;
        public readonly IfcId Representation;

        public Product(Ifc2x3.IfcProduct item)
            : base(MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
        {
            this.GlobalId = item.GlobalId;
            this.ObjectPlacement = item.ObjectPlacement.HasValue ? item.ObjectPlacement.Value : IfcId.Null;
            this.Representation = item.Representation.HasValue ? item.Representation.Value : IfcId.Null;
        }

        public Product(Ifc4.IfcProduct item)
            : base(MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
        {
            this.GlobalId = item.GlobalId;
            this.ObjectPlacement = item.ObjectPlacement.HasValue ? item.ObjectPlacement.Value : IfcId.Null;
            this.Representation = item.Representation.HasValue ? item.Representation.Value : IfcId.Null;
        }

        public Product(Ifc4x3Add2.IfcProduct item)
            : base(MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
        {
            this.GlobalId = item.GlobalId;
            this.ObjectPlacement = item.ObjectPlacement.HasValue ? item.ObjectPlacement.Value : IfcId.Null;
            this.Representation = item.Representation.HasValue ? item.Representation.Value : IfcId.Null;
        }
    }

    public class Element : Product
    {
        /// <summary>
        /// The as-cast is an upcast, so a non-null item passes through unchanged.
        /// </summary>
        public Element(Ifc2x3.IfcElement item)
            : base(item as Ifc2x3.IfcProduct)
        { }

        public Element(Ifc4.IfcElement item)
            : base(item as Ifc4.IfcProduct)
        { }

        public Element(Ifc4x3Add2.IfcElement item)
            : base(item as Ifc4x3Add2.IfcProduct)
        { }
    }

    public class FeatureElement : Element
    {
        public FeatureElement(Ifc2x3.IfcFeatureElement item)
            : base(item as Ifc2x3.IfcElement)
        { }

        public FeatureElement(Ifc4.IfcFeatureElement item)
            : base(item as Ifc4.IfcElement)
        { }

        public FeatureElement(Ifc4x3Add2.IfcFeatureElement item)
            : base(item as Ifc4x3Add2.IfcElement)
        { }
    }

    /// <summary>
    /// The addition and subtraction wrappers differ only by type; ProductConversion chooses between
    /// them from the entity type.
    /// </summary>
    public class FeatureElementAddition : FeatureElement
    {
        public FeatureElementAddition(Ifc2x3.IfcFeatureElementAddition item)
            : base(item as Ifc2x3.IfcFeatureElement)
        { }

        public FeatureElementAddition(Ifc4.IfcFeatureElementAddition item)
            : base(item as Ifc4.IfcFeatureElement)
        { }

        public FeatureElementAddition(Ifc4x3Add2.IfcFeatureElementAddition item)
            : base(item as Ifc4x3Add2.IfcFeatureElement)
        { }
    }

    public class FeatureElementSubtraction : FeatureElement
    {
        public FeatureElementSubtraction(Ifc2x3.IfcFeatureElementSubtraction item)
            : base(item as Ifc2x3.IfcFeatureElement)
        { }

        public FeatureElementSubtraction(Ifc4.IfcFeatureElementSubtraction item)
            : base(item as Ifc4.IfcFeatureElement)
        { }

        public FeatureElementSubtraction(Ifc4x3Add2.IfcFeatureElementSubtraction item)
            : base(item as Ifc4x3Add2.IfcFeatureElement)
        { }
    }

    static class ProductConversion
    {
        /// <summary>
        /// Case order matters: both feature kinds are elements, so they are tested before the
        /// IfcElement case, which would otherwise catch them. The compiler rejects a case that an
        /// earlier one makes unreachable.
        /// </summary>
        public static Product Convert(Ifc2x3.IfcProduct item)
        {
            switch (item)
            {
                case Ifc2x3.IfcFeatureElementSubtraction feature: return new FeatureElementSubtraction(feature);
                case Ifc2x3.IfcFeatureElementAddition feature: return new FeatureElementAddition(feature);
                // Any other element, including a feature element that is neither an addition nor a
                // subtraction, becomes a plain Element.
                case Ifc2x3.IfcElement element: return new Element(element);

                // Products that are not elements keep only the base Product data.
                default: return new Product(item);
            }
        }

        public static Product Convert(Ifc4.IfcProduct item)
        {
            switch (item)
            {
                case Ifc4.IfcFeatureElementSubtraction feature: return new FeatureElementSubtraction(feature);
                case Ifc4.IfcFeatureElementAddition feature: return new FeatureElementAddition(feature);
                case Ifc4.IfcElement element: return new Element(element);

                default: return new Product(item);
            }
        }

        public static Product Convert(Ifc4x3Add2.IfcProduct item)
        {
            switch (item)
            {
                case Ifc4x3Add2.IfcFeatureElementSubtraction feature: return new FeatureElementSubtraction(feature);
                case Ifc4x3Add2.IfcFeatureElementAddition feature: return new FeatureElementAddition(feature);
                case Ifc4x3Add2.IfcElement element: return new Element(element);

                default: return new Product(item);
            }
        }
    }
}
