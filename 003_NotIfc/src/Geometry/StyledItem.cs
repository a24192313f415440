/*
 * Gives a styled geometry item one surface side and one colour, taken from the first shading style
 * found among its styles, whatever the schema version. The reading constructors walk from the
 * styled item's style ids down through surface styles to shading entities. They stop at the first
 * shading they find and take its side and colour. The 2x3 and 4 readers also look one level
 * deeper, inside style-assignment wrappers. Spawn builds the same nesting in the opposite
 * direction: it creates the innermost entity first so that each parent can refer to its child's
 * id, in the layout the readers walk. The private constructor only stores values.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{

    public sealed class StyledItem : RepresentationItem
    {

        #region Fields and Properties

        /// <summary>
        /// Id of the geometry the style applies to, or IfcId.Null when the source entity leaves it
        /// unset.
        /// </summary>
        public readonly IfcId Item;
        /// <summary>
        /// Side of the first surface style that held a shading entry.
        /// </summary>
        public readonly NotIfc.IfcCommon.IfcSurfaceSide Side;
        /// <summary>
        /// Built from the first shading entry found. It stays null when the styles hold none, so
        /// readers must check it before use.
        /// </summary>
        public readonly SurfaceColour Colour;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.StyledItem;

        #endregion

        #region Constructors

        /// <summary>
        /// Searches item.Styles in order. An id that resolves to a surface style is searched
        /// directly. Any other id is tried as a style assignment, and that assignment's own list of
        /// surface styles is searched the same way. The first shading entity found sets Side and
        /// Colour and returns at once, so later styles are ignored. Ids that resolve to neither
        /// type, and surface styles with no shading entry, are skipped. If nothing matches, Side
        /// stays NULL and Colour stays null.
        /// </summary>
        public StyledItem(NotIfc.Ifc2x3.IfcStyledItem item) : base(item)
        {
            Item = item.Item.HasValue ? item.Item.Value : NotIfc.IfcId.Null;
            // Defaults for when no shading is found; the early returns below overwrite them.
            Side = NotIfc.IfcCommon.IfcSurfaceSide.NULL;
            Colour = null;
            if (item.Styles.HasValue) // IfcPresentationStyleAssignment
            {
                ReadOnlyCollection<IfcId> idList = item.Styles.Value;
                if (idList != null && idList.Count > 0)
                {
                    foreach (IfcId id in idList) // IfcSurfaceStyle
                    {
                        // The as cast yields null for any other entity type, which sends the id to
                        // the assignment branch below.
                        Ifc2x3.IfcSurfaceStyle ss = item.Database.GetObject(id) as Ifc2x3.IfcSurfaceStyle;
                        if (ss != null)
                        {
                            if (ss.Styles.HasValue)
                            {
                                // Reassigning idList does not disturb the outer foreach, which
                                // keeps its own enumerator over the original style list.
                                idList = ss.Styles.Value;
                                if (idList != null && idList.Count > 0)
                                {
                                    foreach (var iid in idList) // IfcSurfaceStyleRendering or IfcSurfaceStyleShading
                                    {
                                        // Entries that are not shading entities cast to null and
                                        // are passed over, so the loop keeps looking.
                                        Ifc2x3.IfcSurfaceStyleShading s = item.Database.GetObject(iid) as Ifc2x3.IfcSurfaceStyleShading;
                                        if (s != null)
                                        {
                                            // Side comes from the surface style and colour from
                                            // its shading entry, so both describe the same style.
                                            Side = NotIfc.IfcCommon.SurfaceSideExtensions.Convert(ss.Side);
                                            Colour = new SurfaceColour(s);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This second level matches what Spawn writes for 2x3: the styled
                            // item, then the assignment, then the surface style, then the colour
                            // entry.
                            Ifc2x3.IfcPresentationStyleAssignment psa = item.Database.GetObject(id) as Ifc2x3.IfcPresentationStyleAssignment;
                            if (psa != null && psa.Styles.HasValue)
                            {
                                idList = psa.Styles.Value;
                                if (idList != null && idList.Count > 0)
                                {
                                    foreach (var s2 in idList) // IfcSurfaceStyle
                                    {
                                        Ifc2x3.IfcSurfaceStyle ss2 = item.Database.GetObject(s2) as Ifc2x3.IfcSurfaceStyle;
                                        if (ss2 != null)
                                        {
                                            if (ss2.Styles.HasValue)
                                            {
                                                IList<IfcId> idList2 = ss2.Styles.Value;
                                                if (idList2 != null && idList2.Count > 0)
                                                {
                                                    foreach (var iid in idList2) // IfcSurfaceStyleRendering or IfcSurfaceStyleShading
                                                    {
                                                        Ifc2x3.IfcSurfaceStyleShading s = item.Database.GetObject(iid) as Ifc2x3.IfcSurfaceStyleShading;
                                                        if (s != null)
                                                        {
                                                            Side = NotIfc.IfcCommon.SurfaceSideExtensions.Convert(ss2.Side);
                                                            Colour = new SurfaceColour(s);
                                                            return;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same search as the 2x3 constructor over the Ifc4 entity types, including the
        /// assignment fallback for ids that are not surface styles. Spawn for this version puts the
        /// surface style directly into the styled item's list, so the first branch is the one that
        /// reads it back.
        /// </summary>
        public StyledItem(NotIfc.Ifc4.IfcStyledItem item) : base(item)
        {
            Item = item.Item.HasValue ? item.Item.Value : NotIfc.IfcId.Null;
            Colour = null;
            if (item.Styles.HasValue)
            {
                ReadOnlyCollection<IfcId> idList = item.Styles.Value;
                if (idList != null && idList.Count > 0)
                {
                    foreach (IfcId id in idList) // IfcSurfaceStyle
                    {
                        Ifc4.IfcSurfaceStyle ss = item.Database.GetObject(id) as Ifc4.IfcSurfaceStyle;
                        if (ss != null)
                        {
                            if (ss.Styles.HasValue)
                            {
                                idList = ss.Styles.Value;
                                if (idList != null && idList.Count > 0)
                                {
                                    foreach (var iid in idList) // IfcSurfaceStyleRendering or IfcSurfaceStyleShading
                                    {
                                        Ifc4.IfcSurfaceStyleShading s = item.Database.GetObject(iid) as Ifc4.IfcSurfaceStyleShading;
                                        if (s != null)
                                        {
                                            Side = NotIfc.IfcCommon.SurfaceSideExtensions.Convert(ss.Side);
                                            Colour = new SurfaceColour(s);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached only when the id is not a surface style; it handles surface
                            // styles wrapped in an assignment entity.
                            Ifc4.IfcPresentationStyleAssignment psa = item.Database.GetObject(id) as Ifc4.IfcPresentationStyleAssignment;
                            if (psa != null && psa.Styles.HasValue)
                            {
                                idList = psa.Styles.Value;
                                if (idList != null && idList.Count > 0)
                                {
                                    foreach (var s2 in idList) // IfcSurfaceStyle
                                    {
                                        Ifc4.IfcSurfaceStyle ss2 = item.Database.GetObject(s2) as Ifc4.IfcSurfaceStyle;
                                        if (ss2 != null)
                                        {
                                            if (ss2.Styles.HasValue)
                                            {
                                                IList<IfcId> idList2 = ss2.Styles.Value;
                                                if (idList2 != null && idList2.Count > 0)
                                                {
                                                    foreach (var iid in idList2) // IfcSurfaceStyleRendering or IfcSurfaceStyleShading
                                                    {
                                                        Ifc4.IfcSurfaceStyleShading s = item.Database.GetObject(iid) as Ifc4.IfcSurfaceStyleShading;
                                                        if (s != null)
                                                        {
                                                            Side = NotIfc.IfcCommon.SurfaceSideExtensions.Convert(ss2.Side);
                                                            Colour = new SurfaceColour(s);
                                                            return;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches only surface styles listed directly in item.Styles, which matches the layout
        /// Spawn writes for this version. Ids of any other type are skipped. The first shading
        /// entry found sets Side and Colour.
        /// </summary>
        public StyledItem(NotIfc.Ifc4x3Add2.IfcStyledItem item) : base(item)
        {
            Item = item.Item.HasValue ? item.Item.Value : NotIfc.IfcId.Null;
            Colour = null;
            if (item.Styles.HasValue)
            {
                ReadOnlyCollection<IfcId> idList = item.Styles.Value;
                if (idList != null && idList.Count > 0)
                {
                    foreach (IfcId id in idList) // IfcSurfaceStyle
                    {
                        NotIfc.Ifc4x3Add2.IfcSurfaceStyle ss = item.Database.GetObject(id) as Ifc4x3Add2.IfcSurfaceStyle;
                        if (ss != null)
                        {
                            if (ss.Styles.HasValue)
                            {
                                idList = ss.Styles.Value;
                                if (idList != null && idList.Count > 0)
                                {
                                    foreach (var iid in idList) // IfcSurfaceStyleRendering or IfcSurfaceStyleShading
                                    {
                                        NotIfc.Ifc4x3Add2.IfcSurfaceStyleShading s = item.Database.GetObject(iid) as Ifc4x3Add2.IfcSurfaceStyleShading;
                                        if (s != null)
                                        {
                                            Side = NotIfc.IfcCommon.SurfaceSideExtensions.Convert(ss.Side);
                                            Colour = new SurfaceColour(s);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used by Spawn, which already knows the values, so no database lookup is made here.
        /// </summary>
        private StyledItem(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId item, NotIfc.IfcCommon.IfcSurfaceSide side, SurfaceColour colour) : base(version, ifcId)
        {
            this.Item = item;
            this.Side = side;
            this.Colour = colour;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// colour must be non-null: every branch reads colour.IfcId, and a null colour throws
        /// before any entity is written. Each branch creates the surface style first. For 2x3 it
        /// then adds an assignment around that style. Last comes the styled item that refers to it,
        /// because a parent needs its child's id. The returned wrapper carries the new styled
        /// item's id together with the given item, side and colour.
        /// </summary>
        public static StyledItem Spawn(Database db, IfcId item, NotIfc.IfcCommon.IfcSurfaceSide side, SurfaceColour colour)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    NotIfc.Ifc2x3.IfcDatabase d2x3 = db.Database2x3;
                    // The surface style gets no name, the converted side, and a one-element list
                    // that holds only the colour's id.
                    var ss = NotIfc.Ifc2x3.IfcSurfaceStyle.Spawn(d2x3,
                        new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null), /* Name (optional) */
                        IfcCommon.SurfaceSideExtensions.ConvertTo2x3(side),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { colour.IfcId }))
                    );
                    // Only 2x3 adds this wrapper, and the 2x3 reader checks for it when an id is
                    // not a surface style.
                    var psa = NotIfc.Ifc2x3.IfcPresentationStyleAssignment.Spawn(d2x3,
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { ss.IfcId }))
                        );
                    // An item that IsNull becomes an unset attribute. The styles list always holds
                    // exactly the one assignment, and the name is left unset.
                    var si = NotIfc.Ifc2x3.IfcStyledItem.Spawn(d2x3,
                        item.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, item),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { psa.IfcId })),
                        new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) /* Name (optional) */
                    );
                    return new StyledItem(db.Version, si.IfcId, item, side, colour);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                  NotIfc.Ifc4.IfcDatabase d4 = db.Database4;
                  // Ifc4 and 4x3 skip the assignment: the surface style goes straight into the
                  // styled item's list, where their readers look first.
                  var ss4 = NotIfc.Ifc4.IfcSurfaceStyle.Spawn(d4,
                     new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null), /* Name (optional) */
                     IfcCommon.SurfaceSideExtensions.ConvertTo4(side),
                     new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { colour.IfcId }))
                  );
                  var si4 = NotIfc.Ifc4.IfcStyledItem.Spawn(d4,
                     item.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, item),
                     new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { ss4.IfcId })),
                     new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) /* Name (optional) */
                  );
                  return new StyledItem(db.Version, si4.IfcId, item, side, colour);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    NotIfc.Ifc4x3Add2.IfcDatabase d4x3 = db.Database4x3Add2;
                    var ss4x3 = NotIfc.Ifc4x3Add2.IfcSurfaceStyle.Spawn(d4x3,
                        new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null), /* Name (optional) */
                        IfcCommon.SurfaceSideExtensions.ConvertTo4x3Add2(side),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { colour.IfcId }))
                    );
                    var si4x3 = NotIfc.Ifc4x3Add2.IfcStyledItem.Spawn(d4x3,
                        item.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, item),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { ss4x3.IfcId })),
                        new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) /* Name (optional) */
                    );
                    return new StyledItem(db.Version, si4x3.IfcId, item, side, colour);
                // Unsupported versions throw with the version name, before any style entity is
                // created.
                default:
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
