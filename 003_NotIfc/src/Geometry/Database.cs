/*
 * Wraps one parsed IFC model of one of three schema versions (2x3, 4 or 4x3 Add2) and exposes its
 * entities through schema-neutral geometry wrapper types. Each constructor records the version and
 * stores the given database in its matching field, setting the other two to null. Every member
 * then switches on Version to reach the one populated database, so the version-specific schema
 * types never leave this class. GetObject resolves a single entity by id into a wrapper, and the
 * All* properties enumerate every entity of one class id and wrap each one lazily. All fields are
 * readonly, so the version and database chosen at construction stay fixed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Obtevia.MicroIfc;
using MicroIfc = Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
    /// <summary>
    /// Façade over exactly one schema-specific database; Version is the invariant that tells which
    /// of the three private fields holds it.
    /// </summary>
    public sealed class Database
    {
        /// <summary>
        /// Set only by the constructors, which use the three values handled by every switch below;
        /// any other value would reach the default branches and throw NotImplementedException.
        /// </summary>
        public readonly MicroIfc.IfcVersion Version;
        private readonly Ifc2x3.IfcDatabase _db2x3;
        /// <summary>
        /// Guards against reading the wrong schema: if Version is not Ifc2x3Tc1 this throws
        /// ArgumentNullException rather than returning the null field, so callers should check
        /// Version before choosing an accessor.
        /// </summary>
        public Ifc2x3.IfcDatabase Database2x3 { get { if (Version != MicroIfc.IfcVersion.Ifc2x3Tc1) { throw new ArgumentNullException(); } return _db2x3; } }
        private readonly Ifc4.IfcDatabase _db4;
        /// <summary>
        /// Same guard as Database2x3, but only Ifc4Add2Tc1 passes; under any other version the
        /// getter throws instead of returning null.
        /// </summary>
        public Ifc4.IfcDatabase Database4 { get { if (Version != MicroIfc.IfcVersion.Ifc4Add2Tc1) { throw new ArgumentNullException(); } return _db4; } }
        private readonly Ifc4x3Add2.IfcDatabase _db4x3add2;
        /// <summary>
        /// Same guard pattern again, passing only when Version is Ifc4x3Add2.
        /// </summary>
        public Ifc4x3Add2.IfcDatabase Database4x3Add2 { get { if (Version != MicroIfc.IfcVersion.Ifc4x3Add2) { throw new ArgumentNullException(); } return _db4x3add2; } }

        /// <summary>
        /// Selects the 2x3 schema; the other two fields are nulled explicitly, which keeps the rule
        /// that only the field matching Version is used.
        /// </summary>
        public Database(Ifc2x3.IfcDatabase db)
        {
            this.Version = MicroIfc.IfcVersion.Ifc2x3Tc1;
            this._db2x3 = db;
            this._db4 = null;
            this._db4x3add2 = null;
        }

        /// <summary>
        /// Selects the IFC4 schema and keeps only _db4; the argument is stored without a null
        /// check.
        /// </summary>
        public Database(Ifc4.IfcDatabase db)
        {
            this.Version = MicroIfc.IfcVersion.Ifc4Add2Tc1;
            this._db2x3 = null;
            this._db4 = db;
            this._db4x3add2 = null;
        }

        /// <summary>
        /// Selects the 4x3 Add2 schema and keeps only _db4x3add2.
        /// </summary>
        public Database(Ifc4x3Add2.IfcDatabase db)
        {
            this.Version = MicroIfc.IfcVersion.Ifc4x3Add2;
            this._db2x3 = null;
            this._db4 = null;
            this._db4x3add2 = db;
        }

        /// <summary>
        /// Looks up one entity by id in the active database and maps its runtime type to a wrapper,
        /// returning null when the type is not one of the handled ones. The branch matching Version
        /// runs a chain of type tests, and the first match wins. A class deriving from two tested
        /// types therefore lands in the earlier branch, so reordering the tests can change the
        /// result. Some matches construct a wrapper directly and others hand the entity to a
        /// Convert helper whose return value is passed straight back.
        /// </summary>
        public GeometryBase GetObject(IfcId ifcId)
        {
            GeometryBase result;
            // The three cases repeat the same chain for different schema namespaces; a new entity
            // kind must be added to each case so that all versions keep the same results.
            switch (this.Version)
            {
                case MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // If the lookup yields null, no `is` pattern matches, so control falls
                        // through to the final else and the method returns null rather than
                        // throwing.
                        Ifc2x3.IfcBase x = this._db2x3.GetObject(ifcId);
                        // Style shading is tested before the geometry families and comes back as a
                        // SurfaceColour wrapper.
                        if (x is Ifc2x3.IfcSurfaceStyleShading xs)
                        {
                            result = new SurfaceColour(xs);
                        }
                        else if (x is Ifc2x3.IfcParameterValue pv)
                        {
                            result = new ParameterValue(pv);
                        }
                        else if (x is Ifc2x3.IfcProfileDef pd)
                        {
                            // Profile definitions are tested before representation items, so a
                            // type matching both is converted as a profile.
                            result = ProfileDefConversion.Convert(pd);
                        }
                        else if (x is Ifc2x3.IfcRepresentationItem ri)
                        {
                            // Any representation item not caught by an earlier test is handed to
                            // RepresentationItemConversion.
                            result = RepresentationItemConversion.Convert(ri);
                        }
                        else if (x is Ifc2x3.IfcProduct p)
                        {
                            // Products, relationships and representations follow; because none of
                            // these tests matched earlier, each sees only entities outside the
                            // item and profile families.
                            result = ProductConversion.Convert(p);
                        }
                        else if (x is Ifc2x3.IfcRelationship r)
                        {
                            result = RelationConversion.Convert(r);
                        }
                        else if (x is Ifc2x3.IfcRepresentation ir)
                        {
                            result = RepresentationConversion.Convert(ir);
                        }
                        else if (x is Ifc2x3.IfcRepresentationMap irm)
                        {
                            result = new RepresentationMap(irm);
                        }
                        else if (x is Ifc2x3.IfcProductRepresentation irp)
                        {
                            result = ProductRepresentationConversion.Convert(irp);
                        }
                        else if (x is Ifc2x3.IfcShapeAspect isa)
                        {
                            result = new ShapeAspect(isa);
                        }
                        else if (x is Ifc2x3.IfcObjectPlacement iop)
                        {
                            // Placements are tested last, so a placement type that also matched an
                            // earlier test would never reach this branch.
                            result = ObjectPlacementConversion.Convert(iop);
                        }
                        else
                        {
                            // Unrecognised entity types give null instead of an exception; callers
                            // must check the result.
                            result = null;
                        }
                        break;
                    }
                case MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        // The IFC4 chain matches the 2x3 one but adds IfcLineIndex and
                        // IfcArcIndex, which the 2x3 branch does not test.
                        Ifc4.IfcBase x = this._db4.GetObject(ifcId);
                        if (x is Ifc4.IfcSurfaceStyleShading xs)
                        {
                            result = new SurfaceColour(xs);
                        }
                        else if (x is Ifc4.IfcParameterValue pv)
                        {
                            result = new ParameterValue(pv);
                        }
                        else if (x is Ifc4.IfcLineIndex li)
                        {
                            result = new LineIndex(li);
                        }
                        else if (x is Ifc4.IfcArcIndex ai)
                        {
                            result = new ArcIndex(ai);
                        }
                        else if (x is Ifc4.IfcProfileDef pd)
                        {
                            result = ProfileDefConversion.Convert(pd);
                        }
                        else if (x is Ifc4.IfcRepresentationItem ri)
                        {
                            result = RepresentationItemConversion.Convert(ri);
                        }
                        else if (x is Ifc4.IfcProduct p)
                        {
                            result = ProductConversion.Convert(p);
                        }
                        else if (x is Ifc4.IfcRelationship r)
                        {
                            result = RelationConversion.Convert(r);
                        }
                        else if (x is Ifc4.IfcRepresentation ir)
                        {
                            result = RepresentationConversion.Convert(ir);
                        }
                        else if (x is Ifc4.IfcRepresentationMap irm)
                        {
                            result = new RepresentationMap(irm);
                        }
                        else if (x is Ifc4.IfcProductRepresentation irp)
                        {
                            result = ProductRepresentationConversion.Convert(irp);
                        }
                        else if (x is Ifc4.IfcShapeAspect isa)
                        {
                            result = new ShapeAspect(isa);
                        }
                        else if (x is Ifc4.IfcObjectPlacement iop)
                        {
                            result = ObjectPlacementConversion.Convert(iop);
                        }
                        else
                        {
                            // As in the 2x3 branch, anything unmatched yields null.
                            result = null;
                        }
                        break;
                    }
                case MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        // The 4x3 Add2 chain follows the IFC4 order test for test, including the
                        // index types.
                        Ifc4x3Add2.IfcBase x = this._db4x3add2.GetObject(ifcId);
                        if (x is Ifc4x3Add2.IfcSurfaceStyleShading xs)
                        {
                            result = new SurfaceColour(xs);
                        }
                        else if (x is Ifc4x3Add2.IfcParameterValue pv)
                        {
                            result = new ParameterValue(pv);
                        }
                        else if (x is Ifc4x3Add2.IfcLineIndex li)
                        {
                            result = new LineIndex(li);
                        }
                        else if (x is Ifc4x3Add2.IfcArcIndex ai)
                        {
                            result = new ArcIndex(ai);
                        }
                        else if (x is Ifc4x3Add2.IfcProfileDef pd)
                        {
                            result = ProfileDefConversion.Convert(pd);
                        }
                        else if (x is Ifc4x3Add2.IfcRepresentationItem ri)
                        {
                            result = RepresentationItemConversion.Convert(ri);
                        }
                        else if (x is Ifc4x3Add2.IfcProduct p)
                        {
                            result = ProductConversion.Convert(p);
                        }
                        else if (x is Ifc4x3Add2.IfcRelationship r)
                        {
                            result = RelationConversion.Convert(r);
                        }
                        else if (x is Ifc4x3Add2.IfcRepresentation ir)
                        {
                            result = RepresentationConversion.Convert(ir);
                        }
                        else if (x is Ifc4x3Add2.IfcRepresentationMap irm)
                        {
                            result = new RepresentationMap(irm);
                        }
                        else if (x is Ifc4x3Add2.IfcProductRepresentation irp)
                        {
                            result = ProductRepresentationConversion.Convert(irp);
                        }
                        else if (x is Ifc4x3Add2.IfcShapeAspect isa)
                        {
                            result = new ShapeAspect(isa);
                        }
                        else if (x is Ifc4x3Add2.IfcObjectPlacement iop)
                        {
                            result = ObjectPlacementConversion.Convert(iop);
                        }
                        else
                        {
                            // Unmatched 4x3 entities also yield null.
                            result = null;
                        }
                        break;
                    }
                default:
                    // The exception carries the enum value's name, so an unsupported version shows
                    // up in the message.
                    throw new NotImplementedException(Version.ToString());
            }
            return result;
        }

        /// <summary>
        /// Enumerates every entity the active database returns for the IfcProduct class id and
        /// wraps each in a Product. The getter is not an iterator, so the version switch and the
        /// GetAllEntitiesOfType call run when the property is read, while Select wraps each entity
        /// only as the sequence is walked. Walking it twice creates new Product objects each time.
        /// </summary>
        public IEnumerable<Product> AllProducts
        {
            get
            {
                IEnumerable<Product> products;
                switch (Version)
                {
                    // The explicit cast assumes every entity returned for IfcProduct converts to
                    // the schema's IfcProduct; any other entity in that list would raise
                    // InvalidCastException during enumeration, not when the property is read.
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: products = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcProduct).Select(x => new Product((Ifc2x3.IfcProduct)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: products = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcProduct).Select(x => new Product((Ifc4.IfcProduct)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: products = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcProduct).Select(x => new Product((Ifc4x3Add2.IfcProduct)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return products;
            }
        }

        /// <summary>
        /// Same lazy pattern for styled items: each IfcStyledItem entity of the active schema is
        /// wrapped in a StyledItem as the caller iterates.
        /// </summary>
        public IEnumerable<StyledItem> AllStyledItems
        {
            get
            {
                IEnumerable<StyledItem> styledItems;
                switch (Version)
                {
                    // The per-version lines differ only in namespace; the class id and the cast
                    // type must name the same entity, or the cast fails at enumeration time.
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: styledItems = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcStyledItem).Select(x => new StyledItem((Ifc2x3.IfcStyledItem)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: styledItems = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcStyledItem).Select(x => new StyledItem((Ifc4.IfcStyledItem)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: styledItems = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcStyledItem).Select(x => new StyledItem((Ifc4x3Add2.IfcStyledItem)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return styledItems;
            }
        }

        /// <summary>
        /// Wraps every IfcShapeAspect in a ShapeAspect. GetObject produces the same wrapper type
        /// for a single aspect id, but the two calls build separate wrapper instances.
        /// </summary>
        public IEnumerable<ShapeAspect> AllShapeAspects
        {
            get
            {
                IEnumerable<ShapeAspect> shapeAspects;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: shapeAspects = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcShapeAspect).Select(x => new ShapeAspect((Ifc2x3.IfcShapeAspect)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: shapeAspects = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcShapeAspect).Select(x => new ShapeAspect((Ifc4.IfcShapeAspect)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: shapeAspects = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcShapeAspect).Select(x => new ShapeAspect((Ifc4x3Add2.IfcShapeAspect)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return shapeAspects;
            }
        }

        /// <summary>
        /// Yields a RelAggregates wrapper for each aggregation relationship. The getter itself does
        /// no filtering, so an empty model gives an empty sequence.
        /// </summary>
        public IEnumerable<RelAggregates> AllRelAggregates
        {
            get
            {
                IEnumerable<RelAggregates> relAggregates;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: relAggregates = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcRelAggregates).Select(x => new RelAggregates((Ifc2x3.IfcRelAggregates)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: relAggregates = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcRelAggregates).Select(x => new RelAggregates((Ifc4.IfcRelAggregates)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: relAggregates = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcRelAggregates).Select(x => new RelAggregates((Ifc4x3Add2.IfcRelAggregates)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return relAggregates;
            }
        }

        /// <summary>
        /// Yields a RelProjectsElement wrapper for each projection relationship, built on demand as
        /// the sequence is iterated.
        /// </summary>
        public IEnumerable<RelProjectsElement> AllRelProjectsElement
        {
            get
            {
                IEnumerable<RelProjectsElement> relProjectsElements;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: relProjectsElements = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcRelProjectsElement).Select(x => new RelProjectsElement((Ifc2x3.IfcRelProjectsElement)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: relProjectsElements = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcRelProjectsElement).Select(x => new RelProjectsElement((Ifc4.IfcRelProjectsElement)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: relProjectsElements = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcRelProjectsElement).Select(x => new RelProjectsElement((Ifc4x3Add2.IfcRelProjectsElement)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return relProjectsElements;
            }
        }

        /// <summary>
        /// Yields a RelVoidsElement wrapper for each voiding relationship; as in the other All*
        /// properties, the version check happens at read time.
        /// </summary>
        public IEnumerable<RelVoidsElement> AllRelVoidsElement
        {
            get
            {
                IEnumerable<RelVoidsElement> relVoidsElements;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: relVoidsElements = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcRelVoidsElement).Select(x => new RelVoidsElement((Ifc2x3.IfcRelVoidsElement)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: relVoidsElements = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcRelVoidsElement).Select(x => new RelVoidsElement((Ifc4.IfcRelVoidsElement)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: relVoidsElements = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcRelVoidsElement).Select(x => new RelVoidsElement((Ifc4x3Add2.IfcRelVoidsElement)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return relVoidsElements;
            }
        }

        /// <summary>
        /// Wraps each IfcLocalPlacement in a LocalPlacement. Unlike GetObject, this path uses the
        /// LocalPlacement constructor directly and does not go through ObjectPlacementConversion.
        /// </summary>
        public IEnumerable<LocalPlacement> AllLocalPlacement
        {
            get
            {
                IEnumerable<LocalPlacement> localPlacements;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: localPlacements = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcLocalPlacement).Select(x => new LocalPlacement((Ifc2x3.IfcLocalPlacement)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: localPlacements = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcLocalPlacement).Select(x => new LocalPlacement((Ifc4.IfcLocalPlacement)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: localPlacements = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcLocalPlacement).Select(x => new LocalPlacement((Ifc4x3Add2.IfcLocalPlacement)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return localPlacements;
            }
        }

        /// <summary>
        /// Wraps each geometric representation context of the active schema; the enumeration is
        /// deferred, so changes made to the underlying database before iteration are seen.
        /// </summary>
        public IEnumerable<GeometricRepresentationContext> AllGeometricRepresentationContexts
        {
            get
            {
                IEnumerable<GeometricRepresentationContext> geometricRepresentationContexts;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: geometricRepresentationContexts = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcGeometricRepresentationContext).Select(x => new GeometricRepresentationContext((Ifc2x3.IfcGeometricRepresentationContext)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: geometricRepresentationContexts = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcGeometricRepresentationContext).Select(x => new GeometricRepresentationContext((Ifc4.IfcGeometricRepresentationContext)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: geometricRepresentationContexts = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcGeometricRepresentationContext).Select(x => new GeometricRepresentationContext((Ifc4x3Add2.IfcGeometricRepresentationContext)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return geometricRepresentationContexts;
            }
        }

        /// <summary>
        /// Yields a TrimmedCurve wrapper for each trimmed-curve entity. GetObject does not build
        /// these directly; a single trimmed curve fetched by id goes through
        /// RepresentationItemConversion instead, if it matches that test.
        /// </summary>
        public IEnumerable<TrimmedCurve> AllTrimmedCurves
        {
            get
            {
                IEnumerable<TrimmedCurve> trimmedCurves;
                switch (Version)
                {
                    case MicroIfc.IfcVersion.Ifc2x3Tc1: trimmedCurves = _db2x3.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcTrimmedCurve).Select(x => new TrimmedCurve((Ifc2x3.IfcTrimmedCurve)x)); break;
                    case MicroIfc.IfcVersion.Ifc4Add2Tc1: trimmedCurves = _db4.GetAllEntitiesOfType(Ifc4.IfcClassId.IfcTrimmedCurve).Select(x => new TrimmedCurve((Ifc4.IfcTrimmedCurve)x)); break;
                    case MicroIfc.IfcVersion.Ifc4x3Add2: trimmedCurves = _db4x3add2.GetAllEntitiesOfType(Ifc4x3Add2.IfcClassId.IfcTrimmedCurve).Select(x => new TrimmedCurve((Ifc4x3Add2.IfcTrimmedCurve)x)); break;
                    default: throw new NotImplementedException(Version.ToString());
                }
                return trimmedCurves;
            }
        }
    }
}
