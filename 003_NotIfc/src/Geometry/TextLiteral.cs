/*
 * Version-neutral wrapper for a text literal, meaning text with a placement and a text path, in
 * three IFC schema versions. Readers resolve the stored string reference to a .NET string through
 * the item's database, and convert the schema-specific path to the shared IfcCommon.IfcTextPath.
 * Spawn works the other way round. It first stores a non-null string as its own string entity.
 * Then it creates the text literal that references that string, converting the path to the target
 * schema's form.
 */
using NotIfc.IfcCommon;
namespace NotIfc.Geometry
{
    using System;

    using IfcCommon = NotIfc.IfcCommon;
    using Ifc2x3 = NotIfc.Ifc2x3;
    using Ifc4 = NotIfc.Ifc4;
    using Ifc4x3 = NotIfc.Ifc4x3Add2;

    public class TextLiteral : GeometricRepresentationItem
    {
        /// <summary>
        /// The resolved text, or null when the source attribute is unset; it is the string itself,
        /// not an id.
        /// </summary>
        public readonly string           Literal   ;
        public readonly IfcId            Placement ;
        /// <summary>
        /// Kept in the schema-independent form, so callers need not know which version the literal
        /// came from.
        /// </summary>
        public readonly IfcCommon.IfcTextPath Path  ;

        public override RepresentationItemId RepresentationItemId
            => RepresentationItemId.TextLiteral;

        /// <summary>
        /// The literal's id is resolved to text with GetString on the item's own database, so the
        /// string entity must exist there.
        /// </summary>
        public TextLiteral(Ifc2x3.IfcTextLiteral item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId,
                  item.Literal   .HasValue ? item.Database.GetString(item.Literal.Value) : null,
                  item.Placement .HasValue ? item.Placement.Value : IfcId.Null,
                  item.Path               .Convert()
                )
        {
        }

        public TextLiteral(Ifc4.IfcTextLiteral item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId,
                  item.Literal.HasValue ? item.Database.GetString(item.Literal.Value) : null,
                  item.Placement.HasValue ? item.Placement.Value : IfcId.Null,
                  item.Path.Convert()
                )
        {
        }

        public TextLiteral(Ifc4x3.IfcTextLiteral item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId,
                  item.Literal.HasValue ? item.Database.GetString(item.Literal.Value) : null,
                  item.Placement.HasValue ? item.Placement.Value : IfcId.Null,
                  item.Path.Convert()
                )
        {
        }

        /// <summary>
        /// Protected, so subclasses can pass values straight through; the base stores the version
        /// and id.
        /// </summary>
        protected TextLiteral(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string literal, IfcId placement, IfcCommon.IfcTextPath path)
            : base(version, ifcId)
        {
            Literal   = literal  ;
            Placement = placement;
            Path      = path     ;
        }

        /// <summary>
        /// A null literal is written as a Null entry and no string entity is created. Any other
        /// string first gets its own string entity, whose id the text literal then references.
        /// </summary>
        public static TextLiteral Spawn(Database db, string literal, IfcId placement, IfcCommon.IfcTextPath path)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var db2x3 = db.Database2x3;
                        // The string entity is spawned while the argument list is evaluated, so it
                        // exists before IfcTextLiteral.Spawn runs.
                        var snc = Ifc2x3.IfcTextLiteral.Spawn(db2x3,
                                             literal == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, literal).IfcId),
                            placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
                            path.ConvertTo2x3()
                            );
                        // The wrapper holds the caller's string and path as passed, plus the new
                        // text literal's id; the string entity's id is not kept.
                        return new TextLiteral(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, snc.IfcId, literal, placement, path);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var db4 = db.Database4;
                        var snc = Ifc4.IfcTextLiteral.Spawn(db4,
                                             literal == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, literal).IfcId),
                            placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
                            path.ConvertTo4()
                            );
                        return new TextLiteral(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, snc.IfcId, literal, placement, path);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var db4x3 = db.Database4x3Add2;
                        var snc = Ifc4x3.IfcTextLiteral.Spawn(db4x3,
                                              literal == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3.ObteviaString.Spawn(db4x3, literal).IfcId),
                            placement.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, placement),
                            path.ConvertTo4x3Add2()
                            );
                        return new TextLiteral(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, snc.IfcId, literal, placement, path);
                    }

                default:
                    // Any version without a branch above throws, with the version name as the
                    // message.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
