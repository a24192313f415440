/*
 * Holds a date as the id of a separate string object in the same IfcDatabase, and reads it back as
 * text through Database.GetString. Spawn reuses a stored IfcDate with the same string id, or
 * registers a new one under an id one below MinIfcId. There are two levels of equality:
 * SameContent compares string ids only, while DeepHash and DeepEquals compare the text. Dates that
 * point at different string objects with equal text therefore differ shallowly but match deeply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDate : IfcBase, IIfcInline, IIfcSimpleValue, IString
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcDate;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDate;
        public string GetData => String;

        #region • Constructors and creation

        /// <summary>
        /// Accepts any id and makes no check of the text it points to.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value) => true;

        IfcDate(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDate(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDate or to find an identical one.
        /// </summary>
        public static IfcDate Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = value.ContentHash();
            // Probe only: it has a null database and IfcId.Null, and is made through the
            // constructor that does not register.
            var sample = new IfcDate(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDate)db.GetObject(existing.First());
            var instance = new IfcDate(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        /// <summary>
        /// Reports the string id so that the string object counts as something this date depends
        /// on.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };

        /// <summary>
        /// Both this object's id and the string id go through the map, so the copy points at
        /// whatever id the map yields for the string.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDate(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));

        public override string ToString()
        {
            var item = Database.GetObject(Value);
            return $"IFCDATE({item})";
        }

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDate other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes the resolved text rather than the id, so that it agrees with DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not null && item is IfcDate other)
                return this.String == other.String;
            return false;
        }

        #endregion

    }
}
