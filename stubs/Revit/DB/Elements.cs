// Stand-in for the Revit API (Autodesk.Revit.DB and its Structure, Mechanical, Electrical, Plumbing and
// Architecture namespaces): elements with ids, names, parameters and geometry, and the element classes the
// add-in tells apart. Only the members that the add-in calls, plus the constructors that let a test or an
// example fill a document. No class derives from another unless the add-in's type switch allows it (Floor and
// Ceiling derive from CeilingAndFloor; nothing derives from FamilyInstance, Part, Wall, HostedSweep or
// SpatialElement).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000001,
    }

    /// <summary>An element's id; built-in categories have negative ids.</summary>
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public ElementId(BuiltInCategory id) : this((int)id)
        {
        }

        public static ElementId InvalidElementId { get; } = new ElementId(-1);

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => other is not null && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    /// <summary>The elements selected when a command runs.</summary>
    public class ElementSet
    {
    }

    public class Category
    {
        public Category(BuiltInCategory builtInCategory)
        {
            Id = new ElementId(builtInCategory);
        }

        public ElementId Id { get; }
    }

    /// <summary>An element of a document: an id, a name, parameters and (for model elements) geometry.</summary>
    public class Element
    {
        private string m_name = "";
        private GeometryElement m_geometry;

        /// <summary>Creates the element in the document, which gives it the next free id.</summary>
        public Element(Document document)
        {
            Document = document;
            Parameters = new ParameterSet(this);
            Id = document.Add(this);
        }

        public ElementId Id { get; }

        public Document Document { get; }

        public string Name
        {
            get => m_name;
            set
            {
                string old = m_name;
                m_name = value ?? "";
                Document.RecordUndo(() => m_name = old);
            }
        }

        public ParameterSet Parameters { get; }

        /// <summary>The element's built-in parameter, or null when it has none.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) => Parameters.Cast<Parameter>()
            .FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);

        /// <summary>The element's geometry, or null when it has none.</summary>
        public virtual GeometryElement get_Geometry(Options options) => m_geometry;

        /// <summary>Gives the element its geometry (solids, meshes, instances); the stand-in's way to model elements.</summary>
        public void SetGeometry(IEnumerable<GeometryObject> geometry)
        {
            GeometryElement old = m_geometry;
            m_geometry = new GeometryElement(geometry);
            Document.RecordUndo(() => m_geometry = old);
        }

        private protected bool HasOwnGeometry => m_geometry != null;
    }

    /// <summary>A type of elements (a family type, a wall type, ...).</summary>
    public class ElementType : Element
    {
        public ElementType(Document document) : base(document)
        {
        }
    }

    public class View : Element
    {
        public View(Document document) : base(document)
        {
        }
    }

    public class GraphicsStyle : Element
    {
        public GraphicsStyle(Document document, Category category) : base(document)
        {
            GraphicsStyleCategory = category;
        }

        public Category GraphicsStyleCategory { get; }
    }

    /// <summary>An RGB colour; a material without a colour has an invalid one.</summary>
    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
            IsValid = true;
        }

        private Color()
        {
        }

        internal static Color Invalid => new Color();

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsValid { get; }
    }

    public class Material : Element
    {
        public Material(Document document) : base(document)
        {
        }

        public Color Color { get; set; } = Color.Invalid;

        /// <summary>0 (opaque) to 100 (fully transparent).</summary>
        public int Transparency { get; set; }
    }

    /// <summary>A family type; its geometry is in the family's own coordinates.</summary>
    public class FamilySymbol : ElementType
    {
        public FamilySymbol(Document document) : base(document)
        {
        }
    }

    /// <summary>A placed family type. Unless it has geometry of its own, its geometry is the type's, placed by its transform.</summary>
    public class FamilyInstance : Element
    {
        private readonly Transform m_transform;

        public FamilyInstance(Document document, FamilySymbol symbol, Transform transform, Element host) : base(document)
        {
            Symbol = symbol;
            m_transform = new Transform(transform);
            Host = host;
        }

        public FamilySymbol Symbol { get; }

        public Element Host { get; }

        public Transform GetTransform() => new Transform(m_transform);

        public override GeometryElement get_Geometry(Options options)
        {
            if (HasOwnGeometry)
            {
                return base.get_Geometry(options);
            }
            GeometryElement symbolGeometry = Symbol.get_Geometry(options);
            return symbolGeometry == null ? null : new GeometryElement(new[] { new GeometryInstance(symbolGeometry, m_transform) });
        }
    }

    public enum WallKind
    {
        Unknown,
        Basic,
        Curtain,
        Stacked,
    }

    public class WallType : ElementType
    {
        public WallType(Document document, WallKind kind) : base(document)
        {
            Kind = kind;
        }

        public WallKind Kind { get; }
    }

    public class Wall : Element
    {
        public Wall(Document document, WallType wallType) : base(document)
        {
            WallType = wallType;
        }

        public WallType WallType { get; }
    }

    /// <summary>An element whose shape is given directly as geometry.</summary>
    public class DirectShape : Element
    {
        private DirectShape(Document document, ElementId categoryId) : base(document)
        {
            CategoryId = categoryId;
        }

        internal ElementId CategoryId { get; }

        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            document.CheckModifiable();
            return new DirectShape(document, categoryId);
        }

        public void SetShape(IList<GeometryObject> shape)
        {
            Document.CheckModifiable();
            SetGeometry(shape);
        }
    }

    /// <summary>A piece of a host element, made by PartUtils.CreateParts.</summary>
    public class Part : Element
    {
        internal Part(Document document, ElementId sourceId) : base(document)
        {
            SourceId = sourceId;
        }

        internal ElementId SourceId { get; }
    }

    public class CeilingAndFloor : Element
    {
        public CeilingAndFloor(Document document) : base(document)
        {
        }
    }

    public class Floor : CeilingAndFloor
    {
        public Floor(Document document) : base(document)
        {
        }
    }

    public class Ceiling : CeilingAndFloor
    {
        public Ceiling(Document document) : base(document)
        {
        }
    }

    public class RoofBase : Element
    {
        public RoofBase(Document document) : base(document)
        {
        }
    }

    public class AreaScheme : Element { public AreaScheme(Document document) : base(document) { } }
    public class AssemblyInstance : Element { public AssemblyInstance(Document document) : base(document) { } }
    public class BeamSystem : Element { public BeamSystem(Document document) : base(document) { } }
    public class WallFoundation : Element { public WallFoundation(Document document) : base(document) { } }
    public class CurveElement : Element { public CurveElement(Document document) : base(document) { } }
    public class CurtainSystem : Element { public CurtainSystem(Document document) : base(document) { } }
    public class FaceWall : Element { public FaceWall(Document document) : base(document) { } }
    public class FilledRegion : Element { public FilledRegion(Document document) : base(document) { } }
    public class Grid : Element { public Grid(Document document) : base(document) { } }
    public class HostedSweep : Element { public HostedSweep(Document document) : base(document) { } }
    public class WallSweep : Element { public WallSweep(Document document) : base(document) { } }
    public class SpatialElement : Element { public SpatialElement(Document document) : base(document) { } }
    public class TextNote : Element { public TextNote(Document document) : base(document) { } }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctInsulation : Element { public DuctInsulation(Document document) : base(document) { } }
    public class DuctLining : Element { public DuctLining(Document document) : base(document) { } }
    public class Zone : Element { public Zone(Document document) : base(document) { } }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class ElectricalSystem : Element { public ElectricalSystem(Document document) : base(document) { } }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeInsulation : Element { public PipeInsulation(Document document) : base(document) { } }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Railing : Element { public Railing(Document document) : base(document) { } }
    public class TopographySurface : Element { public TopographySurface(Document document) : base(document) { } }
}

namespace Autodesk.Revit.DB.Structure
{
    public class FabricArea : Element { public FabricArea(Document document) : base(document) { } }
    public class FabricSheet : Element { public FabricSheet(Document document) : base(document) { } }
    public class RebarCoupler : Element { public RebarCoupler(Document document) : base(document) { } }
    public class Truss : Element { public Truss(Document document) : base(document) { } }
    public class StructuralConnectionHandler : Element { public StructuralConnectionHandler(Document document) : base(document) { } }
    public class AreaReinforcement : Element { public AreaReinforcement(Document document) : base(document) { } }
    public class PathReinforcement : Element { public PathReinforcement(Document document) : base(document) { } }
    public class Rebar : Element { public Rebar(Document document) : base(document) { } }
    public class RebarContainer : Element { public RebarContainer(Document document) : base(document) { } }
}

namespace Autodesk.Revit.DB.IFC
{
    public static class ExporterIFCUtils
    {
        /// <summary>The family type the instance was placed from (the stand-in never swaps types).</summary>
        public static FamilySymbol GetOriginalSymbol(FamilyInstance familyInstance) => familyInstance.Symbol;
    }
}
