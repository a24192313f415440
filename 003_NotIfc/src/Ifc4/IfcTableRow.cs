/*
 * Represents a table row entity holding a list of cell references and a heading flag. The class
 * parses the row from positional string fields, writes it back as a text line, creates rows with
 * deduplication by content hash, copies them into another database, and hashes or compares them
 * deeply together with add-ons. Spawn and SpawnDeepCopyTo first build a detached probe carrying
 * the content hash and ask the database for existing matches before they allocate a new id. The
 * public constructor calls AddToDatabase. The private one does not, and it serves probe objects
 * and creation paths that add the row themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc4
{
    public sealed class IfcTableRow : IfcBase
    {
       

        /// <summary>
        /// Cell references. An Entry contributes ids to ReferencedIfcIds only when its Data is
        /// DataEntry.Value and its collection is non-null.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RowCells;
		
        public readonly Entry<bool> IsHeading;
		


        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTableRow;
        }
        
        /// <summary>
        /// Computes the content hash from the two entries and then calls AddToDatabase, so every
        /// object built through this constructor is added at once. TryTableRowFromIfcString and
        /// AddCopyTo rely on that.
        /// </summary>
        public IfcTableRow(IfcDatabase database, IfcId id, 
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> rowCells_1, 
			Entry<bool> isHeading_2) : 
            this(database, id, rowCells_1, isHeading_2, ComputeContentHash(
			rowCells_1, 
			isHeading_2				
			))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase. This lets callers build
        /// detached probes with a null database and IfcId.Null.
        /// </summary>
        private IfcTableRow(IfcDatabase database, IfcId id, 
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> rowCells_1, 
			Entry<bool> isHeading_2, uint contentHash) : base(database, id, contentHash)
        {
			RowCells = rowCells_1;
			IsHeading = isHeading_2;
        }

        /// <summary>
        /// Returns an existing row when the database reports matches for the probe, and picks the
        /// smallest of their ids. Otherwise it creates a row with id MaxIfcId()+1, for example 42
        /// when the largest id is 41, and adds it.
        /// </summary>
        public static IfcTableRow Spawn(IfcDatabase db, 
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> rowCells_1, 
			Entry<bool> isHeading_2)
        {
            var contentHash = ComputeContentHash(
			rowCells_1, 
			isHeading_2);
            var existings = db.ExistingIfcId(new IfcTableRow(null, IfcId.Null, 
			rowCells_1, 
			isHeading_2, contentHash));
            if (existings != null)
            {
                return db.GetObject(new IfcId(existings.Select(x => x.Id).Min())) as IfcTableRow;
            }
            var result = new IfcTableRow(db, new IfcId(db.MaxIfcId()+1),
			rowCells_1, 
			isHeading_2, contentHash);
            result.AddToDatabase();
            return result;
        }
        

        /// <summary>
        /// Reads the cell list from data[0] and the flag from data[1], and treats a missing
        /// position as "$"; with one item in data, the flag is parsed from "$". A field that fails
        /// to parse logs a warning, falls back to a Null entry (an empty collection or false) and
        /// makes the first tuple item false. The row is still constructed and added.
        /// </summary>
        public static (bool, IfcBase) TryTableRowFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var valid = true; 
			string text;
			text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(text, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> rowCells_1))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTableRow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
                rowCells_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
			text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<bool> isHeading_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTableRow " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + text);
                isHeading_2 = new Entry<bool>(DataEntry.Null, false);
            }
            return (valid, 
			new IfcTableRow(database, id,rowCells_1, isHeading_2
			));

        }

        public override string ToString()
        {
            // Writes the attributes in the order the parser reads them. The cell list goes through
            // SelectToIfcString with this database.
            return ImportIO.ToIfcString(IfcId) + "= IFCTABLEROW(" + ImportIO.SelectToIfcString(RowCells, Database) + "," +
			ImportIO.ToIfcString(IsHeading) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
		if (RowCells.Data == DataEntry.Value && RowCells.Value != null) { foreach (var item in RowCells.Value.Where(id => !id.IsNull)) { yield return item; } }
		
		}

        /// <summary>
        /// Maps this id and each cell id through map and builds the copy with the public
        /// constructor, which adds it to other. IsHeading holds no ids and is reused unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var mapId = IfcId.IfcIdCopy(map);
            var rowCells_3 = RowCells.IfcIdCopy(map);
            new IfcTableRow(other, mapId,
			rowCells_3, IsHeading);
        }

        /// <summary>
        /// Does nothing if this row is already in map. Cells are spawned into target first, so the
        /// hash and the probe use target ids. Candidates are tried in ascending id order, and the
        /// first one that DeepEquals accepts is reused. Otherwise a new row with id
        /// target.MaxIfcId()+1 is added and mapped. Each add-on listed in thisAddOns for this id is
        /// then spawned with the new id as its hook.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) { return; }

            var rowCells_3 = RowCells.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(
			rowCells_3, 
			IsHeading);
            var existings = target.ExistingIfcId(new IfcTableRow(null, IfcId.Null,
			rowCells_3, IsHeading, contentHash));
            if (existings != null)
            {
                foreach (var id in existings.OrderBy(x => x.Id))
                {
                    var existing = target.GetObject(id) as IfcTableRow;
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var result = new IfcTableRow(target, new IfcId(target.MaxIfcId() + 1),
			rowCells_3, IsHeading, contentHash);
            result.AddToDatabase();
            map.Add(IfcId, result.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
            {
                if (addOns != null)
                {
                    var references = addOns.Select(id => Database.GetObject(id)).Where(x => x != null).ToList();
                    foreach (var item in references)
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        /// <summary>
        /// Empty, so this type attaches nothing when it is spawned as an add-on. This matches
        /// AddOnTo returning no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// The row has no guid or owner fields, so data equality reduces to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcTableRow t && 
			RowCells.ContentEquals(t.RowCells) && 
			IsHeading == t.IsHeading) { return true; } 
            return false;
        }

        /// <summary>
        /// Hashes both entries with Crc32 and returns Inverse. Equal content gives equal hashes,
        /// but a shared hash alone does not prove equality.
        /// </summary>
        private static uint ComputeContentHash(
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> rowCells_1, 
			Entry<bool> isHeading_2)
        {
            var contentHasher = new Crc32();
			contentHasher.Add(rowCells_1);
			contentHasher.Add(isHeading_2);
            
            return contentHasher.Inverse;
        }

            
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the cells through AddDeepHash, then the flag directly, then the hash of this
        /// row's add-on set. When addOns is null or has no entry for this id, DeepHashExpressSet is
        /// called with null, so the set still adds a value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            hasher.AddDeepHash(Database, RowCells, addOns);
			hasher.Add(IsHeading);

            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ifcAddOns)) { hasher.Add(Database.DeepHashExpressSet(ifcAddOns, addOns, true)); }
            else { hasher.Add(Database.DeepHashExpressSet(null, addOns, true)); }
            
            return hasher.Inverse;
        }
	
        /// <summary>
        /// Compares the cells through the databases and the flag by value. It then compares the
        /// add-on sets of both rows, each looked up by its own id; a null add-on dictionary leaves
        /// that side's set null.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcTableRow)) { return false; }
            var t = item as IfcTableRow;
            if (!Database.DeepEquals(RowCells, thisAddOns, t.Database, t.RowCells, itemAddOns)) { return false; }
			if (IsHeading != t.IsHeading) { return false; }

            List<IfcId> thisIfcAddOns = null;
            List<IfcId> itemIfcAddOns = null;
            thisAddOns?.TryGetValue(IfcId, out thisIfcAddOns); 
            itemAddOns?.TryGetValue(t.IfcId, out itemIfcAddOns);
            if (!Database.DeepEqualsExpressSet(thisIfcAddOns,thisAddOns, t.Database, itemIfcAddOns,itemAddOns, true)) { return false; }
            return true;
        }
    }
}
