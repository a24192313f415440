/*
 * Provides the base wrapper for representation contexts, holding a context identifier and type
 * resolved to text, and a converter that builds the most specific wrapper for a schema item. The
 * protected constructor lets derived wrappers set the two strings, and they override
 * RepresentationContextId to report their own kind. RepresentationContextConversion.Convert reads
 * an item's ClassId and picks the matching wrapper constructor, while Spawn creates a plain
 * context only in an Ifc2x3 database.
 */
using Obtevia.MicroIfc;
using System.Text;

namespace NotIfc.Geometry
{
    public class RepresentationContext : GeometryBase
    {
        public readonly string ContextIdentifier;
        public readonly string ContextType;

        /// <summary>
        /// Derived wrappers override this, so callers can tell the concrete kind from a
        /// RepresentationContext reference without type tests; GeometricRepresentationSubContext
        /// returns its own id.
        /// </summary>
        virtual public RepresentationContextId RepresentationContextId => RepresentationContextId.RepresentationContext;


        public RepresentationContext(Ifc2x3.IfcRepresentationContext item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null)
        { }
        public RepresentationContext(Ifc4.IfcRepresentationContext item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null)
        { }
        public RepresentationContext(Ifc4x3Add2.IfcRepresentationContext item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null)
        { }
        /// <summary>
        /// Stores the strings as given; null means the attribute was absent or Spawn was called
        /// with null.
        /// </summary>
        protected RepresentationContext(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string contextIdentifier, string contextType)
            : base(version, ifcId)
        {
            ContextIdentifier = contextIdentifier;
            ContextType = contextType;
        }

        /// <summary>
        /// Only the Ifc2x3 branch writes anything: each non-null string becomes its own string
        /// entry before the context entity is spawned, and null strings become DataEntry.Null
        /// entries. The other two versions throw, their message marking the entity as abstract
        /// there.
        /// </summary>
        public static RepresentationContext Spawn(Database db, string contextIdentifier, string contextType)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db2x3 = db.Database2x3;
                        var item = Ifc2x3.IfcRepresentationContext.Spawn(
                            db2x3,
                            contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, contextIdentifier).IfcId),
                            contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, contextType).IfcId));
                        return new RepresentationContext(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, contextIdentifier, contextType);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    throw new System.Exception("Ifc4Add2Tc1.IfcRepresentationContext is abstract.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new System.Exception("Ifc4x3Add2.IfcRepresentationContext is abstract.");
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }

    /// <summary>
    /// Maps a schema item typed as the base context to its most specific wrapper by ClassId; each
    /// cast relies on ClassId naming the item's real class, and a mismatch would throw
    /// InvalidCastException.
    /// </summary>
    internal static class RepresentationContextConversion
    {
        public static RepresentationContext Convert(Ifc2x3.IfcRepresentationContext item)
        {
            switch (item.ClassId())
            {
                case Ifc2x3.IfcClassId.IfcGeometricRepresentationContext: return new GeometricRepresentationContext((Ifc2x3.IfcGeometricRepresentationContext)item);
                case Ifc2x3.IfcClassId.IfcGeometricRepresentationSubContext: return new GeometricRepresentationSubContext((Ifc2x3.IfcGeometricRepresentationSubContext)item);
                // Only the Ifc2x3 overload accepts a plain representation context; in the Ifc4 and
                // Ifc4x3Add2 overloads that class id falls to the default and throws
                // NotImplementedException.
                case Ifc2x3.IfcClassId.IfcRepresentationContext: return new RepresentationContext(item);
                // Any other class id, such as one for a subclass without a case here, throws
                // rather than falling back to a base wrapper.
                default: throw new System.NotImplementedException(item.ClassId().ToString());
            }
        }
        public static RepresentationContext Convert(Ifc4.IfcRepresentationContext item)
        {
            switch (item.ClassId())
            {
                case Ifc4.IfcClassId.IfcGeometricRepresentationContext: return new GeometricRepresentationContext((Ifc4.IfcGeometricRepresentationContext)item);
                case Ifc4.IfcClassId.IfcGeometricRepresentationSubContext: return new GeometricRepresentationSubContext((Ifc4.IfcGeometricRepresentationSubContext)item);
                default: throw new System.NotImplementedException(item.ClassId().ToString());
            }
        }
        public static RepresentationContext Convert(Ifc4x3Add2.IfcRepresentationContext item)
        {
            switch (item.ClassId())
            {
                case Ifc4x3Add2.IfcClassId.IfcGeometricRepresentationContext: return new GeometricRepresentationContext((Ifc4x3Add2.IfcGeometricRepresentationContext)item);
                case Ifc4x3Add2.IfcClassId.IfcGeometricRepresentationSubContext: return new GeometricRepresentationSubContext((Ifc4x3Add2.IfcGeometricRepresentationSubContext)item);
                default: throw new System.NotImplementedException(item.ClassId().ToString());
            }
        }
    }
}
