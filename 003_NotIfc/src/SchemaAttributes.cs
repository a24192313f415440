namespace NotIfc
{
    /// <summary>
    /// Declarative markers that some schema classes carry about themselves: the STEP keyword they
    /// read, their EXPRESS name and supertypes, their kind, and the reader that builds them. They
    /// hold the values they are given and change nothing in how a class behaves.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class IfcEntityAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Constructor)]
    public sealed class ModelCreationMethodAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class CallGraphUsedImplicitlyAttribute : System.Attribute
    {
    }

    /// <summary>The STEP keyword a reader method parses, for example "FACETEDBREP".</summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class ImportIfcStringAttribute : System.Attribute
    {
        public string Keyword { get; }

        public ImportIfcStringAttribute(string keyword) { Keyword = keyword; }
    }

    /// <summary>A number that identifies the class in the schema generator.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class IfcNumberAttribute : System.Attribute
    {
        public int Number { get; }

        public IfcNumberAttribute(int number) { Number = number; }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class EntityPropertiesAttribute : System.Attribute
    {
        public bool IsDefinedType { get; set; }
        public bool IsInstanceType { get; set; }
        public bool IsResource { get; set; }
        public bool IsAbstract { get; set; }
    }

    /// <summary>The class id a reader method builds and the reader's name.</summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class NotIfcFunctionAttribute : System.Attribute
    {
        public object ClassId { get; }
        public string Function { get; }

        public NotIfcFunctionAttribute(object classId, string function) { ClassId = classId; Function = function; }
    }

    /// <summary>The STEP keyword of a class and the schema version it belongs to.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExpressTypeAttribute : System.Attribute
    {
        public string Keyword { get; }
        public IfcVersion Version { get; }

        public ExpressTypeAttribute(string keyword, IfcVersion version) { Keyword = keyword; Version = version; }
    }

    /// <summary>The EXPRESS name of a class and its supertypes, root first, separated by spaces.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExpressHierarchyAttribute : System.Attribute
    {
        public string Name { get; }
        public string Supertypes { get; }

        public ExpressHierarchyAttribute(string name, string supertypes) { Name = name; Supertypes = supertypes; }
    }
}
