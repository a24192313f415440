/*
 * Extension helpers that read, write and filter tagged integer attributes on IwAObject instances.
 * Both IsOperationAttribute and GetOperationAttributes decide what counts as an operation
 * attribute only by its tag, through AttributeIds.IsOperationAttributeTag, so they agree on one
 * tag set. The IwAObject int writer updates the first attribute with a matching tag in place and
 * creates a new IwTaggedIntAttribute only when none exists. The readers return -1 or a list when
 * asked for a tag.
 */
namespace OblaVio.Attributes;

using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using System.Linq;

public static class AttributeExtensions
{
    /// <summary>
    /// Checks if the given IwAttribute is an Operation Attribute.
    /// </summary>
    /// <param name="attr">The attribute to check.</param>
    /// <returns>True if it's an Operation Attribute, false otherwise.</returns>
    public static bool IsOperationAttribute(IwAttribute attr)
    {
        // Only tagged attributes carry a tag, so any other attribute is rejected before the tag
        // test.
        if (attr is not IwTaggedAttribute tagged)
            return false;
        
        return AttributeIds.IsOperationAttributeTag(tagged.Tag);
    }
    public static List<IwAttribute> GetOperationAttributes(this IwAObject obj)
    {
        if (obj == null)
        {
            // A null object yields an empty list rather than null, so callers can iterate without
            // a check.
            return new List<IwAttribute>();
        }

        IEnumerable<IwTaggedAttribute> ints = from attr in obj.EnumerateAttributes<IwTaggedIntAttribute>() select attr;
        IEnumerable<IwTaggedAttribute> intList = from attr in obj.EnumerateAttributes<IwTaggedIntListAttribute>() select attr;

        // Int-list attributes come first in the result, followed by single-int ones; tagged
        // attributes of other kinds are not collected.
        var allAttributes = intList.Concat(ints).ToList();

        List<IwAttribute> operationAttrs = allAttributes
            .Where(a => AttributeIds.IsOperationAttributeTag(a.Tag))
            .Select(attr => (IwAttribute)attr)
            .ToList();

        return operationAttrs;
    }

    public static void AddAttributes(this IwAObject obj, List<IwAttribute> attributes)
    {
        // A null object or list makes the call a no-op.
        if (obj == null || attributes == null)
        {
            return;
        }

        foreach (IwAttribute attribute in attributes)
        {
            obj.AddAttribute(attribute);
        }
    }

    public static void AddIntAttribute(this Edge edge, string tag, int value)
    {
        var vertexAttribute = IwTaggedAttribute.FindFirstAttribute<IwTaggedIntAttribute>(edge.GetFirst(), tag);
        if (vertexAttribute == null)
        {
            var instanceAttribute = new IwTaggedIntAttribute(value, tag);
            edge.AddAttribute(instanceAttribute);
        }
        else
        {
            vertexAttribute.Data = value;
        }
    }

    public static void AddIntAttribute(this IwAObject obj, string tag, int value)
    {
        if (obj == null)
        {
            return;
        }
        
        var intAttribute = IwTaggedAttribute.FindFirstAttribute<IwTaggedIntAttribute>(obj, tag);
        // Acts as an upsert: setting tag "x" to 3 and then to 5 leaves one attribute holding 5.
        if (intAttribute == null)
        {
            var instanceAttribute = new IwTaggedIntAttribute(value, tag);
            obj.AddAttribute(instanceAttribute);
        }
        else
        {
           intAttribute.Data = value;
        }
    }

    public static int IntFromAttribute(this IwAObject obj, string tag)
    {
        var intAttribute = IwTaggedAttribute.FindFirstAttribute<IwTaggedIntAttribute>(obj, tag);
        if (intAttribute == null)
        {
            // -1 stands for no attribute with this tag, so a stored -1 reads the same as a missing
            // one.
            return -1;
        }
        return intAttribute.Data;
    }

    public static List<int> IntsFromAttribute(this IwAObject obj, string tag)
    {
        // Collects every int attribute with this tag, whereas IntFromAttribute reads only the
        // first.
        var intAttributes = IwTaggedAttribute.FindAttributes<IwTaggedIntAttribute>(obj, tag);
        return intAttributes.Select(attr => attr.Data).ToList();
    }
}
