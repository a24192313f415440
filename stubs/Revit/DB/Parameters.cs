// Stand-in for the Revit API (Autodesk.Revit.DB): parameters with their definitions, storage types and values,
// the parameter set of an element and the labels of parameter groups. Only the members that the add-in calls,
// plus the constructors and setters that let a test or an example give elements parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None,
        Integer,
        Double,
        String,
        ElementId,
    }

    /// <summary>The parameters Revit defines itself (a sample of them).</summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_MARK = -1001,
        ALL_MODEL_INSTANCE_COMMENTS = -1002,
        ELEM_TYPE_PARAM = -1003,
        HOST_AREA_COMPUTED = -1004,
        HOST_VOLUME_COMPUTED = -1005,
        WALL_USER_HEIGHT_PARAM = -1006,
        MATERIAL_ID_PARAM = -1007,
        FUNCTION_PARAM = -1008,
        IFC_EXPORT_ELEMENT_AS = -1009,
    }

    /// <summary>The groups parameters are shown in.</summary>
    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_CONSTRAINTS = -5000,
        PG_GEOMETRY = -4999,
        PG_MATERIALS = -4998,
        PG_IDENTITY_DATA = -4997,
        PG_CONSTRUCTION = -4996,
        PG_PHASING = -4995,
        PG_DATA = -4994,
    }

    public static class LabelUtils
    {
        /// <summary>The name a group is shown under.</summary>
        public static string GetLabelFor(BuiltInParameterGroup parameterGroup) => parameterGroup switch
        {
            BuiltInParameterGroup.PG_CONSTRAINTS => "Constraints",
            BuiltInParameterGroup.PG_GEOMETRY => "Dimensions",
            BuiltInParameterGroup.PG_MATERIALS => "Materials and Finishes",
            BuiltInParameterGroup.PG_IDENTITY_DATA => "Identity Data",
            BuiltInParameterGroup.PG_CONSTRUCTION => "Construction",
            BuiltInParameterGroup.PG_PHASING => "Phasing",
            BuiltInParameterGroup.PG_DATA => "Data",
            _ => "Other",
        };
    }

    public abstract class Definition
    {
        private readonly ForgeTypeId m_dataType;

        private protected Definition(string name, BuiltInParameterGroup group, ForgeTypeId dataType)
        {
            Name = name;
            ParameterGroup = group;
            m_dataType = dataType ?? new ForgeTypeId();
        }

        public string Name { get; }

        public BuiltInParameterGroup ParameterGroup { get; }

        /// <summary>The parameter's spec (SpecTypeId.Length, SpecTypeId.Boolean.YesNo, ...); empty for plain text or numbers.</summary>
        public ForgeTypeId GetDataType() => m_dataType;
    }

    /// <summary>The definition of a parameter the document holds: built in (BuiltInParameter set) or added to the project.</summary>
    public class InternalDefinition : Definition
    {
        public InternalDefinition(string name, BuiltInParameter builtInParameter, BuiltInParameterGroup group,
            ForgeTypeId dataType, bool visible) : base(name, group, dataType)
        {
            BuiltInParameter = builtInParameter;
            Visible = visible;
        }

        public BuiltInParameter BuiltInParameter { get; }

        public bool Visible { get; }
    }

    /// <summary>A value of an element, stored as an integer, a double (in internal units), a string or an element id.</summary>
    public class Parameter
    {
        private object m_value;

        public Parameter(Definition definition, StorageType storageType)
        {
            Definition = definition;
            StorageType = storageType;
        }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        public bool HasValue => m_value != null;

        /// <summary>The element the parameter belongs to (set when it is inserted into the element's parameters).</summary>
        internal Element Element { get; set; }

        public bool Set(int value) => SetValue(StorageType.Integer, value);
        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(string value) => SetValue(StorageType.String, value);
        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        public int AsInteger() => m_value is int i ? i : 0;
        public double AsDouble() => m_value is double d ? d : 0;
        public string AsString() => StorageType == StorageType.String ? (string)m_value : null;
        public ElementId AsElementId() => m_value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>The value as the user sees it: a referenced element's name, Yes/No, or a number in the display unit.</summary>
        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.String:
                    return AsString();
                case StorageType.Integer when HasValue:
                    return Definition.GetDataType() == SpecTypeId.Boolean.YesNo ? (AsInteger() != 0 ? "Yes" : "No")
                        : AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.Double when HasValue:
                    return Element != null ? Element.Document.GetUnits().Format(Definition.GetDataType(), AsDouble())
                        : AsDouble().ToString("0.###", CultureInfo.InvariantCulture);
                case StorageType.ElementId when HasValue:
                    return Element?.Document.GetElement(AsElementId())?.Name;
                default:
                    return null;
            }
        }

        /// <summary>The unit the value is shown in: the document's display unit of the parameter's spec (empty if it has none).</summary>
        public ForgeTypeId GetUnitTypeId()
        {
            if (StorageType != StorageType.Double)
            {
                throw new InvalidOperationException("Only parameters that store doubles have units.");
            }
            try
            {
                return (Element?.Document.GetUnits() ?? new Units()).GetFormatOptions(Definition.GetDataType()).GetUnitTypeId();
            }
            catch (ArgumentException)
            {
                return new ForgeTypeId();
            }
        }

        private bool SetValue(StorageType type, object value)
        {
            if (type != StorageType)
            {
                return false;
            }
            object old = m_value;
            m_value = value;
            Element?.Document.RecordUndo(() => m_value = old);
            return true;
        }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly Element m_element;
        private readonly List<Parameter> m_parameters = new List<Parameter>();

        internal ParameterSet(Element element)
        {
            m_element = element;
        }

        public int Size => m_parameters.Count;

        /// <summary>Adds a parameter to the element; false when it already has it.</summary>
        public bool Insert(Parameter item)
        {
            if (m_parameters.Contains(item))
            {
                return false;
            }
            item.Element = m_element;
            m_parameters.Add(item);
            return true;
        }

        public ParameterSetIterator ForwardIterator() => new ParameterSetIterator(m_parameters);

        public IEnumerator GetEnumerator() => m_parameters.GetEnumerator();
    }

    public class ParameterSetIterator
    {
        private readonly List<Parameter> m_parameters;
        private int m_index = -1;

        internal ParameterSetIterator(List<Parameter> parameters)
        {
            m_parameters = parameters;
        }

        public bool MoveNext() => ++m_index < m_parameters.Count;

        public object Current => m_index >= 0 && m_index < m_parameters.Count ? m_parameters[m_index]
            : throw new InvalidOperationException("The iterator is not on an element.");
    }
}
