/*
 * Defines three entity classes, each a sealed subclass of IfcExternalReference whose base
 * constructor receives three entries that are later read back as Location, ItemReference and Name.
 * The classes differ only in class id, implemented select interface and the type name used in text
 * output and error messages. An entity reaches a database in one of three ways: its public
 * constructor, which registers it at once; Spawn, which reuses an existing entity with equal
 * content before allocating a new id; or the Try...FromIfcString parser, which turns up to three
 * text fields into entries. ComputeContentHash supports the lookup in Spawn and SameContent gives
 * shallow equality on the raw entries. DeepHash and DeepEquals resolve references through the
 * owning database and also fold in add-on lists keyed by IfcId.
 */
#pragma warning disable 1591 // disable warnings on missing comments
using System;
using System.Collections.Generic;
using System.Linq; // for Linq extension methods to IEnumerable, e.g. .Any(..)
using System.Collections.Concurrent;
using System.Diagnostics.Contracts;
using Obtevia;

namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Holds the three entries in the base class and adds no fields of its own, so every member
    /// below works only on Location, ItemReference, Name and the owning Database.
    /// </summary>
    public sealed class IfcExternallyDefinedHatchStyle : IfcExternalReference, IIfcFillStyleSelect , System.IEquatable<IIfcBase>
    {
        #region Class ID - begin
        /// <summary>
        /// Each of the three classes returns its own IfcClassId member here; this is the value that
        /// tells them apart at run time, since their stored data has the same shape.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcExternallyDefinedHatchStyle; }
        #endregion

        /// <summary>
        /// The public constructor computes the content hash from the three entries, chains to the
        /// private constructor and then calls AddToDatabase. Any code path that uses it, including
        /// parsing and AddCopyTo, therefore registers the new object as a side effect.
        /// </summary>
        public IfcExternallyDefinedHatchStyle(IfcDatabase database, IfcId id, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
            : this(database, id, location_1, itemReference_2, name_3, ComputeContentHash(location_1, itemReference_2, name_3))
            { AddToDatabase(); }
        /// <summary>
        /// This constructor takes a precomputed hash and does not call AddToDatabase. Spawn relies
        /// on that to build an unregistered probe object with a null database and IfcId.Null, and
        /// to create a new entity before registering it exactly once.
        /// </summary>
        IfcExternallyDefinedHatchStyle(IfcDatabase database, IfcId id, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3, uint contentHash) : base(database, id, location_1, itemReference_2, name_3, contentHash) { }

        /// <summary>
        /// Returns an entity with the given content, reusing an existing one where possible. The
        /// hash is computed once and shared by the probe and any new entity. For example, if the
        /// database already holds equal entities with ids 7 and 12, the one with id 7 is returned.
        /// If it holds none and MaxIfcId() is 40, a new entity with id 41 is created and
        /// registered.
        /// </summary>
        public static IfcExternallyDefinedHatchStyle Spawn (IfcDatabase db, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
        {
            var contentHash = ComputeContentHash(location_1, itemReference_2, name_3);
            // The probe is built with the private constructor so that it is neither given a real
            // id nor added to the database while it is only used for the lookup.
            var matches = db.ExistingIfcId(new IfcExternallyDefinedHatchStyle(null, IfcId.Null, location_1, itemReference_2, name_3, contentHash));
            // A non-null result is taken to hold at least one match. The smallest Id is chosen so
            // that the pick does not depend on the order of the matches. The cast assumes the
            // stored object at that id is of this class.
            if (matches != null) return (IfcExternallyDefinedHatchStyle) db.GetObject(new IfcId(matches.Select(x=>x.Id).Min()));
            // The new id is one above the current maximum, so it cannot collide with any id
            // already in the database at the time of the call.
            var spawn = new IfcExternallyDefinedHatchStyle (db, new IfcId(db.MaxIfcId()+1),  location_1, itemReference_2, name_3, contentHash);
            // Registration happens here rather than in the constructor because the private
            // constructor used above does not register.
            spawn.AddToDatabase();
            return spawn;
        }

        /// <summary>
        /// Parses the three positional fields in order: location, item reference, name. A failed
        /// field is logged, replaced by a null entry and clears the success flag. Parsing then
        /// continues with the next field, so every problem is reported in one pass. The object is
        /// built in every case, and the public constructor adds it to the database even when the
        /// flag is false.
        /// </summary>
        public static (bool, IfcBase) TryExternallyDefinedHatchStyleFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            string str;
            bool success = true;
            // When the field list is shorter than expected, the missing field is read as "$". A
            // list of length 1, for example, yields "$" for fields 1 and 2, so the parser decides
            // how an omitted value is treated.
            str = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  location_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedHatchStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // The replacement entry pairs DataEntry.Null with IfcId.Null so that later code
                // sees an ordinary null entry rather than an unassigned out value.
                location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  itemReference_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedHatchStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                itemReference_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedHatchStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The tuple lets the caller keep the partly built object while still learning that at
            // least one field failed.
            return (success, new IfcExternallyDefinedHatchStyle(database, id, location_1, itemReference_2, name_3));
        }

        /// <summary>
        /// Writes the entity as one line of text: its id, then "= ", the upper-case type name and
        /// the three entries, each rendered through the database by SelectToIfcString. The entries
        /// are separated by commas and the line ends with ");".
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALLYDEFINEDHATCHSTYLE("
                + ImportIO.SelectToIfcString(Location, Database) + ","
                + ImportIO.SelectToIfcString(ItemReference, Database) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Copies this entity into another database. Its own id and each of the three references
        /// are translated through map, so references stay consistent with other objects copied with
        /// the same map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var copy_0 = SharedExtensions.IfcIdCopy(IfcId, map);
            var copy_1 = ImportExtensions.IfcIdCopy(Location, map);
            var copy_2 = ImportExtensions.IfcIdCopy(ItemReference, map);
            var copy_3 = ImportExtensions.IfcIdCopy(Name, map);
            // The new object is not stored in a variable because the public constructor already
            // registers it in other.
            new IfcExternallyDefinedHatchStyle (other, copy_0, copy_1, copy_2, copy_3);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// Shallow equality: the other item must be this exact class, and the three entries must
        /// compare equal with ==, without following references into the database. SameData
        /// delegates here, so for these classes the two checks agree.
        /// </summary>
        public override bool SameContent(IIfcBase item) { return ((item != null) && (item is IfcExternallyDefinedHatchStyle item_impl)
                 && (Location == item_impl.Location)
                 && (ItemReference == item_impl.ItemReference)
                 && (Name == item_impl.Name));
        }

        /// <summary>
        /// Feeds the three entries into a CRC32 in fixed order and returns its Inverse value. The
        /// order matters: swapping Location and Name would give a different hash. Spawn passes this
        /// value to the probe, so it must match what the public constructor computes for the same
        /// entries.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
        {
            var hash = new Crc32();
            hash.Add(location_1);
            hash.Add(itemReference_2);
            hash.Add(name_3);
            return hash.Inverse;
        }

        // Currently not supported to sport AddOns
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Builds a hash that follows references. Each of the three entries contributes a deep hash
        /// resolved through Database in field order. After that, the hash of the add-on list
        /// recorded for this entity's IfcId is added. The callAsAddOn flag is not read here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
            Crc32 self = new Crc32(); 
            self.AddDeepHash(Database, Location, addOns);
            self.AddDeepHash(Database, ItemReference, addOns);
            self.AddDeepHash(Database, Name, addOns);
            List<IfcId> expectedAddons;
            // A null addOns dictionary and a dictionary without an entry for this id both lead to
            // a null list. That null is passed on as is.
            expectedAddons = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>  _ttt_expAdd7 )) ? _ttt_expAdd7  : null;
            // Folds the add-on set into the hash, so two entities with equal fields but different
            // add-ons generally hash differently.
            self.Add(SharedDeepComparison.DeepHashExpressSet(Database, expectedAddons, addOns , true));
            return self.Inverse;
        }
        /// <summary>
        /// Deep equality across two possibly different databases. It returns false for null or for
        /// another class. Otherwise it compares each entry by resolving it in its own database,
        /// stopping at the first mismatch, and finally compares the add-on lists of both entities.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {  
            if (item == null) return false;
            // The exact-type test keeps, for example, a symbol from matching a hatch style that
            // has the same three entries.
            if (!(item is IfcExternallyDefinedHatchStyle entity)) return false; 
            if (!Database.DeepEquals(Location, thisAddOns, entity.Database, entity.Location, itemAddOns)) return false;
            if (!Database.DeepEquals(ItemReference, thisAddOns, entity.Database, entity.ItemReference, itemAddOns)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
            // Each side looks up its add-ons under its own IfcId in its own dictionary, because
            // equal entities in two databases can have different ids.
            var expectedAddons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>  _ttt_expAdd7 )) ? _ttt_expAdd7  : null;
            var itemAddons = (itemAddOns!= null && itemAddOns.TryGetValue(entity.IfcId, out List<IfcId>  _ttt_expAdd8 )) ? _ttt_expAdd8  : null;
            // The last step decides the result once all three fields match. An entity whose id
            // appears in neither dictionary passes both lists as null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, expectedAddons, thisAddOns, entity.Database, itemAddons, itemAddOns, true) ;
        }
    }

    /// <summary>
    /// Same layout as the hatch style class, but it implements IIfcSurfaceStyleElementSelect and
    /// uses its own class id and type name.
    /// </summary>
    public sealed class IfcExternallyDefinedSurfaceStyle : IfcExternalReference, IIfcSurfaceStyleElementSelect , System.IEquatable<IIfcBase>
    {
        #region Class ID - begin
        public override IfcClassId ClassId() { return IfcClassId.IfcExternallyDefinedSurfaceStyle; }
        #endregion

        /// <summary>
        /// Registers the object through AddToDatabase after chaining to the private constructor,
        /// which keeps the hash consistent with Spawn.
        /// </summary>
        public IfcExternallyDefinedSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
            : this(database, id, location_1, itemReference_2, name_3, ComputeContentHash(location_1, itemReference_2, name_3))
            { AddToDatabase(); }
        IfcExternallyDefinedSurfaceStyle(IfcDatabase database, IfcId id, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3, uint contentHash) : base(database, id, location_1, itemReference_2, name_3, contentHash) { }

        /// <summary>
        /// Reuses the existing equal entity with the smallest id, or else allocates MaxIfcId()+1
        /// and registers the new entity once.
        /// </summary>
        public static IfcExternallyDefinedSurfaceStyle Spawn (IfcDatabase db, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
        {
            var contentHash = ComputeContentHash(location_1, itemReference_2, name_3);
            var matches = db.ExistingIfcId(new IfcExternallyDefinedSurfaceStyle(null, IfcId.Null, location_1, itemReference_2, name_3, contentHash));
            if (matches != null) return (IfcExternallyDefinedSurfaceStyle) db.GetObject(new IfcId(matches.Select(x=>x.Id).Min()));
            var spawn = new IfcExternallyDefinedSurfaceStyle (db, new IfcId(db.MaxIfcId()+1),  location_1, itemReference_2, name_3, contentHash);
            spawn.AddToDatabase();
            return spawn;
        }

        /// <summary>
        /// Missing fields are read as "$". Each parse failure is logged under this class name,
        /// replaced by a null entry and clears the success flag, yet the object is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TryExternallyDefinedSurfaceStyleFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            string str;
            bool success = true;
            str = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  location_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  itemReference_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                itemReference_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcExternallyDefinedSurfaceStyle(database, id, location_1, itemReference_2, name_3));
        }

        /// <summary>
        /// Uses the same text layout as the hatch style, with IFCEXTERNALLYDEFINEDSURFACESTYLE as
        /// the keyword.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALLYDEFINEDSURFACESTYLE("
                + ImportIO.SelectToIfcString(Location, Database) + ","
                + ImportIO.SelectToIfcString(ItemReference, Database) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Remaps the own id and all three references through map; the construction in other
        /// registers the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var copy_0 = SharedExtensions.IfcIdCopy(IfcId, map);
            var copy_1 = ImportExtensions.IfcIdCopy(Location, map);
            var copy_2 = ImportExtensions.IfcIdCopy(ItemReference, map);
            var copy_3 = ImportExtensions.IfcIdCopy(Name, map);
            new IfcExternallyDefinedSurfaceStyle (other, copy_0, copy_1, copy_2, copy_3);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item) { return ((item != null) && (item is IfcExternallyDefinedSurfaceStyle item_impl)
                 && (Location == item_impl.Location)
                 && (ItemReference == item_impl.ItemReference)
                 && (Name == item_impl.Name));
        }

        /// <summary>
        /// Hashes the entries in the order location, item reference, name; Spawn's probe depends on
        /// this matching the constructor's value.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
        {
            var hash = new Crc32();
            hash.Add(location_1);
            hash.Add(itemReference_2);
            hash.Add(name_3);
            return hash.Inverse;
        }

        // Currently not supported to sport AddOns
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Combines the deep hashes of the three entries with the hash of this id's add-on list,
        /// which is null when absent.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
            Crc32 self = new Crc32(); 
            self.AddDeepHash(Database, Location, addOns);
            self.AddDeepHash(Database, ItemReference, addOns);
            self.AddDeepHash(Database, Name, addOns);
            List<IfcId> expectedAddons;
            expectedAddons = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>  _ttt_expAdd7 )) ? _ttt_expAdd7  : null;
            self.Add(SharedDeepComparison.DeepHashExpressSet(Database, expectedAddons, addOns , true));
            return self.Inverse;
        }
        /// <summary>
        /// Rejects null and other classes, then compares the fields across both databases before
        /// comparing the add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {  
            if (item == null) return false;
            if (!(item is IfcExternallyDefinedSurfaceStyle entity)) return false; 
            if (!Database.DeepEquals(Location, thisAddOns, entity.Database, entity.Location, itemAddOns)) return false;
            if (!Database.DeepEquals(ItemReference, thisAddOns, entity.Database, entity.ItemReference, itemAddOns)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
            var expectedAddons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>  _ttt_expAdd7 )) ? _ttt_expAdd7  : null;
            var itemAddons = (itemAddOns!= null && itemAddOns.TryGetValue(entity.IfcId, out List<IfcId>  _ttt_expAdd8 )) ? _ttt_expAdd8  : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, expectedAddons, thisAddOns, entity.Database, itemAddons, itemAddOns, true) ;
        }
    }

    /// <summary>
    /// Third variant of the same pattern, implementing IIfcDefinedSymbolSelect; only its class id
    /// and type name set it apart from the other two.
    /// </summary>
    public sealed class IfcExternallyDefinedSymbol : IfcExternalReference, IIfcDefinedSymbolSelect , System.IEquatable<IIfcBase>
    {
        #region Class ID - begin
        public override IfcClassId ClassId() { return IfcClassId.IfcExternallyDefinedSymbol; }
        #endregion

        public IfcExternallyDefinedSymbol(IfcDatabase database, IfcId id, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
            : this(database, id, location_1, itemReference_2, name_3, ComputeContentHash(location_1, itemReference_2, name_3))
            { AddToDatabase(); }
        IfcExternallyDefinedSymbol(IfcDatabase database, IfcId id, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3, uint contentHash) : base(database, id, location_1, itemReference_2, name_3, contentHash) { }

        /// <summary>
        /// An existing match with the smallest id wins; otherwise the entity is created with id
        /// MaxIfcId()+1 and added once.
        /// </summary>
        public static IfcExternallyDefinedSymbol Spawn (IfcDatabase db, Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
        {
            var contentHash = ComputeContentHash(location_1, itemReference_2, name_3);
            var matches = db.ExistingIfcId(new IfcExternallyDefinedSymbol(null, IfcId.Null, location_1, itemReference_2, name_3, contentHash));
            if (matches != null) return (IfcExternallyDefinedSymbol) db.GetObject(new IfcId(matches.Select(x=>x.Id).Min()));
            var spawn = new IfcExternallyDefinedSymbol (db, new IfcId(db.MaxIfcId()+1),  location_1, itemReference_2, name_3, contentHash);
            spawn.AddToDatabase();
            return spawn;
        }

        /// <summary>
        /// Parses up to three fields, logging and nulling each one that fails. It returns the
        /// success flag alongside an object that is already registered.
        /// </summary>
        public static (bool, IfcBase) TryExternallyDefinedSymbolFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            string str;
            bool success = true;
            str = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  location_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSymbol " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  itemReference_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSymbol " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                itemReference_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId>  name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedSymbol " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcExternallyDefinedSymbol(database, id, location_1, itemReference_2, name_3));
        }

        /// <summary>
        /// Same layout as the other two classes, with the keyword IFCEXTERNALLYDEFINEDSYMBOL.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALLYDEFINEDSYMBOL("
                + ImportIO.SelectToIfcString(Location, Database) + ","
                + ImportIO.SelectToIfcString(ItemReference, Database) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Builds the copy in other with the remapped ids; registration comes from the public
        /// constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var copy_0 = SharedExtensions.IfcIdCopy(IfcId, map);
            var copy_1 = ImportExtensions.IfcIdCopy(Location, map);
            var copy_2 = ImportExtensions.IfcIdCopy(ItemReference, map);
            var copy_3 = ImportExtensions.IfcIdCopy(Name, map);
            new IfcExternallyDefinedSymbol (other, copy_0, copy_1, copy_2, copy_3);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item) { return ((item != null) && (item is IfcExternallyDefinedSymbol item_impl)
                 && (Location == item_impl.Location)
                 && (ItemReference == item_impl.ItemReference)
                 && (Name == item_impl.Name));
        }

        /// <summary>
        /// The CRC32 order of the three entries must stay fixed, or lookups made through Spawn
        /// would stop matching.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId>  location_1, Entry<IfcId>  itemReference_2, Entry<IfcId>  name_3)
        {
            var hash = new Crc32();
            hash.Add(location_1);
            hash.Add(itemReference_2);
            hash.Add(name_3);
            return hash.Inverse;
        }

        // Currently not supported to sport AddOns
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// The field hashes are followed by the add-on set hash, so entities that differ only in
        /// add-ons generally hash apart.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
            Crc32 self = new Crc32(); 
            self.AddDeepHash(Database, Location, addOns);
            self.AddDeepHash(Database, ItemReference, addOns);
            self.AddDeepHash(Database, Name, addOns);
            List<IfcId> expectedAddons;
            expectedAddons = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>  _ttt_expAdd7 )) ? _ttt_expAdd7  : null;
            self.Add(SharedDeepComparison.DeepHashExpressSet(Database, expectedAddons, addOns , true));
            return self.Inverse;
        }
        /// <summary>
        /// Each side's add-ons are found under its own IfcId, so entities can match across
        /// databases with different ids.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {  
            if (item == null) return false;
            if (!(item is IfcExternallyDefinedSymbol entity)) return false; 
            if (!Database.DeepEquals(Location, thisAddOns, entity.Database, entity.Location, itemAddOns)) return false;
            if (!Database.DeepEquals(ItemReference, thisAddOns, entity.Database, entity.ItemReference, itemAddOns)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
            var expectedAddons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>  _ttt_expAdd7 )) ? _ttt_expAdd7  : null;
            var itemAddons = (itemAddOns!= null && itemAddOns.TryGetValue(entity.IfcId, out List<IfcId>  _ttt_expAdd8 )) ? _ttt_expAdd8  : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, expectedAddons, thisAddOns, entity.Database, itemAddons, itemAddOns, true) ;
        }
    }
}
#pragma warning restore 1591
