/*
 * Wraps a face-surface entity from any of three schema versions in one version-neutral geometry
 * object, and also creates new ones. The public constructors read an existing schema entity, turn
 * absent attributes into null bounds, IfcId.Null for the surface and a null SameSense, then chain
 * to the protected constructor. Spawn works the other way: it picks the schema database by
 * db.Version, writes the entity there and wraps the identifier it gets back.
 */
using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    public class FaceSurface : Face
    {
        /// <summary>
        /// Identifier of the underlying surface; it is IfcId.Null when the source entity has no
        /// value for it.
        /// </summary>
        public readonly IfcId FaceSurface_;
        /// <summary>
        /// Nullable because an entity read from a model may lack this attribute; objects made by
        /// Spawn always carry a value.
        /// </summary>
        public readonly bool? SameSense;

        /// <summary>
        /// Fixed tag naming this item kind; it is the same for every instance.
        /// </summary>
        public override RepresentationItemId RepresentationItemId
        {
            get
            {
                return RepresentationItemId.FaceSurface;
            }
        }

        /// <summary>
        /// These three constructors differ only in the schema type they read and the version they
        /// record; each absent attribute maps to null or IfcId.Null.
        /// </summary>
        public FaceSurface(Ifc2x3.IfcFaceSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null, item.FaceSurface.HasValue ? item.FaceSurface.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
        public FaceSurface(Ifc4.IfcFaceSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null, item.FaceSurface.HasValue ? item.FaceSurface.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
        public FaceSurface(Ifc4x3Add2.IfcFaceSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Bounds.HasValue ? item.Bounds.Value : null, item.FaceSurface.HasValue ? item.FaceSurface.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
        /// <summary>
        /// Protected so derived classes can chain to it; bounds go to the base Face, and the other
        /// two values are kept here.
        /// </summary>
        protected FaceSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> bounds, IfcId faceSurface, bool? sameSense) : base(version, ifcId, bounds)
        {
            FaceSurface_ = faceSurface;
            SameSense = sameSense;
        }

        /// <summary>
        /// Creates the entity in the model and returns its wrapper. Example: with db.Version
        /// Ifc4Add2Tc1, a null bounds list and a set surface id, the Ifc4 database gets a Null
        /// bounds entry and a Value surface entry, and the returned object holds the new IfcId with
        /// bounds still null.
        /// </summary>
        public static FaceSurface Spawn(Database db, ReadOnlyCollection<IfcId> bounds, IfcId faceSurface, bool sameSense)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // A null list or IfcId.Null is passed as an explicit Null entry rather
                        // than as a value, so the database receives a Null marker instead of an
                        // empty value.
                        NotIfc.Ifc2x3.IfcFaceSurface faceSurface2x3 = NotIfc.Ifc2x3.IfcFaceSurface.Spawn(db.Database2x3,
                            (bounds == null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds),
                            faceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, faceSurface),
                            new Entry<bool>(DataEntry.Value, sameSense));

                        // The wrapper is built from the arguments and not read back from the
                        // entity; only its IfcId comes from the database.
                        return new FaceSurface(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, faceSurface2x3.IfcId, bounds, faceSurface, sameSense);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        NotIfc.Ifc4.IfcFaceSurface faceSurface4 = NotIfc.Ifc4.IfcFaceSurface.Spawn(db.Database4,
                            (bounds == null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds),
                            faceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, faceSurface),
                            new Entry<bool>(DataEntry.Value, sameSense));

                        return new FaceSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, faceSurface4.IfcId, bounds, faceSurface, sameSense);
                    }

                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        NotIfc.Ifc4x3Add2.IfcFaceSurface faceSurface4x3Add2 = NotIfc.Ifc4x3Add2.IfcFaceSurface.Spawn(db.Database4x3Add2,
                            (bounds == null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, bounds),
                            faceSurface.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, faceSurface),
                            new Entry<bool>(DataEntry.Value, sameSense));

                        return new FaceSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, faceSurface4x3Add2.IfcId, bounds, faceSurface, sameSense);
                    }
                default:
                    // Any version outside these three is rejected, and the version name becomes
                    // the exception message.
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
