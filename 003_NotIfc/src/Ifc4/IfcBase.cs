/*
 * Provides the common base for entity objects held in an IfcDatabase. Each instance carries its
 * IfcId, its owning database and a content hash that is fixed at construction. Subclasses supply
 * the class id, the ids they reference, copying and spawning into databases, and content and deep
 * comparison. This base combines those into Update, identity-based equality and database
 * registration. AddToDatabase is meant to run once a subclass has set its fields, as the Z-shape
 * profile constructor does.
 */
namespace NotIfc.Ifc4
{
    public abstract class IfcBase : NotIfc.IIfcBase, System.IEquatable<IIfcBase>
    {
        public readonly NotIfc.IfcId IfcId;

        public readonly NotIfc.Ifc4.IfcDatabase Database;

        /// <summary>
        /// Computed by the subclass from its field values before the base constructor runs, and
        /// returned unchanged by ContentHashCode.
        /// </summary>
        public readonly uint ContentHash;

        public abstract IfcClassId ClassId();

        public ushort GetClassNr()
        {
            return (ushort)ClassId();
        }

        public NotIfc.IfcId GetIfcId()
        {
            return IfcId;
        }

        /// <summary>
        /// Only IfcRoot instances carry a GlobalId; every other entity yields null.
        /// </summary>
        public Obtevia.QGuid? GetGuid()
        {
            if (this is IfcRoot root)
            {
                return root.GlobalId;
            }

            return null;
        }

        public string ToIfcString()
        {
            return ToString();
        }

        protected IfcBase(NotIfc.Ifc4.IfcDatabase db, NotIfc.IfcId ifcId, uint contentHash)
        {
            IfcId = ifcId;
            Database = db;
            ContentHash = contentHash;
        }

        /// <summary>
        /// Re-emits this object into its own database through the subclass AddCopyTo whenever any
        /// id it references is a key in map. The map may hold this object's own id only as an
        /// identity entry: with this id #5, {#5→#5} is accepted but {#5→#9} throws, because
        /// renumbering the object itself is refused here.
        /// </summary>
        public void Update(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map)
        {
            if ((map.TryGetValue(this.IfcId, out NotIfc.IfcId replacement)) && (IfcId != replacement))
            {
                throw new System.ArgumentException("Update call on " + NotIfc.ImportIO.ToIfcString(IfcId) + " : " + ToIfcString() + " should not alter IfcId!");
            }

            if (System.Linq.Enumerable.Any<NotIfc.IfcId>(ReferencedIfcIds(), id => map.ContainsKey(id)))
            {
                AddCopyTo(map, Database);
            }
        }

        public abstract System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds();

        public abstract void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4.IfcDatabase other);

        public abstract void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.Ifc4.IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns);

        public abstract void SpawnAddOnTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.Ifc4.IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns, NotIfc.IfcId hookId);

        public uint ContentHashCode()
        {
            return ContentHash;
        }

        public bool ContentEquals(NotIfc.IIfcBase item)
        {
            return SameContent(item);
        }

        public bool DataEquals(NotIfc.IIfcBase item)
        {
            return SameData(item);
        }

        public abstract bool SameData(NotIfc.IIfcBase item);

        public abstract bool SameContent(NotIfc.IIfcBase item);

        /// <summary>
        /// Inline classes must carry an inline id and throw otherwise. Non-inline objects are added
        /// only when their id is a reference id and are silently skipped in every other case.
        /// </summary>
        protected void AddToDatabase()
        {
            if (this is IIfcInline)
            {
                if (IfcId.IsInline)
                {
                    Database.AddObject(this);
                }
                else
                {
                    throw new System.ArgumentException("Object of type " + ClassId().ToString() + " should have an inline (negative) IfcId, but received " + ImportIO.ToIfcString(IfcId));
                }
            }
            else
            {
                if (IfcId.IsReference)
                {
                    Database.AddObject(this);
                }
            }
        }

        /// <summary>
        /// Hashes by id alone, so objects that Equals accepts, which always share an IfcId, also
        /// share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return IfcId.Id;
        }

        public override bool Equals(object item)
        {
            return ((item is NotIfc.IIfcBase ifcItem) && (Equals(ifcItem)));
        }

        /// <summary>
        /// Equality needs both the same IfcId and SameData. Two objects with identical content but
        /// different ids are unequal; ContentEquals compares content alone.
        /// </summary>
        public bool Equals(NotIfc.IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcBase other)
                {
                    if (IfcId == other.IfcId)
                    {
                        return (SameData(other));
                    }
                }
            }
            return false;
        }

        public abstract System.Collections.Generic.IEnumerable<NotIfc.IfcId> AddOnTo();

        public abstract uint DeepHash(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> addOns, bool callAsAddOn);

        public abstract bool DeepEquals(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn);

    }
}
