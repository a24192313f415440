// Stand-in for the Revit API (Autodesk.Revit.DB and its Structure, Mechanical, Electrical, Plumbing and
// Architecture namespaces): elements with ids, names, parameters and geometry, and the element classes the
// add-in tells apart. Only the members that the add-in calls, plus the constructors that let a test or an
// example fill a document. Walls, floors, roofs, instances and direct shapes get their category. No class derives from another unless the add-in's type switch allows it (Floor and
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
        OST_Walls = -2000002,
        OST_Floors = -2000003,
        OST_Roofs = -2000004,
        OST_Ceilings = -2000005,
        OST_Stairs = -2000006,
        OST_Ramps = -2000007,
        OST_Doors = -2000008,
        OST_Windows = -2000009,
        OST_Columns = -2000010,
        OST_StructuralColumns = -2000011,
        OST_StructuralFraming = -2000012,
        OST_Furniture = -2000013,
        OST_CurtainWallPanels = -2000014,
        OST_CurtainWallMullions = -2000015,
        OST_DuctCurves = -2000016,
        OST_FlexDuctCurves = -2000017,
        OST_PipeCurves = -2000018,
        OST_FlexPipeCurves = -2000019,
        OST_CableTray = -2000020,
        OST_Conduit = -2000021,
        OST_Parts = -2000022,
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

    /// <summary>A category of elements, compared by its id.</summary>
    public class Category
    {
        public Category(BuiltInCategory builtInCategory)
        {
            Id = new ElementId(builtInCategory);
            Name = builtInCategory switch
            {
                BuiltInCategory.OST_GenericModel => "Generic Models",
                BuiltInCategory.OST_StructuralColumns => "Structural Columns",
                BuiltInCategory.OST_StructuralFraming => "Structural Framing",
                BuiltInCategory.OST_CurtainWallPanels => "Curtain Panels",
                BuiltInCategory.OST_CurtainWallMullions => "Curtain Wall Mullions",
                BuiltInCategory.OST_DuctCurves => "Ducts",
                BuiltInCategory.OST_FlexDuctCurves => "Flex Ducts",
                BuiltInCategory.OST_PipeCurves => "Pipes",
                BuiltInCategory.OST_FlexPipeCurves => "Flex Pipes",
                BuiltInCategory.OST_CableTray => "Cable Trays",
                BuiltInCategory.OST_Conduit => "Conduits",
                _ => builtInCategory.ToString().Replace("OST_", ""),
            };
        }

        public ElementId Id { get; }

        public string Name { get; }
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

        private protected Element(Document document, BuiltInCategory category, ElementType type) : this(document)
        {
            Category = new Category(category);
            m_typeId = type?.Id ?? ElementId.InvalidElementId;
        }

        private readonly ElementId m_typeId = ElementId.InvalidElementId;

        public ElementId Id { get; }

        /// <summary>The element's category (settable so that a test or an example can classify plain elements).</summary>
        public Category Category { get; set; }

        /// <summary>The id of the element's type, InvalidElementId for elements without one.</summary>
        public ElementId GetTypeId() => m_typeId;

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

        /// <summary>The name of the family the type belongs to.</summary>
        public string FamilyName { get; set; } = "";
    }

    /// <summary>The type of a host element (wall, floor, roof), with its layers.</summary>
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure m_structure;

        public HostObjAttributes(Document document) : base(document)
        {
        }

        /// <summary>The type's layers, or null when it has none.</summary>
        public CompoundStructure GetCompoundStructure() => m_structure;

        public void SetCompoundStructure(CompoundStructure structure)
        {
            CompoundStructure old = m_structure;
            m_structure = structure;
            Document.RecordUndo(() => m_structure = old);
        }
    }

    /// <summary>The layers of a wall, floor or roof type, from the exterior side inwards.</summary>
    public class CompoundStructure
    {
        private readonly List<CompoundStructureLayer> m_layers;

        private CompoundStructure(IEnumerable<CompoundStructureLayer> layers)
        {
            m_layers = layers.ToList();
        }

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) => new CompoundStructure(layers);

        public IList<CompoundStructureLayer> GetLayers() => m_layers.ToList();
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, ElementId materialId)
        {
            Width = width;
            MaterialId = materialId;
        }

        /// <summary>The layer's thickness, in feet.</summary>
        public double Width { get; }

        public ElementId MaterialId { get; }
    }

    /// <summary>An element that hosts others and is made of layers: walls, floors, ceilings, roofs.</summary>
    public class HostObject : Element
    {
        private protected HostObject(Document document, BuiltInCategory category, ElementType type) : base(document, category, type)
        {
        }
    }

    public class View : Element
    {
        private readonly HashSet<ElementId> m_hiddenCategories = new HashSet<ElementId>();

        public View(Document document) : base(document)
        {
        }

        public bool GetCategoryHidden(ElementId categoryId) => m_hiddenCategories.Contains(categoryId);

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            if (hide)
            {
                m_hiddenCategories.Add(categoryId);
            }
            else
            {
                m_hiddenCategories.Remove(categoryId);
            }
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

        public FamilyInstance(Document document, FamilySymbol symbol, Transform transform, Element host)
            : this(document, symbol, transform, host, BuiltInCategory.OST_GenericModel)
        {
        }

        private protected FamilyInstance(Document document, FamilySymbol symbol, Transform transform, Element host, BuiltInCategory category)
            : base(document, category, symbol)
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

    public class WallType : HostObjAttributes
    {
        public WallType(Document document, WallKind kind) : base(document)
        {
            Kind = kind;
        }

        public WallKind Kind { get; }
    }

    public class FloorType : HostObjAttributes
    {
        public FloorType(Document document) : base(document)
        {
        }
    }

    /// <summary>A wall; a curtain wall (its type's kind Curtain) has a curtain grid.</summary>
    public class Wall : HostObject
    {
        public Wall(Document document, WallType wallType) : base(document, BuiltInCategory.OST_Walls, wallType)
        {
            WallType = wallType;
            CurtainGrid = wallType.Kind == WallKind.Curtain ? new CurtainGrid() : null;
        }

        public WallType WallType { get; }

        public CurtainGrid CurtainGrid { get; }
    }

    /// <summary>The panels and mullions of a curtain wall or curtain system.</summary>
    public class CurtainGrid
    {
        private readonly List<ElementId> m_panels = new List<ElementId>();
        private readonly List<ElementId> m_mullions = new List<ElementId>();

        public ICollection<ElementId> GetPanelIds() => m_panels.ToList();

        public ICollection<ElementId> GetMullionIds() => m_mullions.ToList();

        internal void Add(FamilyInstance member)
        {
            var list = member is Mullion ? m_mullions : m_panels;
            list.Add(member.Id);
            member.Document.RecordUndo(() => list.Remove(member.Id));
        }
    }

    public class CurtainGridSet : IEnumerable<CurtainGrid>
    {
        private readonly List<CurtainGrid> m_grids = new List<CurtainGrid>();

        public int Size => m_grids.Count;

        public bool Insert(CurtainGrid item)
        {
            if (m_grids.Contains(item))
            {
                return false;
            }
            m_grids.Add(item);
            return true;
        }

        public IEnumerator<CurtainGrid> GetEnumerator() => m_grids.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A panel of a curtain grid.</summary>
    public class Panel : FamilyInstance
    {
        public Panel(Document document, FamilySymbol symbol, Transform transform, Element host, CurtainGrid grid)
            : base(document, symbol, transform, host, BuiltInCategory.OST_CurtainWallPanels)
        {
            grid.Add(this);
        }
    }

    /// <summary>A mullion of a curtain grid.</summary>
    public class Mullion : FamilyInstance
    {
        public Mullion(Document document, FamilySymbol symbol, Transform transform, Element host, CurtainGrid grid)
            : base(document, symbol, transform, host, BuiltInCategory.OST_CurtainWallMullions)
        {
            grid.Add(this);
        }
    }

    /// <summary>An element whose shape is given directly as geometry.</summary>
    public class DirectShape : Element
    {
        private DirectShape(Document document, ElementId categoryId) : base(document)
        {
            Category = new Category((BuiltInCategory)categoryId.IntegerValue);
        }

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
        internal Part(Document document, ElementId sourceId) : base(document, BuiltInCategory.OST_Parts, null)
        {
            SourceId = sourceId;
        }

        internal ElementId SourceId { get; }
    }

    public class CeilingAndFloor : HostObject
    {
        private protected CeilingAndFloor(Document document, BuiltInCategory category, ElementType type) : base(document, category, type)
        {
        }
    }

    public class Floor : CeilingAndFloor
    {
        public Floor(Document document, FloorType floorType) : base(document, BuiltInCategory.OST_Floors, floorType)
        {
        }
    }

    public class Ceiling : CeilingAndFloor
    {
        public Ceiling(Document document) : base(document, BuiltInCategory.OST_Ceilings, null)
        {
        }
    }

    /// <summary>A roof; a roof made as a curtain system has curtain grids.</summary>
    public class RoofBase : HostObject
    {
        public RoofBase(Document document, HostObjAttributes roofType) : base(document, BuiltInCategory.OST_Roofs, roofType)
        {
        }

        public CurtainGridSet CurtainGrids { get; } = new CurtainGridSet();
    }

    public class AreaScheme : Element { public AreaScheme(Document document) : base(document) { } }
    public class AssemblyInstance : Element { public AssemblyInstance(Document document) : base(document) { } }
    public class BeamSystem : Element { public BeamSystem(Document document) : base(document) { } }
    public class WallFoundation : Element { public WallFoundation(Document document) : base(document) { } }
    public class CurveElement : Element { public CurveElement(Document document) : base(document) { } }
    public class CurtainSystem : Element
    {
        public CurtainSystem(Document document) : base(document)
        {
        }

        public CurtainGridSet CurtainGrids { get; } = new CurtainGridSet();
    }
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
