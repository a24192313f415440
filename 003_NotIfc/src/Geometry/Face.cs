/*
 * Version-neutral face holding a collection of bound ids. The constructors turn a schema-specific
 * face item into this form, using null when the item has no bounds. Spawn writes a new face into
 * the database chosen by db.Version and wraps the id that this write returns.
 */
using System;

namespace NotIfc.Geometry
{
    public class Face : TopologicalRepresentationItem
    {
        /// <summary>
        /// Null when unset. Otherwise it is the same collection instance the constructor or Spawn
        /// received; it is not copied.
        /// </summary>
        public readonly System.Collections.ObjectModel.ReadOnlyCollection<IfcId> Bounds;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.Face;

        #region Constructors

        public Face(NotIfc.Ifc2x3.IfcFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null) { }
        public Face(NotIfc.Ifc4.IfcFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null) { }
        public Face(NotIfc.Ifc4x3Add2.IfcFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null) { }

        /// <summary>
        /// Protected so derived face types can share it. Version and id are handed to
        /// TopologicalRepresentationItem.
        /// </summary>
        protected Face(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> bounds) : base(version, ifcId)
        {
            Bounds = bounds;
        }
        #endregion

        #region Spawn

        public static Face Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> bounds)
        {
            // Only a null bounds argument becomes a null entry, so an empty collection is still
            // written as a value, not as null. The returned wrapper keeps whichever reference was
            // passed in.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcFace.Spawn(db.Database2x3,
                            bounds == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds));
                        return new Face(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, bounds);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcFace.Spawn(db.Database4,
                            bounds == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds));
                        return new Face(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, bounds);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcFace.Spawn(db.Database4x3Add2,
                            bounds == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds));
                        return new Face(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, bounds);
                    }
                // Any version without a case throws, with the version name as the message.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
