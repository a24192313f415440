/*
 * Represents one shape-representation record held in an IfcDatabase, made of a context reference,
 * an identifier, a type and a set of item references. Objects enter the database in one of two
 * ways: Spawn reuses an existing record with equal content, while the public constructor used by
 * import and copy adds the object unconditionally under the given id. The content hash covers the
 * four attributes but not the IfcId, so records with equal content at different ids produce the
 * same value. Shallow comparison works on the stored entries, while DeepHash and DeepEquals go
 * through ImportDeepComparison with the database and also take in the add-on list kept under this
 * object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcShapeRepresentation : IfcShapeModel
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcShapeRepresentation; }

        #region Constructors
        /// <summary>
        /// Constructor that adds the object to the database
        /// </summary>
        public IfcShapeRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
            : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4
                  , ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4)
                  )
        {
            // AddToDatabase runs only after the chained constructor has stored the attributes and
            // the hash, so the database receives a complete object. The private constructor skips
            // this step so that Spawn can build a probe first.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor that does not add the object to the databse
        /// </summary>
        private IfcShapeRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4
            , uint contentHash
            )
            : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4
                  , contentHash
                  )
        {
        }
        #endregion

        #region Spawn
        /// <summary>
        /// Computes the content hash, checks the database for an object with the same content.
        /// Returns a new object, or an existing object if there is one with the same content in the database.
        /// If multiple inverses exist, the one with the smallest IfcId will be returned.
        /// This method should always be used to create new objects.
        /// </summary>
        public static IfcShapeRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        {
            // Shared hash (omits IfcId)
            uint contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);

            // The probe has no database and a null id, and it is never added. It only carries the
            // attributes and hash that ExistingIfcId matches against.
            var result = db.ExistingIfcId(new IfcShapeRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4
                , contentHash
                ));
            // When several ids match, the smallest one is chosen. For example, matches at #12 and
            // #7 return the object at #7, so repeated spawns of equal content resolve to the same
            // object.
            if (result != null) return (IfcShapeRepresentation)db.GetObject(new IfcId(result.Select(x => x.Id).Min()));
            // A new object takes the id one past the database's current maximum, for example 41
            // when the highest is 40. It is built with the private constructor, so the
            // AddToDatabase call below is the only one made for it.
            var obj = new IfcShapeRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4
                , contentHash
                );
            obj.AddToDatabase();
            return obj;
        }
        #endregion

        #region Import
        /// <summary>
        /// Assumes the string has no whitespace to the left and right.
        /// </summary>
        public static (bool success, IfcBase item) TryShapeRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            // Attributes are read by position. When the list has fewer than four entries, each
            // missing position is treated as "$" and handed to the same parser as a present value.
            var element = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> contextOfItems_1;
            // On a parse failure, the error is reported, the overall result is marked failed, and
            // a null entry is substituted. This lets the remaining attributes still be parsed and
            // the object still be built.
            if (!ImportIO.TryFromIfcString(element, out contextOfItems_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcShapeRepresentation " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                contextOfItems_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> representationIdentifier_2;
            if (!ImportIO.TryFromIfcString(element, out representationIdentifier_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcShapeRepresentation " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                representationIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> representationType_3;
            if (!ImportIO.TryFromIfcString(element, out representationType_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcShapeRepresentation " + id.ToIfcString()
                    + " : Cannot parse Entry<IfcId> from " + element);
                representationType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            element = 3 < data.Count ? data[3] : "$";
            Entry<ReadOnlyCollection<IfcId>> items_4;
            if (!ImportIO.TryFromIfcString(element, out items_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcShapeRepresentation " + id.ToIfcString()
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + element);
                // The fallback for the list is a null entry holding ImportIO.EmptyIfcIdCollection,
                // not a null collection.
                items_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The item is created through the public constructor, so it is added to the database
            // under the given id even when success is false.
            var item = new IfcShapeRepresentation(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4
                  );
            return (success, item);
        }
        #endregion

        #region ToIfcString
        public override string ToString() {
            // Attributes are written in position order after the id text. The identifier and type
            // go through SelectToIfcString with the database, while the context and items use
            // ToIfcString.
            return IfcId.ToIfcString() + "= IFCSHAPEREPRESENTATION(" + ContextOfItems.ToIfcString() + "," + RepresentationIdentifier.SelectToIfcString(Database) + "," + RepresentationType.SelectToIfcString(Database) + "," + Items.ToIfcString() + ");";
        }
        #endregion // ToIfcString

        #region ReferencedIds
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Returns exactly the references the base class reports; this type adds none of its
            // own.
            return base.ReferencedIfcIds();
        }
        #endregion

        #region Map
        #region AddCopyTo
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This object's own id and each reference are translated through map, so the copy
            // placed in other refers to the mapped ids rather than to ids in this database.
            var copy__IfcId = IfcId.IfcIdCopy(map);
            var copy_ContextOfItems = ContextOfItems.IfcIdCopy(map);
            var copy_RepresentationIdentifier = RepresentationIdentifier.IfcIdCopy(map);
            var copy_RepresentationType = RepresentationType.IfcIdCopy(map);
            var copy_Items = Items.IfcIdCopy(map);
            // Using constructor instead of spawn is faster, if all mapped Ids are correct.
            new IfcShapeRepresentation(other, copy__IfcId, copy_ContextOfItems, copy_RepresentationIdentifier, copy_RepresentationType, copy_Items);
        }
        #endregion
        #endregion

        #region SameData / SameContent
        public override bool SameData(IIfcBase item) {
            // This type has no attributes outside its content, so same data and same content are
            // one and the same test.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item) {
            if (!(item is IfcShapeRepresentation test)) return false;
            // The three single references are compared as whole entries. The item list, compared
            // further down, uses ContentEqualsExpressSet instead of ==.
            if (!(ContextOfItems == test.ContextOfItems)) return false;
            if (!(RepresentationIdentifier == test.RepresentationIdentifier)) return false;
            if (!(RepresentationType == test.RepresentationType)) return false;
            if (!(Items.ContentEqualsExpressSet(test.Items))) return false;
            return true;
        }
        #endregion

        #region IfcObject

        /// <summary>
        /// Compute the content hash of an object that is partially filled in. The static Spawn method uses this.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        {
            // Hashes the four attributes in declaration order with CRC-32 and leaves out the
            // IfcId. Two records with equal content at different ids therefore get the same value,
            // which is what Spawn relies on to find them.
            var hasher = new Crc32();
            ImportIO.Add(hasher, contextOfItems_1);
            ImportIO.Add(hasher, representationIdentifier_2);
            ImportIO.Add(hasher, representationType_3);
            // The item list goes through AddExpressSet rather than Add, matching how SameContent
            // compares it as an express set.
            ImportExtensions.AddExpressSet(hasher, items_4);
            return hasher.Inverse;
        }


        #endregion // End IfcObject

        #region IfcRepresentation

        #endregion // End IfcRepresentation

        #region IfcShapeModel

        #endregion // End IfcShapeModel

        #region Deep comparison

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so this object names no other object that it is an add-on of.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            // Unlike in ComputeContentHash, each reference is hashed through ImportDeepComparison
            // with access to Database and addOns, rather than as a bare entry.
            ImportDeepComparison.AddDeepHash(hasher, Database, ContextOfItems, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationIdentifier, addOns);
            ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationType, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, Items, addOns);
            // CallAsAddOn not used
            var thisAddOnList = addOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            // The add-on list under this object's id is hashed last. If addOns is null or has no
            // entry for this id, a null list is passed on and still hashed.
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnList, addOns, true));
            return hasher.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item, or an item of another type, is never deeply equal.
            if (item == null) return false;
            if (!(item is IfcShapeRepresentation test)) return false;
            // The two objects may belong to different databases, so each side's references are
            // resolved in its own database with its own add-on map.
            if (!ImportDeepComparison.DeepEquals(Database, ContextOfItems, thisAddOns, test.Database, test.ContextOfItems, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationIdentifier, thisAddOns, test.Database, test.RepresentationIdentifier, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationType, thisAddOns, test.Database, test.RepresentationType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Items, thisAddOns, test.Database, test.Items, itemAddOns)) return false;
            // CallAsAddOn not used
            var thisAddOnList = thisAddOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            // Each side's add-on list is looked up under its own id in its own map. A missing map
            // or entry gives null for that side before the final set comparison.
            var itemAddOnList = itemAddOns?.TryGetValue(test.IfcId, out var l2) == true ? l2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, test.Database, itemAddOnList, itemAddOns, true);
        }

        #endregion
    }
}
