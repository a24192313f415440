namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// A cylindrical surface with a placement reference, held by the base class, and a REAL radius.
    /// Spawn reuses an existing surface with the same placement id and radius.
    /// </summary>
    public sealed class IfcCylindricalSurface : IfcElementarySurface
    {

        // Attributes

        public readonly Entry<double> Radius;

        // IfcBase

        /// <summary>
        /// A unique identifier for the IFC type of self.
        /// </summary>
        /// <returns>enum value</returns>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCylindricalSurface;
        }

        /// <summary>
        /// Internal constructor to create self from a unique IfcId and all necessary associated IFC objects.  Also direct IfcId references can be used as parameter.
        /// </summary>
        /// <param name="database">Required to access the IfcDatabase for local lookups.</param>
        /// <param name="id">A unique id, preferably obtained by calling GetFreeIfcId globally on IfcDatabase or IfcModel.</param>
        /// <param name="position_1">IFC-file Express data type: Entry(IfcId). Can be null. This attribute is mandatory.</param>
        /// <param name="radius_2">IFC-file Express data type: REAL. Can be null. This attribute is mandatory.</param>
        public IfcCylindricalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2)
            : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// Position goes to the base class. This constructor does not register, so Spawn can use it
        /// for a database-less probe.
        /// </summary>
        private IfcCylindricalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2, uint contentHash)
            : base(database, id, position_1, contentHash)
        {
            this.Radius = radius_2;
        }

        public static IfcCylindricalSurface Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> radius_2)
        {
            var hash = ComputeContentHash(position_1, radius_2);
            // The probe is used only for the content lookup and is never added to a database.
            var probe = new IfcCylindricalSurface(null, IfcId.Null, position_1, radius_2, hash);
            var matching = db.ExistingIfcId(probe);
            if (matching != null)
            {
                // When several entries match, the lowest id wins, so the choice does not depend on
                // enumeration order.
                return (IfcCylindricalSurface)db.GetObject(new IfcId(matching.Select(x => x.Id).Min()));
            }
            var spawned = new IfcCylindricalSurface(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, hash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Creates an IfcCylindricalSurface from data as obtained from an IFC-file.
        /// </summary>
        /// <param name="database">The database in which the IFC object is loaded.</param>
        /// <param name="id">The IfcId value of the new object.</param>
        /// <param name="c">The unique identifier according to the IFC-file.</param>
        /// <param name="data">List of string values that as they occur in the IFC-file.</param>
        /// <returns>Returns a tuple of success and the newly created self.</returns>
        public static (bool, IfcBase) TryCylindricalSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool b = true;

            // A missing value falls back to "$" and is read as a null reference, not out-of-range
            // access.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_1))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcCylindricalSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> radius_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcCylindricalSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                radius_2 = new Entry<double>(DataEntry.Null, default(double));
            }

            // Returned even when a field failed to parse. The failed fields are null and the
            // instance is already registered.
            return (b, new IfcCylindricalSurface(database, id, position_1, radius_2));
        }

        /// <summary>
        /// The SPF (Step Physical File) equivalent of the instance.
        /// </summary>
        /// <returns>string that can be used in a STEP physical file (aka SPF, IFC-file).</returns>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) +
                "= IFCCYLINDRICALSURFACE(" + ImportIO.ToIfcString(this.Position) + "," + 
                ImportIO.ToIfcString(this.Radius) + ");";
        }

        /// <summary>
        /// This method checks which objects (of type IfcComponent) are referenced directly by this IFC object.
        /// </summary>
        /// <returns>A list of directly referenced models`.</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only Position refers to another entry, and the base class holds it. Radius adds no
            // references.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// AddCopyTo is called when a model is copied.  The call comes from the IfcModel.AddCopyTo so before creating a copy, check that IfcModel.
        /// </summary>
        /// <param name="map">The id translation map.</param>
        /// <param name="other">The model to copy this instance to.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            // Position is translated through the id map, so the copy points at the copied
            // placement rather than at an id from the source database.
            var position = ImportExtensions.IfcIdCopy(Position, map);
            new IfcCylindricalSurface(other, copyId, position, Radius);
        }

        /// <summary>
        /// Compares data (but not id and identity) with another instance.
        /// </summary>
        /// <param name="item">The instance to compare with.</param>
        /// <returns>Returns true if the types of items match and their data is equal.</returns>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCylindricalSurface _item)
            {
                // Position is compared by id only. Two surfaces whose placements are equal but
                // stored separately do not count as the same content here.
                if (this.Position != _item.Position)
                {
                    return false;
                }
                if (this.Radius != _item.Radius)
                {
                    return false;
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// Hashes the placement id, not the placement's content, in line with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> radius_2)
        {
            var c = new Crc32();
            ImportIO.Add(c, position_1);
            ImportIO.Add(c, radius_2);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            uint r = 0;
            var c = new Crc32();
            // Unlike the content hash, this follows the Position reference. Surfaces with equal
            // placements stored under different ids get the same deep hash.
            ImportDeepComparison.AddDeepHash(c, Database, Position, addOns);
            ImportIO.Add(c, Radius);
            List<IfcId> addOnList = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out var found))
            {
                addOnList = found;
            }
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            r = c.Inverse;
            return r;
        }

        // now test equality of self itself
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcCylindricalSurface _item))
            {
                return false;
            }


            // Position is compared by the referenced content across the two databases, because raw
            // ids from different databases cannot be compared.
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, _item.Database, _item.Position, itemAddOns))
            {
                return false;
            }
            if (this.Radius != _item.Radius)
            {
                return false;
            }
            List<IfcId> thisAddOnList = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound))
            {
                thisAddOnList = thisFound;
            }
            List<IfcId> itemAddOnList = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out var itemFound))
            {
                itemAddOnList = itemFound;
            }
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, _item.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
