/*
 * Defines four entity classes: representations, the contexts they belong to, the abstract base for
 * representation items, and maps that reuse a representation. Each concrete class keeps its
 * attributes in readonly Entry fields and computes a CRC32 content hash from them once, at
 * construction. Objects come into a database in three ways: a public constructor that registers
 * them, Spawn, which reuses an existing object with equal content, and a string parser that turns
 * a list of attribute texts into an object. ToString writes the object back as an IFC text line,
 * and ReferencedIfcIds, AddCopyTo and the deep hash and equality methods follow the same attribute
 * order. The "select inverses" properties find the objects that point back at this one by scanning
 * the database.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Holds one representation: its context, its identifier and type references, and the set of
    /// item ids it is made of.
    /// </summary>
    public class IfcRepresentation : IfcBase, IIfcLayeredItem
    {
        // Implements the abstract inherited from IfcBase
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRepresentation;
        }

        /// <summary>
        /// RepresentationContext.RepresentationsInContext finds representations by matching this
        /// field against the context's own id, so this reference is the only link from a context to
        /// its representations.
        /// </summary>
        public readonly Entry<IfcId> ContextOfItems; // : NotIfc.IfcId (by default NotIfc.IfcId.Null)
        public readonly Entry<IfcId> RepresentationIdentifier; // : NotIfc.IfcId (by default NotIfc.IfcId.Null)
        public readonly Entry<IfcId> RepresentationType; // : NotIfc.IfcId (by default NotIfc.IfcId.Null)
        /// <summary>
        /// Items is hashed with AddExpressSet and compared with ContentEqualsExpressSet rather than
        /// ==, so the hash and the equality check treat the collection the same way.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Items; // : SET [1:?] OF NotIfc.IfcId (by default NotIfc.ImportIO.EmptyIfcIdCollection)

        /// <summary>
        /// Computes the content hash from the four attributes, runs the protected constructor, and
        /// then registers the object with AddToDatabase, so any object built this way is already in
        /// the database when the constructor returns.
        /// </summary>
        public IfcRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        : this(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores the attributes and passes the precomputed hash to the base. It does not
        /// register the object, which lets Spawn build a probe object with a null database and
        /// IfcId.Null without adding it anywhere.
        /// </summary>
        protected IfcRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash)
        : base( database, id, contentHash )
        {
            ContextOfItems = contextOfItems_1;
            RepresentationIdentifier = representationIdentifier_2;
            RepresentationType = representationType_3;
            Items = items_4;
        }

        /// <summary>
        /// Returns an equal object if the database already has one, and otherwise creates a new
        /// object and registers it. For example, if ids 12, 7 and 30 match, the object with id 7 is
        /// returned on every call. If nothing matches and MaxIfcId() is 41, a new object with id 42
        /// is created.
        /// </summary>
        public static IfcRepresentation Spawn(IfcDatabase db, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        {
            // The hash is computed once and passed to both the probe object and the new object, so
            // the two carry the same value.
            uint contentHash = ComputeContentHash(contextOfItems_1, representationIdentifier_2, representationType_3, items_4);

            //Here we construct an object of this type which we will check to see if there are any already in our database that are similar to this one.
            IfcRepresentation tempObject = new IfcRepresentation(null, IfcId.Null, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash);
            // The probe object is used only for this lookup. A null result is taken to mean that
            // no equal object exists.
            IEnumerable<IfcId> ids = db.ExistingIfcId(tempObject);

            //If we find any existing then we return the first one found, if not then we create and return the object.
            if (ids != null)
            {
                //while we could simply return the first object I also made sure that we return the same object everytime by finding the one
                //that has the lowest IfcID 
                return (IfcRepresentation)db.GetObject(new IfcId(ids.Select(x => x.Id).Min())); 
            }

            // The new id is one above the highest id now in the database, so it cannot collide
            // with any existing id.
            IfcRepresentation newObj = new IfcRepresentation(db, new IfcId(db.MaxIfcId() + 1), contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash);
            // The protected constructor does not register the object, so Spawn must add it here
            // itself.
            newObj.AddToDatabase();
            return newObj;
        }

        /// <summary>
        /// Parses the four attribute strings in order. A missing position is read as "$", the STEP
        /// placeholder for an unset value. Each failure logs an error, clears IsOK, and puts a Null
        /// entry in that slot, so later attributes are still parsed and the object is still built.
        /// </summary>
        public static (bool, IfcBase) TryRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // We assume the parameters are good and will return IsOK = false if any would be bad
            string str;
            bool IsOK = true;

            // Treating a missing position as "$" means a short data list is parsed the same way as
            // an explicit unset value, not as an index error.
            str = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> attr_ContextOfItems;
            if ( !ImportIO.TryFromIfcString(str, out attr_ContextOfItems) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                attr_ContextOfItems = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> attr_RepresentationIdentifier;
            if ( !ImportIO.TryFromIfcString(str, out attr_RepresentationIdentifier) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                attr_RepresentationIdentifier = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> attr_RepresentationType;
            if ( !ImportIO.TryFromIfcString(str, out attr_RepresentationType) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                attr_RepresentationType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 3 ? data[3] : "$";
            Entry<ReadOnlyCollection<IfcId>> attr_Items;
            if ( !ImportIO.TryFromIfcString(str, out attr_Items) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // Items falls back to ImportIO.EmptyIfcIdCollection rather than null, which
                // matches the field's stated default.
                attr_Items = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor is used, so the object is registered in the database even
            // when IsOK is false. The caller decides what to do with a partly parsed object.
            return (IsOK, new IfcRepresentation( database, id, attr_ContextOfItems, attr_RepresentationIdentifier, attr_RepresentationType, attr_Items ));
        }

        /// <summary>
        /// Builds the entity line as the id, the entity name and the four attributes in parameter
        /// order, separated by commas. The two identifier and type attributes are written through
        /// SelectToIfcString with the database, while ContextOfItems and Items use plain
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCREPRESENTATION(" + 
                ImportIO.ToIfcString(ContextOfItems) + "," + 
                ImportIO.SelectToIfcString(RepresentationIdentifier,Database) + "," + 
                ImportIO.SelectToIfcString(RepresentationType,Database) + "," + 
                ImportIO.ToIfcString(Items) + 
                ");";
        }

        /// <summary>
        /// Lazily yields every outgoing reference in field order: context, identifier, type, then
        /// each item. Entries whose Data is not DataEntry.Value, and ids that are null, are
        /// skipped, so only real references are returned.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {

            if ( this.ContextOfItems.Data == DataEntry.Value )
            {
                IfcId value = this.ContextOfItems.Value;
                if ( !value.IsNull )
                {
                    yield return this.ContextOfItems.Value;
                }
            }

            if ( this.RepresentationIdentifier.Data == DataEntry.Value )
            {
                IfcId value = this.RepresentationIdentifier.Value;
                if ( !value.IsNull )
                {
                    yield return this.RepresentationIdentifier.Value;
                }
            }

            if ( this.RepresentationType.Data == DataEntry.Value )
            {
                IfcId value = this.RepresentationType.Value;
                if ( !value.IsNull )
                {
                    yield return this.RepresentationType.Value;
                }
            }

            // Items is checked for null as well as for Data, because a Value entry can still hold
            // a null collection. Null ids inside the collection are filtered out one by one.
            if ( this.Items.Data == DataEntry.Value && this.Items.Value != null )
            {
                foreach (IfcId value in this.Items.Value.Where(id => !id.IsNull))
                {
                    yield return value;
                }
            }
        }

        /// <summary>
        /// Recreates this object in another database with every id, its own included, translated
        /// through map by IfcIdCopy. The map must already hold the ids this object needs before
        /// this is called.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {

            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> attr_ContextOfItems = this.ContextOfItems.IfcIdCopy(map);
            Entry<IfcId> attr_RepresentationIdentifier = this.RepresentationIdentifier.IfcIdCopy(map);
            Entry<IfcId> attr_RepresentationType = this.RepresentationType.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> attr_Items = this.Items.IfcIdCopy(map);

            // The result is not kept because the public constructor registers the copy in other.
            // Leaving that out would lose the copy.
            new IfcRepresentation(other, id, attr_ContextOfItems, attr_RepresentationIdentifier, attr_RepresentationType, attr_Items);
        }

        /// <summary>
        /// Equal data is defined here as equal content, so both checks give the same answer.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if ( item != null )
            {
                IfcRepresentation item2 = item as IfcRepresentation;
                if ( item2 != null )
                {
                    // The class is not sealed, so the ClassId check rejects a derived object that
                    // reports a different class id, even though the cast succeeded.
                    if ( IfcClassId.IfcRepresentation == item2.ClassId() )
                    {
                        // The three single references are compared with ==, and Items is compared
                        // as a set. Any new attribute must be added both here and in
                        // ComputeContentHash, or equal objects could hash differently and Spawn
                        // would miss them.
                        return true && this.ContextOfItems == item2.ContextOfItems &&  this.RepresentationIdentifier == item2.RepresentationIdentifier &&  this.RepresentationType == item2.RepresentationType &&  this.Items.ContentEqualsExpressSet(item2.Items);
                    }
                }
            }
            return false;
        }

        // HashUpdate must be consistent when calling more than once, and consistent with SameContent
        private static uint ComputeContentHash(Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4)
        {
            
            // Attributes are fed in the same order as in the constructor. Changing this order
            // changes every stored hash, so Spawn lookups would no longer match objects hashed
            // under the old order.
            Crc32 Hash = new Crc32();
            ImportIO.Add(Hash,contextOfItems_1);
            ImportIO.Add(Hash,representationIdentifier_2);
            ImportIO.Add(Hash,representationType_3);
            ImportExtensions.AddExpressSet(Hash,items_4);
            
            // The returned value is Hash.Inverse, not a raw intermediate state, which is what the
            // database compares against.
            return Hash.Inverse;
        }

        // Implementation of IIfcBase/IfcBase
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // A representation is not an add-on to any other object, so it returns no ids.
            return Enumerable.Empty<IfcId>();
        }

        // calculates a deep hash of the addOns
        public override System.UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            // Hashes through the referenced objects via the database rather than hashing the raw
            // ids. Two objects in different databases with different ids but equal referenced
            // content can therefore hash the same. The add-on list for this id is hashed last.
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, ContextOfItems, addOns);
            hash.AddDeepHash(Database, RepresentationIdentifier, addOns);
            hash.AddDeepHash(Database, RepresentationType, addOns);
            hash.AddDeepHashExpressSet(Database, Items, addOns);
            List<IfcId> listAddOns;
            // When addOns is null or has no entry for this id, null is passed on, which
            // DeepHashExpressSet treats as this object having no add-ons.
            List<IfcId> list = ((@addOns != null && @addOns.TryGetValue(this.IfcId, out listAddOns)) ? listAddOns : null);
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, list, addOns, true ) );

            return hash.Inverse;
        }

        /// <summary>
        /// Follows the same order as DeepHash: type checks first, then each attribute resolved in
        /// its own database, then the add-on lists. It returns false at the first mismatch, so
        /// later attributes are not visited.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            IfcRepresentation item2 = item as IfcRepresentation; 
            if ( item2 == null ) return false;
            if ( IfcClassId.IfcRepresentation != item2.ClassId() ) return false;
            // Each side is resolved in its own database, this one in Database and the other in
            // item2.Database. That is how objects in two different databases can be compared.
            if ( !Database.DeepEquals( this.ContextOfItems, thisAddOns, item2.Database, item2.ContextOfItems, itemAddOns)) return false;
            if ( !Database.DeepEquals( this.RepresentationIdentifier, thisAddOns, item2.Database, item2.RepresentationIdentifier, itemAddOns)) return false;
            if ( !Database.DeepEquals( this.RepresentationType, thisAddOns, item2.Database, item2.RepresentationType, itemAddOns)) return false;
            if ( !Database.DeepEqualsExpressSet(this.Items, thisAddOns, item2.Database, item2.Items, itemAddOns)) return false;
            List<IfcId> listAddOns;
            List<IfcId> list = ((@thisAddOns != null && @thisAddOns.TryGetValue(this.IfcId, out listAddOns)) ? listAddOns : null);
            List<IfcId> listAddOns2;
            List<IfcId> list2 = ((@itemAddOns != null && @itemAddOns.TryGetValue(item2.IfcId, out listAddOns2)) ? listAddOns2 : null);
            // The add-on lists are looked up under each object's own id, so the same object can
            // have different add-ons in the two maps. A missing entry on either side is passed as
            // null.
            if ( !SharedDeepComparison.DeepEqualsExpressSet(Database,list,thisAddOns,item2.Database,list2,itemAddOns,true ) ) return false;
            return true;
        }
        

        // select inverses
        public IEnumerable<IfcRepresentationMap> RepresentationMap
        {
            get
            {
                // Lazily scans every IfcRepresentationMap in the database on each enumeration and
                // keeps those whose MappedRepresentation is set and equals this id. The cost grows
                // with the number of maps.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRepresentationMap).Select(x=>(IfcRepresentationMap)x).Where(x => ( (x.MappedRepresentation.Data==DataEntry.Value) && (x.MappedRepresentation.Value==this.IfcId)));
            }
        }
        // select inverses
        public IEnumerable<IfcPresentationLayerAssignment> LayerAssignments
        {
            get
            {
                // Keeps the layer assignments whose AssignedItems collection is set, is not null,
                // and contains this id. The check runs again each time the result is enumerated.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcPresentationLayerAssignment).Select(x=>(IfcPresentationLayerAssignment)x).Where(x => ( (x.AssignedItems.Data==DataEntry.Value) && (x.AssignedItems.Value!=null) && ( x.AssignedItems.Value.Contains(this.IfcId) )));
            }
        }
        // select inverses
        public IEnumerable<IfcProductRepresentation> OfProductRepresentation
        {
            get
            {
                // Finds the product representations whose Representations list includes this id,
                // using the same lazy full scan.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcProductRepresentation).Select(x=>(IfcProductRepresentation)x).Where(x => ( (x.Representations.Data==DataEntry.Value) && (x.Representations.Value!=null) && ( x.Representations.Value.Contains(this.IfcId) )));
            }
        }
    }

    /// <summary>
    /// Holds a representation context with two references, an identifier and a type.
    /// Representations link to it through their ContextOfItems field.
    /// </summary>
    public class IfcRepresentationContext : IfcBase
    {
        // Implements the abstract inherited from IfcBase
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRepresentationContext;
        }

        public readonly Entry<IfcId> ContextIdentifier; // : NotIfc.IfcId (by default NotIfc.IfcId.Null)
        public readonly Entry<IfcId> ContextType; // : NotIfc.IfcId (by default NotIfc.IfcId.Null)

        /// <summary>
        /// Like IfcRepresentation, the public path computes the hash from both attributes and
        /// registers the object, while the protected constructor only stores the values.
        /// </summary>
        public IfcRepresentationContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2)
        : this(database, id, contextIdentifier_1, contextType_2, ComputeContentHash(contextIdentifier_1, contextType_2))
        {
            AddToDatabase();
        }

        protected IfcRepresentationContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, uint contentHash)
        : base( database, id, contentHash )
        {
            ContextIdentifier = contextIdentifier_1;
            ContextType = contextType_2;
        }

        public static IfcRepresentationContext Spawn(IfcDatabase db, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2)
        {
            // Works the same way as IfcRepresentation.Spawn: it hashes once, looks up equal
            // objects through a probe with a null database, and returns the lowest matching id or
            // creates MaxIfcId() + 1.
            uint contentHash = ComputeContentHash(contextIdentifier_1, contextType_2);

            //Here we construct an object of this type which we will check to see if there are any already in our database that are similar to this one.
            IfcRepresentationContext tempObject = new IfcRepresentationContext(null, IfcId.Null, contextIdentifier_1, contextType_2, contentHash);
            IEnumerable<IfcId> ids = db.ExistingIfcId(tempObject);

            //If we find any existing then we return the first one found, if not then we create and return the object.
            if (ids != null)
            {
                //while we could simply return the first object I also made sure that we return the same object everytime by finding the one
                //that has the lowest IfcID 
                return (IfcRepresentationContext)db.GetObject(new IfcId(ids.Select(x => x.Id).Min())); 
            }

            IfcRepresentationContext newObj = new IfcRepresentationContext(db, new IfcId(db.MaxIfcId() + 1), contextIdentifier_1, contextType_2, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        /// <summary>
        /// Parses two attribute strings. A missing position is read as "$", and each failure logs
        /// an error, clears IsOK, and puts a Null entry in that slot.
        /// </summary>
        public static (bool, IfcBase) TryRepresentationContextFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // We assume the parameters are good and will return IsOK = false if any would be bad
            string str;
            bool IsOK = true;

            str = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> attr_ContextIdentifier;
            if ( !ImportIO.TryFromIfcString(str, out attr_ContextIdentifier) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                attr_ContextIdentifier = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> attr_ContextType;
            if ( !ImportIO.TryFromIfcString(str, out attr_ContextType) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                attr_ContextType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is built and registered even when a field failed to parse.
            return (IsOK, new IfcRepresentationContext( database, id, attr_ContextIdentifier, attr_ContextType ));
        }

        /// <summary>
        /// Writes both references through SelectToIfcString with the database, in constructor
        /// order.
        /// </summary>
        public override string ToString()
        {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCREPRESENTATIONCONTEXT(" + 
                ImportIO.SelectToIfcString(ContextIdentifier,Database) + "," + 
                ImportIO.SelectToIfcString(ContextType,Database) + 
                ");";
        }

        /// <summary>
        /// Yields ContextIdentifier and then ContextType, each only when it holds a non-null value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {

            if ( this.ContextIdentifier.Data == DataEntry.Value )
            {
                IfcId value = this.ContextIdentifier.Value;
                if ( !value.IsNull )
                {
                    yield return this.ContextIdentifier.Value;
                }
            }

            if ( this.ContextType.Data == DataEntry.Value )
            {
                IfcId value = this.ContextType.Value;
                if ( !value.IsNull )
                {
                    yield return this.ContextType.Value;
                }
            }
        }

        /// <summary>
        /// Translates the object's own id and both references through map, then builds the copy in
        /// other, where the public constructor registers it.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {

            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> attr_ContextIdentifier = this.ContextIdentifier.IfcIdCopy(map);
            Entry<IfcId> attr_ContextType = this.ContextType.IfcIdCopy(map);

            new IfcRepresentationContext(other, id, attr_ContextIdentifier, attr_ContextType);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if ( item != null )
            {
                IfcRepresentationContext item2 = item as IfcRepresentationContext;
                if ( item2 != null )
                {
                    // The class is not sealed, so a derived object with a different ClassId is
                    // rejected here.
                    if ( IfcClassId.IfcRepresentationContext == item2.ClassId() )
                    {
                        return true && this.ContextIdentifier == item2.ContextIdentifier &&  this.ContextType == item2.ContextType;
                    }
                }
            }
            return false;
        }

        // HashUpdate must be consistent when calling more than once, and consistent with SameContent
        private static uint ComputeContentHash(Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2)
        {
            
            // Hashes the same two fields that SameContent compares, in constructor order, so
            // objects with equal content get equal hashes.
            Crc32 Hash = new Crc32();
            ImportIO.Add(Hash,contextIdentifier_1);
            ImportIO.Add(Hash,contextType_2);
            
            return Hash.Inverse;
        }

        // Implementation of IIfcBase/IfcBase
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        // calculates a deep hash of the addOns
        public override System.UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            // Hashes the two references deeply through the database, then this id's add-on list,
            // or null if there is none.
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, ContextIdentifier, addOns);
            hash.AddDeepHash(Database, ContextType, addOns);
            List<IfcId> listAddOns;
            List<IfcId> list = ((@addOns != null && @addOns.TryGetValue(this.IfcId, out listAddOns)) ? listAddOns : null);
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, list, addOns, true ) );

            return hash.Inverse;
        }

        /// <summary>
        /// Checks type and class id, then compares the two references in their own databases, then
        /// the add-on lists, returning false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            IfcRepresentationContext item2 = item as IfcRepresentationContext; 
            if ( item2 == null ) return false;
            if ( IfcClassId.IfcRepresentationContext != item2.ClassId() ) return false;
            if ( !Database.DeepEquals( this.ContextIdentifier, thisAddOns, item2.Database, item2.ContextIdentifier, itemAddOns)) return false;
            if ( !Database.DeepEquals( this.ContextType, thisAddOns, item2.Database, item2.ContextType, itemAddOns)) return false;
            List<IfcId> listAddOns;
            List<IfcId> list = ((@thisAddOns != null && @thisAddOns.TryGetValue(this.IfcId, out listAddOns)) ? listAddOns : null);
            List<IfcId> listAddOns2;
            List<IfcId> list2 = ((@itemAddOns != null && @itemAddOns.TryGetValue(item2.IfcId, out listAddOns2)) ? listAddOns2 : null);
            if ( !SharedDeepComparison.DeepEqualsExpressSet(Database,list,thisAddOns,item2.Database,list2,itemAddOns,true ) ) return false;
            return true;
        }
        

        // select inverses
        public IEnumerable<IfcRepresentation> RepresentationsInContext
        {
            get
            {
                // Scans every IfcRepresentation in the database and keeps those whose
                // ContextOfItems is set to this context's id.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRepresentation).Select(x=>(IfcRepresentation)x).Where(x => ( (x.ContextOfItems.Data==DataEntry.Value) && (x.ContextOfItems.Value==this.IfcId)));
            }
        }
    }

    /// <summary>
    /// The abstract base for representation items. It holds no attributes of its own and only adds
    /// the inverse lookups shared by all items.
    /// </summary>
    public abstract class IfcRepresentationItem : IfcBase, IIfcLayeredItem
    {

        /// <summary>
        /// This constructor passes the id and hash to the base and does not call AddToDatabase.
        /// </summary>
        protected IfcRepresentationItem(IfcDatabase database, IfcId id, uint contentHash)
        : base( database, id, contentHash )
        {}

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base level has no reference attributes, so it returns no ids.
            return Enumerable.Empty<IfcId>();
        }

        // select inverses
        public IEnumerable<IfcPresentationLayerAssignment> LayerAssignments
        {
            get
            {
                // Works like IfcRepresentation.LayerAssignments: a lazy scan of every layer
                // assignment, keeping those whose AssignedItems contains this item's id.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcPresentationLayerAssignment).Select(x=>(IfcPresentationLayerAssignment)x).Where(x => ( (x.AssignedItems.Data==DataEntry.Value) && (x.AssignedItems.Value!=null) && ( x.AssignedItems.Value.Contains(this.IfcId) )));
            }
        }
        // select inverses
        public IEnumerable<IfcStyledItem> StyledByItem
        {
            get
            {
                // Keeps the styled items whose Item is set to this item's id. The scan runs again
                // each time the result is enumerated.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcStyledItem).Select(x=>(IfcStyledItem)x).Where(x => ( (x.Item.Data==DataEntry.Value) && (x.Item.Value==this.IfcId)));
            }
        }
    }

    /// <summary>
    /// Holds a map that pairs a mapping origin with the representation it reuses. Mapped items
    /// refer to it through MappingSource.
    /// </summary>
    public sealed class IfcRepresentationMap : IfcBase
    {
        // Implements the abstract inherited from IfcBase
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRepresentationMap;
        }

        /// <summary>
        /// MappingOrigin is read with TrySelectFromIfcString using the database and written with
        /// SelectToIfcString, unlike MappedRepresentation, which uses the plain forms.
        /// </summary>
        public readonly Entry<IfcId> MappingOrigin; // : NotIfc.IfcId
        public readonly Entry<IfcId> MappedRepresentation; // : NotIfc.IfcId (by default NotIfc.IfcId.Null)

        public IfcRepresentationMap(IfcDatabase database, IfcId id, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
        : this(database, id, mappingOrigin_1, mappedRepresentation_2, ComputeContentHash(mappingOrigin_1, mappedRepresentation_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// The class is sealed, so the store-only constructor is private. It is used by Spawn and
        /// by the public constructor.
        /// </summary>
        private IfcRepresentationMap(IfcDatabase database, IfcId id, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2, uint contentHash)
        : base( database, id, contentHash )
        {
            MappingOrigin = mappingOrigin_1;
            MappedRepresentation = mappedRepresentation_2;
        }

        /// <summary>
        /// Uses the same reuse rule as the other Spawn methods: the lowest matching id is returned,
        /// otherwise a new object is made with MaxIfcId() + 1 and registered.
        /// </summary>
        public static IfcRepresentationMap Spawn(IfcDatabase db, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
        {
            uint contentHash = ComputeContentHash(mappingOrigin_1, mappedRepresentation_2);

            //Here we construct an object of this type which we will check to see if there are any already in our database that are similar to this one.
            IfcRepresentationMap tempObject = new IfcRepresentationMap(null, IfcId.Null, mappingOrigin_1, mappedRepresentation_2, contentHash);
            IEnumerable<IfcId> ids = db.ExistingIfcId(tempObject);

            //If we find any existing then we return the first one found, if not then we create and return the object.
            if (ids != null)
            {
                //while we could simply return the first object I also made sure that we return the same object everytime by finding the one
                //that has the lowest IfcID 
                return (IfcRepresentationMap)db.GetObject(new IfcId(ids.Select(x => x.Id).Min())); 
            }

            IfcRepresentationMap newObj = new IfcRepresentationMap(db, new IfcId(db.MaxIfcId() + 1), mappingOrigin_1, mappedRepresentation_2, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        public static (bool, IfcBase) TryRepresentationMapFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // We assume the parameters are good and will return IsOK = false if any would be bad
            string str;
            bool IsOK = true;

            str = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> attr_MappingOrigin;
            // MappingOrigin is parsed with the database available. A failure logs an error naming
            // the SELECT type, clears IsOK, and puts a Null entry in its slot.
            if ( !ImportIO.TrySelectFromIfcString(str,database, out attr_MappingOrigin) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentationMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                attr_MappingOrigin = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> attr_MappedRepresentation;
            if ( !ImportIO.TryFromIfcString(str, out attr_MappedRepresentation) )
            {
                IsOK = false;
                Messages.Handle(Messages.Type.Error, "IfcRepresentationMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                attr_MappedRepresentation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (IsOK, new IfcRepresentationMap( database, id, attr_MappingOrigin, attr_MappedRepresentation ));
        }

        public override string ToString()
        {
            // Writes MappingOrigin through the database-aware select form and MappedRepresentation
            // through plain ToIfcString.
            return
                ImportIO.ToIfcString(IfcId) + "= IFCREPRESENTATIONMAP(" + 
                ImportIO.SelectToIfcString(MappingOrigin,Database) + "," + 
                ImportIO.ToIfcString(MappedRepresentation) + 
                ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {

            if ( this.MappingOrigin.Data == DataEntry.Value )
            {
                IfcId value = this.MappingOrigin.Value;
                if ( !value.IsNull )
                {
                    yield return this.MappingOrigin.Value;
                }
            }

            if ( this.MappedRepresentation.Data == DataEntry.Value )
            {
                IfcId value = this.MappedRepresentation.Value;
                if ( !value.IsNull )
                {
                    yield return this.MappedRepresentation.Value;
                }
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {

            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> attr_MappingOrigin = this.MappingOrigin.IfcIdCopy(map);
            Entry<IfcId> attr_MappedRepresentation = this.MappedRepresentation.IfcIdCopy(map);

            new IfcRepresentationMap(other, id, attr_MappingOrigin, attr_MappedRepresentation);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if ( item != null )
            {
                IfcRepresentationMap item2 = item as IfcRepresentationMap;
                // The class is sealed, so a successful cast already fixes the exact type and no
                // ClassId check follows.
                if ( item2 != null )
                {
                    {
                        return true && this.MappingOrigin == item2.MappingOrigin &&  this.MappedRepresentation == item2.MappedRepresentation;
                    }
                }
            }
            return false;
        }

        // HashUpdate must be consistent when calling more than once, and consistent with SameContent
        private static uint ComputeContentHash(Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
        {
            
            // Hashes MappingOrigin and then MappedRepresentation, the same fields SameContent
            // compares.
            Crc32 Hash = new Crc32();
            ImportIO.Add(Hash,mappingOrigin_1);
            ImportIO.Add(Hash,mappedRepresentation_2);
            
            return Hash.Inverse;
        }

        // Implementation of IIfcBase/IfcBase
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        // calculates a deep hash of the addOns
        public override System.UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, MappingOrigin, addOns);
            hash.AddDeepHash(Database, MappedRepresentation, addOns);
            List<IfcId> listAddOns;
            List<IfcId> list = ((@addOns != null && @addOns.TryGetValue(this.IfcId, out listAddOns)) ? listAddOns : null);
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, list, addOns, true ) );

            return hash.Inverse;
        }

        /// <summary>
        /// Follows the same order as DeepHash. Because the class is sealed, the cast alone settles
        /// the type, and the two references and add-on lists are then compared across the two
        /// databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            IfcRepresentationMap item2 = item as IfcRepresentationMap; 
            if ( item2 == null ) return false;
            if ( !Database.DeepEquals( this.MappingOrigin, thisAddOns, item2.Database, item2.MappingOrigin, itemAddOns)) return false;
            if ( !Database.DeepEquals( this.MappedRepresentation, thisAddOns, item2.Database, item2.MappedRepresentation, itemAddOns)) return false;
            List<IfcId> listAddOns;
            List<IfcId> list = ((@thisAddOns != null && @thisAddOns.TryGetValue(this.IfcId, out listAddOns)) ? listAddOns : null);
            List<IfcId> listAddOns2;
            List<IfcId> list2 = ((@itemAddOns != null && @itemAddOns.TryGetValue(item2.IfcId, out listAddOns2)) ? listAddOns2 : null);
            if ( !SharedDeepComparison.DeepEqualsExpressSet(Database,list,thisAddOns,item2.Database,list2,itemAddOns,true ) ) return false;
            return true;
        }
        

        // select inverses
        public IEnumerable<IfcMappedItem> MapUsage
        {
            get
            {
                // Scans every IfcMappedItem in the database and keeps those whose MappingSource is
                // set to this map's id.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcMappedItem).Select(x=>(IfcMappedItem)x).Where(x => ( (x.MappingSource.Data==DataEntry.Value) && (x.MappingSource.Value==this.IfcId)));
            }
        }
    }
}
