/*
 * Represents one text literal presentation item in an IfcDatabase: a reference to the literal
 * text, a reference to its placement, and a text path enum. Spawn deduplicates by content,
 * returning the lowest-id stored object with equal content before creating a new one.
 * TryTextLiteralFromIfcString and AddCopyTo build objects through the registering public
 * constructor. Hashing and equality mirror each other, with the deep versions following the two
 * references and the add-on list.
 */
using System.Linq;
using System.Collections.Generic;
using Messages = Obtevia.Messages;
using System;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
    ///<summary>
    /// Presentation representation item that defines text as a character string in combination with a placement.
    ///<para/> &lt;!-- : doc.element.ifctextliteral --&gt;
    ///</summary>
    public class IfcTextLiteral
        : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// Literal value that represents text.
        /// </summary>
        public readonly Entry<IfcId> Literal;
        /// <summary>
        /// Placement of text as reference point within the text box.
        /// </summary>
        public readonly Entry<IfcId> Placement;
        /// <summary>
        /// Path along which the text literal is to be drawn.
        /// </summary>
        public readonly Entry<IfcTextPath> Path;
        public override IfcClassId ClassId() { return IfcClassId.IfcTextLiteral; }

        /// <summary>
        /// Computes the hash, and the chained body then registers the object.
        /// </summary>
        public IfcTextLiteral(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
            : this(database,id,literal_1,placement_2,path_3,IfcTextLiteral.ComputeContentHash(literal_1,placement_2,path_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Protected and non-registering, so Spawn can build a detached probe and subclasses can
        /// chain to it.
        /// </summary>
        protected IfcTextLiteral(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, uint contentHash)
            : base(database,id,contentHash)
        {
            Literal = literal_1;
            Placement = placement_2;
            Path = path_3;
        }

        public static IfcTextLiteral Spawn(IfcDatabase db, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3) {
            uint contentHash = ComputeContentHash(literal_1,placement_2,path_3);
            // The probe has a null database and IfcId.Null and is never registered. It only
            // carries the content and hash that ExistingIfcId matches against.
            var candidates_3 = db.ExistingIfcId(new IfcTextLiteral(null, IfcId.Null, literal_1, placement_2, path_3, contentHash));
            // When several stored objects match, the smallest id wins, so repeated calls return
            // the same object. For example, candidates with ids 7 and 3 give the object with id 3.
            if (candidates_3 != null)
                return (IfcTextLiteral)db.GetObject(new IfcId(candidates_3.Select(x=>x.Id).Min()));
            else {
                // Uses the protected constructor to reuse the hash already computed, which is why
                // AddToDatabase is called explicitly afterwards.
                var result = new IfcTextLiteral(db, new IfcId(db.MaxIfcId()+1), literal_1, placement_2, path_3, contentHash);
                result.AddToDatabase();
                return result;
            }
        }

        /// <summary>
        /// Attributes start at index 0, and a missing position is read as '$'. As in the other
        /// parsers, a failing attribute logs an error, gets a Null fallback and clears the success
        /// flag.
        /// </summary>
        public static (bool, IfcBase) TryTextLiteralFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
            bool success_0 = true;
            string item_0 = (0 < data.Count) ? data[0]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcId> literal_1)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item_0);
                literal_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (1 < data.Count) ? data[1]: "$";
            // Placement is a select attribute, so it is parsed with TrySelectFromIfcString, which
            // also receives the database.
            if (!ImportIO.TrySelectFromIfcString(item_0, database, out Entry<IfcId> placement_2)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + item_0);
                placement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item_0 = (2 < data.Count) ? data[2]: "$";
            if (!ImportIO.TryFromIfcString(item_0, out Entry<IfcTextPath> path_3)) {
                success_0 = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTextPath> from " + item_0);
                path_3 = new Entry<IfcTextPath>(DataEntry.Null, IfcTextPath.NULL);
            }
            // The object is built and registered even when the success flag is false.
            return (success_0, new IfcTextLiteral(database,id,literal_1,placement_2,path_3));
        }

        public override string ToString() {
            return this.IfcId.ToIfcString() + "= IFCTEXTLITERAL(" + Literal.SelectToIfcString(Database) + "," + Placement.SelectToIfcString(Database) + "," + Path.ToIfcString() + ");";
        }

        /// <summary>
        /// Yields only references that are set and not null. Path is an enum and contributes
        /// nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            if (Literal.Data == DataEntry.Value) {var ew = Literal.Value; if (!ew.IsNull) {yield return Literal.Value;}}
            if (Placement.Data == DataEntry.Value) {var ew = Placement.Value; if (!ew.IsNull) {yield return Placement.Value;}}
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
            var id_0 = this.IfcId.IfcIdCopy(map);
            var literal_1 = Literal.IfcIdCopy(map);
            var placement_2 = Placement.IfcIdCopy(map);
            // Path holds no ids and is copied as is. The constructor registers the copy in other.
            new IfcTextLiteral(other,id_0,literal_1,placement_2,Path);
        }

        /// <summary>
        /// The type has no GlobalId or owner history, so identity equality is the same as content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcTextLiteral tl)) return false;
            // Requires the exact class, because the class is not sealed. A subclass instance is
            // unequal even when the shared fields match.
            if (IfcClassId.IfcTextLiteral != tl.ClassId()) return false;
            if (Literal != tl.Literal) return false;
            if (Placement != tl.Placement) return false;
            if (Path != tl.Path) return false;
            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3) {
            var crc = new Obtevia.Crc32();
            crc.Add(literal_1);
            crc.Add(placement_2);
            // The enum adds a state byte, plus its value byte only when the state is Value.
            crc.Add((byte)path_3.Data);
            if (path_3.Data == DataEntry.Value) crc.Add((byte)path_3.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database,Literal,addOns);
            crc.AddDeepHash(Database,Placement,addOns);
            crc.Add((byte)Path.Data);
            if (Path.Data == DataEntry.Value) crc.Add((byte)Path.Value);
            var addOnList_0 = (addOns != null) && (addOns.TryGetValue(IfcId, out List<IfcId> lk_0)) ? lk_0 : null;
            // Folds the add-ons found under this id into the hash as a set. A null map or a
            // missing key gives a null list.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList_0, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcTextLiteral tl)) return false;
            // Same exact-class check as SameContent.
            if (IfcClassId.IfcTextLiteral != tl.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Literal,thisAddOns,tl.Database,tl.Literal,itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Placement,thisAddOns,tl.Database,tl.Placement,itemAddOns)) return false;
            if (Path != tl.Path) return false;
            var thisAdd_1 = (thisAddOns != null) && (thisAddOns.TryGetValue(IfcId, out List<IfcId> tAdd_1)) ? tAdd_1 : null;
            var itemAdd_1 = (itemAddOns != null) && (itemAddOns.TryGetValue(tl.IfcId, out List<IfcId> iAdd_1)) ? iAdd_1 : null;
            // Each side's add-ons are looked up by its own id and compared as sets across the two
            // databases.
            return SharedDeepComparison.DeepEqualsExpressSet(Database,thisAdd_1, thisAddOns, tl.Database,itemAdd_1, itemAddOns, true);
        }
        }
}
