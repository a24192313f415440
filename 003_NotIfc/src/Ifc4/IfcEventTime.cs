/*
 * Models an IFC event-time record: four date references plus the name and data-origin fields it
 * inherits, held in an IfcDatabase under an IfcId. Each instance carries a CRC32 content hash
 * computed from its field values. The database uses that hash to find objects with the same
 * content. The public constructor registers the object at once, while Spawn first looks for an
 * existing equal object and reuses it. Parsing and ToString map between the positional argument
 * list and the fields in the same order. The copy methods remap referenced ids through a map
 * shared across calls, and DeepHash and DeepEquals compare referenced objects and add-on lists
 * instead of raw ids.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcEventTime : IfcSchedulingTime
    {
        /// <summary>
        /// Each reference is an Entry whose Value is only meaningful as an id when Data is
        /// DataEntry.Value, as ReferencedIfcIds checks.
        /// </summary>
        public readonly Entry<IfcId> ActualDate;
        public readonly Entry<IfcId> EarlyDate;
        public readonly Entry<IfcId> LateDate;
        public readonly Entry<IfcId> ScheduleDate;
        public override IfcClassId ClassId() { return IfcClassId.IfcEventTime; }
        /// <summary>
        /// Hashes the arguments, builds the object and then calls AddToDatabase, so an object made
        /// this way is registered even when an identical one already exists; use Spawn to reuse
        /// existing content.
        /// </summary>
        public IfcEventTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7)
            : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7))
        { AddToDatabase(); }
        /// <summary>
        /// Does not register the object. This lets Spawn and SpawnDeepCopyTo build probe objects
        /// with a null database purely as lookup keys.
        /// </summary>
        private IfcEventTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7, uint contentHash)
            : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
            ActualDate = actualDate_4;
            EarlyDate = earlyDate_5;
            LateDate = lateDate_6;
            ScheduleDate = scheduleDate_7;
        }
        // Create an IfcEventTime before calling AddToDatabase to check for existing
        public static IfcEventTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7)
        {
            // The hash is computed once and given to both the probe and any new instance, so
            // lookup and registration use the same value.
            uint contentHash = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7);
            // The probe has a null database and IfcId.Null and is never added. It only carries the
            // content and hash for ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcEventTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7, contentHash));
            if (existing != null)
                return (IfcEventTime)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new object takes the id one past the current maximum, so a database whose highest
            // id is 57 gives 58.
            var newItem = new IfcEventTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7, contentHash);
            newItem.AddToDatabase();
            return newItem;
        }
        /// <summary>
        /// Reads fields by position. Every failed field is logged, replaced by a Null entry and
        /// parsing carries on, so an object is always built and registered through the public
        /// constructor. The flag is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryEventTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s;
            // A missing trailing position is treated as "$", the unset marker of the STEP file
            // format, so short argument lists still parse.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDataOriginEnum> dataOrigin_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from " + s);
                dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedDataOrigin_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> actualDate_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                actualDate_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> earlyDate_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                earlyDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lateDate_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                lateDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> scheduleDate_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcEventTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                scheduleDate_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcEventTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7));
        }
        public override string ToString() 
        {
            // Writes the fields in the same order the parser reads them. DataOrigin is an enum
            // written directly, and the references are resolved against Database.
            return ImportIO.ToIfcString(IfcId) + "= IFCEVENTTIME("
                    + Name.SelectToIfcString(Database)
                    + "," + ImportIO.ToIfcString(DataOrigin)
                    + "," + UserDefinedDataOrigin.SelectToIfcString(Database)
                    + "," + ActualDate.SelectToIfcString(Database)
                    + "," + EarlyDate.SelectToIfcString(Database)
                    + "," + LateDate.SelectToIfcString(Database)
                    + "," + ScheduleDate.SelectToIfcString(Database) + ");";
        }
        /// <summary>
        /// Yields the base class ids first, then each date reference only when it holds a value and
        /// that id is not null; unset entries add nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (ActualDate.Data == DataEntry.Value) { var id = ActualDate.Value; if (!id.IsNull) yield return ActualDate.Value; }
            if (EarlyDate.Data == DataEntry.Value) { var id = EarlyDate.Value; if (!id.IsNull) yield return EarlyDate.Value; }
            if (LateDate.Data == DataEntry.Value) { var id = LateDate.Value; if (!id.IsNull) yield return LateDate.Value; }
            if (ScheduleDate.Data == DataEntry.Value) { var id = ScheduleDate.Value; if (!id.IsNull) yield return ScheduleDate.Value; }
        }
        /// <summary>
        /// Referenced ids are translated through map, while DataOrigin is copied unchanged because
        /// it is not a reference. The public constructor registers the copy in other, so no further
        /// step is needed.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var a_id = SharedExtensions.IfcIdCopy(IfcId, map);
            var a_name_1 = ImportExtensions.IfcIdCopy(Name, map);
            var a_userDefinedDataOrigin_3 = ImportExtensions.IfcIdCopy(UserDefinedDataOrigin, map);
            var a_actualDate_4 = ImportExtensions.IfcIdCopy(ActualDate, map);
            var a_earlyDate_5 = ImportExtensions.IfcIdCopy(EarlyDate, map);
            var a_lateDate_6 = ImportExtensions.IfcIdCopy(LateDate, map);
            var a_scheduleDate_7 = ImportExtensions.IfcIdCopy(ScheduleDate, map);
            var copy = new IfcEventTime(other, a_id, a_name_1, DataOrigin, a_userDefinedDataOrigin_3, a_actualDate_4, a_earlyDate_5, a_lateDate_6, a_scheduleDate_7);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips objects already in map, so each source object is copied at most once per map
            // even when reached along several reference paths.
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so the hash and comparisons below use ids valid in
                // target.
                var a_name_1 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var a_userDefinedDataOrigin_3 = ImportExtensions.IfcIdSpawn(UserDefinedDataOrigin, Database, thisAddOns, target, targetAddOns, map);
                var a_actualDate_4 = ImportExtensions.IfcIdSpawn(ActualDate, Database, thisAddOns, target, targetAddOns, map);
                var a_earlyDate_5 = ImportExtensions.IfcIdSpawn(EarlyDate, Database, thisAddOns, target, targetAddOns, map);
                var a_lateDate_6 = ImportExtensions.IfcIdSpawn(LateDate, Database, thisAddOns, target, targetAddOns, map);
                var a_scheduleDate_7 = ImportExtensions.IfcIdSpawn(ScheduleDate, Database, thisAddOns, target, targetAddOns, map);
                // Hashed from the remapped ids, because candidates in target store target ids.
                var contentHash = ComputeContentHash(a_name_1, DataOrigin, a_userDefinedDataOrigin_3, a_actualDate_4, a_earlyDate_5, a_lateDate_6, a_scheduleDate_7);
                var existing = target.ExistingIfcId(new IfcEventTime(null, IfcId.Null, a_name_1, DataOrigin, a_userDefinedDataOrigin_3, a_actualDate_4, a_earlyDate_5, a_lateDate_6, a_scheduleDate_7, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so the lowest deeply equal
                    // object is reused, as Spawn does.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var existingItem = (IfcEventTime)target.GetObject(existingId);
                        // An equal hash can still be a collision. DeepEquals confirms the
                        // referenced content and add-ons before the existing object is reused.
                        if (DeepEquals(thisAddOns, existingItem, targetAddOns))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
                var newItem = new IfcEventTime(target, new IfcId(target.MaxIfcId() + 1), a_name_1, DataOrigin, a_userDefinedDataOrigin_3, a_actualDate_4, a_earlyDate_5, a_lateDate_6, a_scheduleDate_7, contentHash);
                newItem.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so map already holds this
                // object while they run.
                map.Add(IfcId, newItem.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    // Add-on ids that do not resolve in the source database are skipped, and each
                    // remaining add-on is hooked to the new object's id.
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
                }
            }
        }
        /// <summary>
        /// Called when this object appears in another object's add-on list; an event time hooks
        /// onto nothing, matching the empty AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // No add-ons
        }
        /// <summary>
        /// The class has no data beyond its content fields, so data equality and content equality
        /// are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var i = item as IfcEventTime;
                // Entries are compared directly, so references match by id only. Two event times
                // pointing to distinct but identical date objects are not equal here; DeepEquals
                // handles that case.
                if (i != null && Name == i.Name && DataOrigin == i.DataOrigin && UserDefinedDataOrigin == i.UserDefinedDataOrigin && ActualDate == i.ActualDate && EarlyDate == i.EarlyDate && LateDate == i.LateDate && ScheduleDate == i.ScheduleDate)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Hashes the same fields that SameContent compares, so objects equal by content always
        /// land on the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7)
        {
            var crc = new Crc32();
            crc.Add(name_1);
            crc.Add((byte)dataOrigin_2.Data);
            // The origin value is only hashed when Data is Value. Unset origins therefore hash
            // alike whatever Value happens to hold.
            if (dataOrigin_2.Data == DataEntry.Value) crc.Add((byte)dataOrigin_2.Value);
            crc.Add(userDefinedDataOrigin_3);
            crc.Add(actualDate_4);
            crc.Add(earlyDate_5);
            crc.Add(lateDate_6);
            crc.Add(scheduleDate_7);
            return crc.Inverse;
        }
        /// <summary>
        /// An event time is never an add-on of another object, so the list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Mirrors ComputeContentHash, but each reference is hashed by the content of the object it
        /// points to in Database. Equal structures in databases with different ids then give the
        /// same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value) crc.Add((byte)DataOrigin.Value);
            crc.AddDeepHash(Database, UserDefinedDataOrigin, addOns);
            crc.AddDeepHash(Database, ActualDate, addOns);
            crc.AddDeepHash(Database, EarlyDate, addOns);
            crc.AddDeepHash(Database, LateDate, addOns);
            crc.AddDeepHash(Database, ScheduleDate, addOns);
            List<IfcId> thisAddOns;
            IList<IfcId> _addOnTo;
            // With no addOns map or no entry for this id, null is passed on as the add-on list.
            _addOnTo = (addOns != null && addOns.TryGetValue(IfcId, out thisAddOns)) ? thisAddOns : null;
            // The add-ons attached to this object are hashed with callAsAddOn set, after the
            // fields.
            crc.Add(Database.DeepHashExpressSet(_addOnTo, addOns, callAsAddOn: true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares field by field and returns at the first difference. References are resolved in
        /// each object's own database, so differing ids can still compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            var _item = item as IfcEventTime;
            if (_item == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns)) return false;
            // DataOrigin holds no reference, so plain entry equality is enough.
            if (DataOrigin != _item.DataOrigin) return false;
            if (!Database.DeepEquals(UserDefinedDataOrigin, thisAddOns, _item.Database, _item.UserDefinedDataOrigin, itemAddOns)) return false;
            if (!Database.DeepEquals(ActualDate, thisAddOns, _item.Database, _item.ActualDate, itemAddOns)) return false;
            if (!Database.DeepEquals(EarlyDate, thisAddOns, _item.Database, _item.EarlyDate, itemAddOns)) return false;
            if (!Database.DeepEquals(LateDate, thisAddOns, _item.Database, _item.LateDate, itemAddOns)) return false;
            if (!Database.DeepEquals(ScheduleDate, thisAddOns, _item.Database, _item.ScheduleDate, itemAddOns)) return false;
            List<IfcId> _thisAddOns;
            IList<IfcId> _thisAddOnTo;
            // Each side's add-on list is looked up by its own id in its own map, since the two
            // objects may live in different databases with different ids.
            _thisAddOnTo = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out _thisAddOns)) ? _thisAddOns : null;
            List<IfcId> _itemAddOns;
            IList<IfcId> _itemAddOnTo;
            _itemAddOnTo = (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out _itemAddOns)) ? _itemAddOns : null;
            if (!Database.DeepEqualsExpressSet(_thisAddOnTo, thisAddOns, _item.Database, _itemAddOnTo, itemAddOns, callAsAddOn: true)) return false;
            return true;
        }
    }
}
