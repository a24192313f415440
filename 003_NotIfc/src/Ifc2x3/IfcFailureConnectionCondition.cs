/*
 * Models a structural connection condition made of a name reference and six failure values:
 * tension and compression along X, Y and Z. It converts between IFC text and an IfcDatabase.
 * Objects enter the database through the public constructor, which hashes and registers them, or
 * through Spawn, which reuses the lowest-id stored object with equal content. The six values are
 * plain numbers compared by value. Name is the only reference, so it alone is translated when
 * copying and followed during deep comparison. Hashing, content comparison, parsing and output all
 * visit the attributes in the same order: Name, then tension X, Y, Z, then compression X, Y, Z.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// NotIfc representation of IfcFailureConnectionCondition.
    /// <para><see href="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcstructuralloadresource/lexical/ifcfailureconnectioncondition.htm"/></para>
    /// </summary>
    public sealed class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
    {
        #region Attributes
		/// <summary>
		/// Failure values are Entry&lt;double&gt; and can be unset. When parsing fails, the parser
		/// stores a Null entry holding 0, so a stored 0 does not by itself mean a real value of
		/// zero.
		/// </summary>
		public readonly Entry<double> TensionFailureX;
		public readonly Entry<double> TensionFailureY;
		public readonly Entry<double> TensionFailureZ;
		public readonly Entry<double> CompressionFailureX;
		public readonly Entry<double> CompressionFailureY;
		public readonly Entry<double> CompressionFailureZ;
		#endregion

        /// <summary>
        /// Type Identifier. <see cref="IfcClassId"/>
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcFailureConnectionCondition;

		/// <summary>
		/// Computes the content hash from all seven attributes, the same set that SameContent
		/// compares, then registers the object with AddToDatabase. Parsed objects and copies all
		/// come through here.
		/// </summary>
		public IfcFailureConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7)
            : this(database, id, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7,
                   ComputeContentHash(name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7))
        { AddToDatabase(); }

        /// <summary>
        /// Only stores the attributes and does not register the object. Spawn uses it for an
        /// unregistered probe and for the new instance it registers itself.
        /// </summary>
        private IfcFailureConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7, uint contentHash)
            : base(database, id, name_1, contentHash)
        {
            this.TensionFailureX = tensionFailureX_2;
            this.TensionFailureY = tensionFailureY_3;
            this.TensionFailureZ = tensionFailureZ_4;
            this.CompressionFailureX = compressionFailureX_5;
            this.CompressionFailureY = compressionFailureY_6;
            this.CompressionFailureZ = compressionFailureZ_7;
        }

        /// <summary>
        /// Creates new <see cref="IfcFailureConnectionCondition"/> or returns existing <see cref="IfcFailureConnectionCondition"/> with same content in database.
        /// Adds <see cref="IfcFailureConnectionCondition"/> to database.
        /// </summary>
        /// <returns>Returns new <see cref="IfcFailureConnectionCondition"/> or returns existing <see cref="IfcFailureConnectionCondition"/> with same content in database.</returns>
        public static IfcFailureConnectionCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7)
        {
            // The hash is computed once and shared by the probe and the new object, so a newly
            // spawned object carries the same hash that was searched for.
            uint hash = ComputeContentHash(name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7);
            // The probe has a null database and IfcId.Null and is never added to the database. It
            // serves only as the search key for ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcFailureConnectionCondition(null, IfcId.Null, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, hash));
            if (existing != null)
                return (IfcFailureConnectionCondition)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The new id is one past the database's current highest id. For example, a highest id
            // of 120 gives 121.
            IfcFailureConnectionCondition ifcFailureConnectionCondition = new IfcFailureConnectionCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, hash);
            ifcFailureConnectionCondition.AddToDatabase();
            return ifcFailureConnectionCondition;
        }

        /// <summary>
        /// Try to parse raw string data from IFC-file to corresponding IfcBase representation.
        /// </summary>
        public static (bool ret, IfcBase entry) TryFailureConnectionConditionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            // Arguments are read by position: index 0 is Name, 1 to 3 are tension X to Z, and 4 to
            // 6 are compression X to Z. Any index past the end reads as the unset marker "$".
            string s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // On failure, a warning naming this object's id is logged, and Name becomes a Null
                // entry so construction can still go ahead.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> tensionFailureX_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                // Each numeric field falls back to a Null entry with 0 and logs its own warning.
                // One bad value does not stop the others from being parsed.
                tensionFailureX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> tensionFailureY_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                tensionFailureY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> tensionFailureZ_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                tensionFailureZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> compressionFailureX_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                compressionFailureX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> compressionFailureY_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                compressionFailureY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            // The last compression value follows the same pattern. An argument list of six items
            // therefore leaves compression Z unset without raising an error.
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> compressionFailureZ_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                compressionFailureZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            // success is false if any of the seven fields failed. Even so, the object is built
            // through the public constructor and registered.
            return (success, new IfcFailureConnectionCondition(database, id, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7));
        }
        /// <summary>
        /// Returns the IFC-file string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Name is written with SelectToIfcString, which is given the Database, while the six
            // numbers use plain ToIfcString. The output order matches the parser, so written text
            // parses back into the same fields.
            return ImportIO.ToIfcString(IfcId) + "= IFCFAILURECONNECTIONCONDITION(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.ToIfcString(TensionFailureX) + "," +
                ImportIO.ToIfcString(TensionFailureY) + "," +
                ImportIO.ToIfcString(TensionFailureZ) + "," +
                ImportIO.ToIfcString(CompressionFailureX) + "," +
                ImportIO.ToIfcString(CompressionFailureY) + "," +
                ImportIO.ToIfcString(CompressionFailureZ) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing beyond the base class, because the six failure values are numbers and
            // hold no references.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Creates explicit copy of this object that can be added to other <see cref="IfcDatabase"/>.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy's own id is taken from map.
            var ifcId = IfcId.IfcIdCopy(map);
            // Only Name is translated through map, since it is the one attribute that refers to
            // another object.
            var name_1 = ImportExtensions.IfcIdCopy(Name, map);
            // The six numeric entries are passed through unchanged. The public constructor
            // registers the copy in the other database, and the instance itself is discarded.
            new IfcFailureConnectionCondition(other, ifcId, name_1, TensionFailureX, TensionFailureY, TensionFailureZ, CompressionFailureX, CompressionFailureY, CompressionFailureZ);
        }

        /// <summary>
        /// Here, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            // Compares Name by its entry and the six values with ==. This must stay in step with
            // ComputeContentHash, or Spawn would hash-match objects this method rejects.
            return item != null &&
                   item is IfcFailureConnectionCondition o &&
                   Name == o.Name &&
                   TensionFailureX == o.TensionFailureX &&
                   TensionFailureY == o.TensionFailureY &&
                   TensionFailureZ == o.TensionFailureZ &&
                   CompressionFailureX == o.CompressionFailureX &&
                   CompressionFailureY == o.CompressionFailureY &&
                   CompressionFailureZ == o.CompressionFailureZ;
        }

        /// <summary>
        /// Feeds the seven attributes into the CRC in a fixed order and returns its Inverse. Equal
        /// content therefore gives an equal hash, which Spawn depends on.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, tensionFailureX_2);
            ImportIO.Add(crc32, tensionFailureY_3);
            ImportIO.Add(crc32, tensionFailureZ_4);
            ImportIO.Add(crc32, compressionFailureX_5);
            ImportIO.Add(crc32, compressionFailureY_6);
            ImportIO.Add(crc32, compressionFailureZ_7);
            return crc32.Inverse;
        }
        #region DeepComparison

        /// <summary>
        /// Returns all <see cref="IfcId"/>'s that this <see cref="IIfcBase"/> should be attached to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This type is never attached to another object as an add-on.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Returns deep comparison hash. Can be used for sorting objects by attributes.
        /// </summary>
        /// <param name="callAsAddOn">Set true if this <see cref="IIfcBase"/> is used as add-on.</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Only Name is hashed through the object it refers to. The six numbers are hashed by
            // value, just as in ComputeContentHash.
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            ImportIO.Add(crc32, TensionFailureX);
            ImportIO.Add(crc32, TensionFailureY);
            ImportIO.Add(crc32, TensionFailureZ);
            ImportIO.Add(crc32, CompressionFailureX);
            ImportIO.Add(crc32, CompressionFailureY);
            ImportIO.Add(crc32, CompressionFailureZ);
            // Looks up the add-ons attached to this object by its id. A null dictionary or a
            // missing key gives a null list, which is still hashed so both cases stay comparable.
            // callAsAddOn is not read.
            List<IfcId> list2 = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list2, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Returns true if deep comparison is true.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Returns false early on a null item or a different type, before any deep lookup is
            // done.
            if (item == null) return false;
            if (!(item is IfcFailureConnectionCondition o)) return false;
            // Name is compared through the referenced objects in each side's own database, so
            // equal names stored under different ids can still match.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            // The six failure values are compared directly, in the same order as in the hash.
            if (TensionFailureX != o.TensionFailureX) return false;
            if (TensionFailureY != o.TensionFailureY) return false;
            if (TensionFailureZ != o.TensionFailureZ) return false;
            if (CompressionFailureX != o.CompressionFailureX) return false;
            if (CompressionFailureY != o.CompressionFailureY) return false;
            if (CompressionFailureZ != o.CompressionFailureZ) return false;
            // Each side's add-on list is looked up in its own dictionary by its own id, and the
            // two lists are then compared as sets across both databases.
            List<IfcId> list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list_1) ? list_1 : null;
            List<IfcId> list_2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> list_3) ? list_3 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, o.Database, list_2, itemAddOns, true);
        }
		#endregion
    }
} // Ifc2X3 namespace
