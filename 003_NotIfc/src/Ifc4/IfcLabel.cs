/*
 * Represents a label as a reference to a string stored in the database, and keeps one label per
 * referenced string. Value is the string's IfcId and String resolves it through Database, so the
 * text is only available while that database holds the string. Spawn hashes the id rather than the
 * text, probes with an unregistered instance, and returns the first match or registers a new label
 * below MinIfcId. Copying maps the string id through the same map as the label's own id, and deep
 * copying spawns the string in the target before the label. Shallow equality compares ids, while
 * deep hashing and equality compare the resolved text, since ids differ between databases.
 */
namespace NotIfc.Ifc4 {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;

    public sealed class IfcLabel : IfcBase, IIfcInline, IIfcBase, IEquatable<IIfcBase>, IIfcSimpleValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IString {

        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcLabel;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLabel;

        public string GetData => String;
        

        public static bool ValidData(IfcDatabase database, IfcId value) {
            // The id must name a stored string of at most 255 characters, so a 256-character
            // string fails; the && keeps GetString from running on an id the database lacks.
            return database.ContainsString(value) && !(database.GetString(value).Length > 255);
        }

            /// <summary>
            /// Registers itself in db during construction; Spawn uses the private constructor so
            /// that its probe is not registered.
            /// </summary>
            internal IfcLabel(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcLabel(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcLabel Spawn(IfcDatabase db, IfcId value) {
            uint contentHash = ImportIO.ContentHash(value);
            // The hash covers the string id, not the text, so the probe only matches labels that
            // point at the same stored string.
            var ids = db.ExistingIfcId(new IfcLabel(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcLabel)db.GetObject(ids.First());
            } else {
                var thi = new IfcLabel(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // The string is reported as a referenced object, so reference walks reach it through
            // the label.
            IfcId[] r = new IfcId[] { Value };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Both the label id and the string id go through map, so the copy points at the copied
            // string in other.
            new IfcLabel(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {
                // The string is spawned in target first, because the label stores the target's id
                // for it rather than the text.
                var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var thi = IfcLabel.Spawn(target, newValue);
                map.Add(IfcId, thi.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            // Prints the referenced database object inside the IFCLABEL wrapper, so the text's
            // formatting comes from that object.
            IfcBase ptr0 = Database.GetObject(Value);
            return "IFCLABEL(" + ptr0.ToString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            if(item is IfcLabel it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Hashes the text instead of the id, so equal labels from different databases hash
            // alike.
            return this.String.ContentHash();
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if(item is IfcLabel it1) {
                // Compares the resolved text with string ==, which is ordinal and matches what
                // DeepHash hashes.
                return this.String == it1.String;
            }
            return false;
        }

    }

}
