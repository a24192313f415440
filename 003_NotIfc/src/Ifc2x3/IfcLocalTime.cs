using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Entity for a time of day with optional zone and daylight saving offset. Only the zone is a
    /// reference; the other attributes are plain values compared and hashed directly.
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Generated according to IFC naming convention")]
    [SuppressMessage("Usage", "CA1816:Dispose methods should call SuppressFinalize", Justification = "Immutable dispose must not suppress finalize, since even thought items are dublicated and removed, object handles keep holding the original object.")]
    public sealed class IfcLocalTime : IfcBase, IIfcDateTimeSelect, IIfcMetricValueSelect, IIfcBase, IEquatable<IIfcBase>, IIfcObjectReferenceSelect
    {
        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalTime.htm"/></summary>
        public readonly Entry<int> HourComponent;

        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalTime.htm"/></summary>
        public readonly Entry<int> MinuteComponent;

        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalTime.htm"/></summary>
        public readonly Entry<double> SecondComponent;

        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalTime.htm"/></summary>
        public readonly Entry<IfcId> Zone;

        /// <summary>Imported from <see href="http://www.steptools.com/support/stdev_docs/express/ifc2x3/html/entities/IfcLocalTime.htm"/></summary>
        public readonly Entry<int> DaylightSavingOffset;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            // Identifies the concrete entity type for lookups and comparisons.
            return IfcClassId.IfcLocalTime;
        }

        /// <inheritdoc/>
        /// <param name="hourComponent_1">NOTE As used in Table 3.3/3.4: 1 &lt;= x &lt;= 24 − IFC interpretation. The range given by the referenced EXPRESS type "HOUR" is 0 &lt;= hours &lt;= 24. The IFC implementer agreements shall restrict the value to be in the range 1 - 24 until it is established that the date is fully correct as defined.</param>
        /// <param name="minuteComponent_2">NOTE As used in Table 3.3/3.4: 0 &lt;= x &lt;= 59 – IFC Interpretation. The range given by the referenced EXPRESS type "MINUTE" is 0 &lt;= minutes &lt;= 59</param>
        /// <param name="secondComponent_3">NOTE As used in Table 3.3/3.4: 0 &lt;= x &lt;= 59 – IFC Interpretation. The range given by the referenced EXPRESS type "SECONDS" is 0 &lt;= seconds &lt; 60. The fractional part is included. Leap second is not supported in IFC.</param>
        /// <param name="zone_4">NOTE As used in Table 3.3/3.40 IFCINTEGER[1 - 12] – -12 &lt;= x &lt;= 13 – Hours of offset from the Greenwich Mean Time (GMT) 1900-1-1T12:00:00 (12:00 GMT), and cannot be negative. < p >NOTE As used in Table 3.3/3.4: IFCINTEGER[0 - 30] – -30 &lt;= x &lt;= 59 – total offsets from GMT, in minutes, 0 ≤ offset minutes ≤ 30. More thorough definition will provide more accurate interpretation.< p >NOTE As used in Table 3.3/3.4: [0 ≤ 60, 0 – 30] < p >NOTE As used in Table 3.3/3.4: IFCINTEGER[0 - 1] – -0.5 &lt;= x &lt;= 1.5 – 0 if daylight savings time is not in operation and 1 if it is.Default value is 0.</param>
        /// <param name="daylightSavingOffset_5">This is calculated using the equation &lt;p&gt;gmttime =(hourComponent–zonedhour-dstoffset) * 3600 + minutecomponent* 60 + secondcomponent&lt;p&gt;if gmttime &gt;0 which is &lt;p&gt;1900-01-01T00:0::00 if gmttime = 0 &lt;p&gt;1900-01-01T14:0:ii:00 if gmttime = 50400 (max) &lt;p&gt;OR &lt;p&gt;1900-01-01T00:00:00 if gmttime = -1800 &lt;p&gt;1900-01-01T11:59:59 if gmttime = -1(min) &lt;p&gt;Both “zone” and “dstoffset" can parameterize a time zone, but only one shall be used for that purpose.&lt;p&gt;Example of IFCLOCALTIME describing 2:30:00 in Vancouver during Daylight Saving time represented as: 9:30:00 GMT, i.e. GMT = Zone+DSToffset =1900-01-01T09:30:00, Vancouver Time = GMT+Zone =1900-01-01T02:30:00; DS Time = GMT + Zone + DSToffset=1900-01-01T02:30:00; Total offset in minutes = 7 * 60 + 0 = 420 ; Time offset hours = 7 ;Hours and Minutes part of time offset =7 :60:00&lt;p&gt;NOTE. In IFC conveying just 2 numbers for 1889 and 11899, by itself, does not uniquely define a local time. One needs another matching number pattern to establish customarily understood time organization, i.e. Universal Standard time zone or Daylight Saving Time.&lt;p&gt;Table 3.3/4.The interpretations of dstOffset &lt;table&gt;&lt;tr&gt;&lt;td&gt;&lt;p&gt;DstOffset&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;Interpretation&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;&lt;p&gt;0&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;no daylight saving correction&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;&lt;p&gt;1&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;daylight saving is in effect, add 1 hour to convert to GMT&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;td&gt;&lt;p&gt;undefined&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;No value is assigned, default is 0 as in no daylight saving correction&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;c.</param>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public IfcLocalTime(IfcDatabase database, IfcId id, Entry<int> hourComponent_1, Entry<int> minuteComponent_2, Entry<double> secondComponent_3, Entry<IfcId> zone_4, Entry<int> daylightSavingOffset_5)
            : this(database, id, hourComponent_1, minuteComponent_2, secondComponent_3, zone_4, daylightSavingOffset_5, ComputeContentHash(hourComponent_1, minuteComponent_2, secondComponent_3, zone_4, daylightSavingOffset_5))
        {
            // The public constructor always registers the item, so lookup probes use the private
            // constructor instead.
            AddToDatabase();
        }

        /// <summary>Private constructor bypassing database</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        private IfcLocalTime(IfcDatabase database, IfcId id, Entry<int> hourComponent_1, Entry<int> minuteComponent_2, Entry<double> secondComponent_3, Entry<IfcId> zone_4, Entry<int> daylightSavingOffset_5, uint contentHash)
            : base(database, id, contentHash)
        {
            // Fields are assigned only here and must match the values used to compute the content
            // hash passed to the base.
            HourComponent = hourComponent_1;
            MinuteComponent = minuteComponent_2;
            SecondComponent = secondComponent_3;
            Zone = zone_4;
            DaylightSavingOffset = daylightSavingOffset_5;
        }

        /// <summary>
        /// Spawn new <see cref="IfcLocalTime"/> into the given <paramref name="db"/>
        /// reusing an existing item if possible.
        /// </summary>
        /// <param name="db">Database this instance belongs to</param>
        /// <param name="hourComponent_1">NOTE As used in Table 3.3/3.4: 1 &lt;= x &lt;= 24 − IFC interpretation. The range given by the referenced EXPRESS type "HOUR" is 0 &lt;= hours &lt;= 24. The IFC implementer agreements shall restrict the value to be in the range 1 - 24 until it is established that the date is fully correct as defined.</param>
        /// <param name="minuteComponent_2">NOTE As used in Table 3.3/3.4: 0 &lt;= x &lt;= 59 – IFC Interpretation. The range given by the referenced EXPRESS type "MINUTE" is 0 &lt;= minutes &lt;= 59</param>
        /// <param name="secondComponent_3">NOTE As used in Table 3.3/3.4: 0 &lt;= x &lt;= 59 – IFC Interpretation. The range given by the referenced EXPRESS type "SECONDS" is 0 &lt;= seconds &lt; 60. The fractional part is included. Leap second is not supported in IFC.</param>
        /// <param name="zone_4">NOTE As used in Table 3.3/3.40 IFCINTEGER[1 - 12] – -12 &lt;= x &lt;= 13 – Hours of offset from the Greenwich Mean Time (GMT) 1900-1-1T12:00:00 (12:00 GMT), and cannot be negative. < p >NOTE As used in Table 3.3/3.4: IFCINTEGER[0 - 30] – -30 &lt;= x &lt;= 59 – total offsets from GMT, in minutes, 0 ≤ offset minutes ≤ 30. More thorough definition will provide more accurate interpretation.< p >NOTE As used in Table 3.3/3.4: [0 ≤ 60, 0 – 30] < p >NOTE As used in Table 3.3/3.4: IFCINTEGER[0 - 1] – -0.5 &lt;= x &lt;= 1.5 – 0 if daylight savings time is not in operation and 1 if it is.Default value is 0.</param>
        /// <param name="daylightSavingOffset_5">This is calculated using the equation &lt;p&gt;gmttime =(hourComponent–zonedhour-dstoffset) * 3600 + minutecomponent* 60 + secondcomponent&lt;p&gt;if gmttime &gt;0 which is &lt;p&gt;1900-01-01T00:0::00 if gmttime = 0 &lt;p&gt;1900-01-01T14:0:ii:00 if gmttime = 50400 (max) &lt;p&gt;OR &lt;p&gt;1900-01-01T00:00:00 if gmttime = -1800 &lt;p&gt;1900-01-01T11:59:59 if gmttime = -1(min) &lt;p&gt;Both “zone” and “dstoffset" can parameterize a time zone, but only one shall be used for that purpose.&lt;p&gt;Example of IFCLOCALTIME describing 2:30:00 in Vancouver during Daylight Saving time represented as: 9:30:00 GMT, i.e. GMT = Zone+DSToffset =1900-01-01T09:30:00, Vancouver Time = GMT+Zone =1900-01-01T02:30:00; DS Time = GMT + Zone + DSToffset=1900-01-01T02:30:00; Total offset in minutes = 7 * 60 + 0 = 420 ; Time offset hours = 7 ;Hours and Minutes part of time offset =7 :60:00&lt;p&gt;NOTE. In IFC conveying just 2 numbers for 1889 and 11899, by itself, does not uniquely define a local time. One needs another matching number pattern to establish customarily understood time organization, i.e. Universal Standard time zone or Daylight Saving Time.&lt;p&gt;Table 3.3/4.The interpretations of dstOffset &lt;table&gt;&lt;tr&gt;&lt;td&gt;&lt;p&gt;DstOffset&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;Interpretation&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;&lt;p&gt;0&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;no daylight saving correction&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;&lt;p&gt;1&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;daylight saving is in effect, add 1 hour to convert to GMT&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;td&gt;&lt;p&gt;undefined&lt;/p&gt;&lt;/td&gt;&lt;td&gt;&lt;p&gt;No value is assigned, default is 0 as in no daylight saving correction&lt;/p&gt;&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;c.</param>
        /// <returns>New or reused instance</returns>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public static IfcLocalTime Spawn(IfcDatabase db, Entry<int> hourComponent_1, Entry<int> minuteComponent_2, Entry<double> secondComponent_3, Entry<IfcId> zone_4, Entry<int> daylightSavingOffset_5)
        {
            // Hash covers all five attributes in declaration order; the probe and any new item
            // share it.
            var hash = ComputeContentHash(hourComponent_1, minuteComponent_2, secondComponent_3, zone_4, daylightSavingOffset_5);
            // Probe with no database and a null id, used only to look for an equal item without
            // registering it.
            var lkUp = new IfcLocalTime(null, IfcId.Null, hourComponent_1, minuteComponent_2, secondComponent_3, zone_4, daylightSavingOffset_5, hash);
            var match = db.ExistingIfcId(lkUp);
            if (match != null)
            {
                // The smallest matching id wins, so duplicates always resolve to the same
                // instance.
                return (IfcLocalTime)db.GetObject(new IfcId((match.Select(x => x.Id).Min())));
            }

            // New id is one past the current maximum, e.g. 8 when the highest is 7.
            var item = new IfcLocalTime(db, new IfcId(db.MaxIfcId() + 1), hourComponent_1, minuteComponent_2, secondComponent_3, zone_4, daylightSavingOffset_5, hash);
            // Registered only once fully built, since the private constructor skips registration.
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Try create <see cref="IfcLocalTime"/> <see cref="IfcBase"/> from given strings. 
        /// The strings are assumed to have been parsed from an IFC file using P21Decode::ExpressReader.
        /// </summary>
        /// <param name="database">Database this instance belongs to</param>
        /// <param name="id">Id to define the items id within its database</param>
        /// <param name="c">Globally unique id for item</param>
        /// <param name="data">Strings to parse. They are usually a result of using IfcHeaderLookUp::getP21Lines()</param>
        /// <returns>true and new object if parsing without error. false and default object if parsing detects an error. Caller is responsible for deleting Object (if not null).</returns>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public static (bool, IfcBase) TryLocalTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // Errors are logged per field and parsing goes on, so all bad attributes are reported
            // in one pass.
            var ok = true;

            string dataString_1;
            // A missing field defaults to "$", the unset marker, so short input leaves later
            // attributes unset.
            dataString_1 = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(dataString_1, out Entry<int> hourComponent_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + dataString_1);
                // On a parse error the attribute becomes a null entry with a zero value, keeping
                // the object buildable.
                hourComponent_1 = new Entry<int>(DataEntry.Null, 0);
            }

            string dataString_2;
            dataString_2 = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(dataString_2, out Entry<int> minuteComponent_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + dataString_2);
                minuteComponent_2 = new Entry<int>(DataEntry.Null, 0);
            }

            string dataString_3;
            dataString_3 = (2 < data.Count ? data[2] : "$");
            // Seconds are parsed as a double because the value may carry a fractional part.
            if (!ImportIO.TryFromIfcString(dataString_3, out Entry<double> secondComponent_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataString_3);
                secondComponent_3 = new Entry<double>(DataEntry.Null, 0d);
            }

            string dataString_4;
            dataString_4 = (3 < data.Count ? data[3] : "$");
            // The zone is a reference to another item, so it is parsed as an id entry, not a
            // number.
            if (!ImportIO.TryFromIfcString(dataString_4, out Entry<IfcId> zone_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_4);
                zone_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            string dataString_5;
            dataString_5 = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TryFromIfcString(dataString_5, out Entry<int> daylightSavingOffset_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLocalTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + dataString_5);
                daylightSavingOffset_5 = new Entry<int>(DataEntry.Null, 0);
            }

            // The object is created and registered even when some fields failed; ok tells the
            // caller.
            var obj = new IfcLocalTime(database, id, hourComponent_1, minuteComponent_2, secondComponent_3, zone_4, daylightSavingOffset_5);
            return (ok, obj);
        }

        /// <summary>Ifc syntax for this instance.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override string ToString()
        {
            // Output attribute order matches the parse order so a written line reads back the
            // same.
            var txt = ImportIO.ToIfcString(this.IfcId) + "= IFCLOCALTIME(";
            txt += ImportIO.ToIfcString(HourComponent) + ",";
            txt += ImportIO.ToIfcString(MinuteComponent) + ",";
            txt += ImportIO.ToIfcString(SecondComponent) + ",";
            txt += ImportIO.ToIfcString(Zone) + ",";
            txt += ImportIO.ToIfcString(DaylightSavingOffset) + ");";
            return txt;
        }

        /// <summary>Enumerate <see cref="IfcId"/> used as reference by this instance.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only the zone can reference another item; it is reported only when set and non-null.
            if (Zone.Data == DataEntry.Value && !Zone.Value.IsNull)
            {
                yield return Zone.Value;
            }

        }

        /// <summary>Add a copy of this into other database using map to exchange <see cref="IfcId"/> used as reference.</summary>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the item id and the zone are remapped; the numeric attributes are copied as
            // they are.
            var new_IfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var new_Zone = Zone.IfcIdCopy(map);

            // The result is discarded because the public constructor registers the copy in the
            // other database.
            new IfcLocalTime(other, new_IfcId, HourComponent, MinuteComponent, SecondComponent, new_Zone, DaylightSavingOffset);
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var obj = item as IfcLocalTime;
            if (obj == null) return false;
            // Shallow comparison: every attribute must match, and the zone is compared by id only.
            if (HourComponent != obj.HourComponent) return false;
            if (MinuteComponent != obj.MinuteComponent) return false;
            if (SecondComponent != obj.SecondComponent) return false;
            if (Zone != obj.Zone) return false;
            if (DaylightSavingOffset != obj.DaylightSavingOffset) return false;
            return true;
        }

        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        private static uint ComputeContentHash(Entry<int> hourComponent_1, Entry<int> minuteComponent_2, Entry<double> secondComponent_3, Entry<IfcId> zone_4, Entry<int> daylightSavingOffset_5)
        {
            // Attribute order here must match the constructor so equal content always gives an
            // equal hash.
            var iFC_Crc32 = new Crc32();
            ImportIO.Add(iFC_Crc32, hourComponent_1);
            ImportIO.Add(iFC_Crc32, minuteComponent_2);
            ImportIO.Add(iFC_Crc32, secondComponent_3);
            ImportIO.Add(iFC_Crc32, zone_4);
            ImportIO.Add(iFC_Crc32, daylightSavingOffset_5);
            return iFC_Crc32.Inverse;
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Plain values are hashed directly; only the zone is followed into the item it
            // references.
            ImportIO.Add(crc, HourComponent);
            ImportIO.Add(crc, MinuteComponent);
            ImportIO.Add(crc, SecondComponent);
            // Hashing the referenced zone by content lets copies with different ids hash alike.
            ImportDeepComparison.AddDeepHash(crc, Database, Zone, addOns);
            ImportIO.Add(crc, DaylightSavingOffset);
            List<IfcId> addOn = null;
            // No add-on list is used when the dictionary is absent or has no entry for this id.
            if (addOns != null) addOns.TryGetValue(IfcId, out addOn);
            // Attached add-on items are part of the deep hash so they affect deep identity.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }

        /// <inheritdoc/>
        [CompilerGenerated] // The following class was generated and not to be displayed in code coverage
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var obj = item as IfcLocalTime;
            if (obj == null) return false;
            // Plain values are compared directly, and only the zone is compared structurally
            // across databases.
            if (HourComponent != obj.HourComponent) return false;
            if (MinuteComponent != obj.MinuteComponent) return false;
            if (SecondComponent != obj.SecondComponent) return false;
            // Zone references are resolved in each side's own database, so the items may come from
            // different models.
            if (!ImportDeepComparison.DeepEquals(Database, Zone, thisAddOns, obj.Database, obj.Zone, itemAddOns)) return false;
            if (DaylightSavingOffset != obj.DaylightSavingOffset) return false;
            List<IfcId> thisAddOn = null;
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out thisAddOn);
            List<IfcId> itemAddOn = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(obj.IfcId, out itemAddOn);
            // Equality also requires the attached add-on items of both sides to match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true);
        }


    } // End of class IfcLocalTime

} // End of namespace NotIfc.Ifc2x3
