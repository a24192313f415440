/*
 * Models two kinds of light-source entity that share four attributes kept in an abstract base; the
 * directional kind adds an orientation reference. Each concrete class builds instances in several
 * ways: a public constructor that hashes the content and registers the object, `Spawn`, which
 * reuses an equal object already in a database, a parser from positional field strings, and copy
 * and deep-copy routines that write into another database. The CRC content hash is what database
 * lookups match on. `DeepHash` and `DeepEquals` extend the comparison through referenced objects
 * and add-on sets. A private constructor that does not register lets the code build throw-away
 * probe objects for lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static System.Linq.Enumerable;
using static NotIfc.ImportIO;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;
using static NotIfc.SharedDeepComparison;
using Mapping = System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId>;
using AddOns = System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Base for both light kinds. `Name` and `LightColour` hold references to other objects by id,
    /// while the two intensities hold plain doubles. Each `Entry` carries a `Data` state beside its
    /// value, so an unset or null attribute is distinct from one with a value.
    /// </summary>
    public abstract class IfcLightSource : IfcGeometricRepresentationItem
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> LightColour;
        public readonly Entry<double> AmbientIntensity;
        public readonly Entry<double> Intensity;
        #region Constructors

        /// <summary>
        /// Only stores the values and does not register the object; each subclass decides whether
        /// registration happens.
        /// </summary>
        protected IfcLightSource(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity, uint contentHash)
            : base(database, id, contentHash)
        {
            Name = name; LightColour = lightColour; AmbientIntensity = ambientIntensity; Intensity = intensity;
        }
        
        #endregion

        /// <summary>
        /// Yields a reference only when its entry holds an actual value and that id is not null, so
        /// unset or null attributes add nothing. `Name` comes before `LightColour`.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
            if (LightColour.Data == DataEntry.Value && !LightColour.Value.IsNull)
                yield return LightColour.Value;
        }
    }
    
    #region Entities

    public sealed class IfcLightSourceAmbient : IfcLightSource
    {
        public override IfcClassId ClassId() => NotIfc.Ifc4.IfcClassId.IfcLightSourceAmbient;

        #region Constructors

        /// <summary>
        /// Every object built through this constructor is added to `database` right away, including
        /// those made by the parser and by `AddCopyTo`. The hash is computed before chaining, so
        /// the stored hash always matches the arguments.
        /// </summary>
        public IfcLightSourceAmbient(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity)
            : this(database, id, name, lightColour, ambientIntensity, intensity, ComputeContentHash(name, lightColour, ambientIntensity, intensity))
        { AddToDatabase(); }
        /// <summary>
        /// Skips `AddToDatabase`. `Spawn` and `SpawnDeepCopyTo` use it to build a probe with a null
        /// database and `IfcId.Null` for lookups, and to build the real object before registering
        /// it explicitly.
        /// </summary>
        private IfcLightSourceAmbient(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity, uint contentHash)
            : base(database, id, name, lightColour, ambientIntensity, intensity, contentHash)
        {

        }

        /// <summary>
        /// Returns an existing object with matching content instead of making a duplicate. A new
        /// object is made only when the lookup gives nothing.
        /// </summary>
        public static IfcLightSourceAmbient Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity)
        {
            var hash = ComputeContentHash(name, lightColour, ambientIntensity, intensity);
            // The probe is never registered. It exists only so that `ExistingIfcId` can match on
            // its content and hash.
            var lookup = db.ExistingIfcId(new IfcLightSourceAmbient(null, NotIfc.IfcId.Null, name, lightColour, ambientIntensity, intensity, hash));
            if (lookup != null)
                return (IfcLightSourceAmbient)db.GetObject(new IfcId(lookup.Select(x => x.Id).Min()));
            // A new object takes the next id after the current maximum. For example, a maximum of
            // 40 gives 41.
            var ret = new IfcLightSourceAmbient(db, new IfcId(db.MaxIfcId() + 1), name, lightColour, ambientIntensity, intensity, hash);
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Parses the fields by position. A failed field is logged as an error and replaced by a
        /// Null entry, and parsing continues, so an object is still built and registered under
        /// `id`. The returned flag is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryLightSourceAmbientFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            Entry<IfcId> name;
            Entry<IfcId> lightColour;
            Entry<double> ambientIntensity;
            Entry<double> intensity;

            string unparsedString;
            bool ret = true;
            // A field that is absent from `data` is treated as the string "$" and goes through the
            // same parser. For example, a two-element list gives "$" for both intensity fields.
            unparsedString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out name))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceAmbient)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedString}");
                name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            unparsedString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out lightColour))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceAmbient)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedString}");
                lightColour = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            unparsedString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out ambientIntensity))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceAmbient)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {unparsedString}");
                ambientIntensity = new Entry<double>(DataEntry.Null, default(double));
            }
            unparsedString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out intensity))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceAmbient)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {unparsedString}");
                intensity = new Entry<double>(DataEntry.Null, default(double));
            }
            // The public constructor registers the object under the id read from the file, not
            // under a fresh one.
            return (ret, new IfcLightSourceAmbient(database, id, name, lightColour, ambientIntensity, intensity));
        }

        #endregion
        /// <summary>
        /// Writes the entity as one line. `Name` is rendered with the help of `Database`, while the
        /// other fields are rendered from their entries alone. The field order matches the parser's
        /// positions.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCLIGHTSOURCEAMBIENT" +
                                   $"({ImportIO.SelectToIfcString(Name, Database)}," +
                                   $"{ImportIO.ToIfcString(LightColour)}," +
                                   $"{ImportIO.ToIfcString(AmbientIntensity)}," +
                                   $"{ImportIO.ToIfcString(Intensity)});";
        /// <summary>
        /// The ambient kind has no references beyond those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        
        /// <summary>
        /// Translates this object's id and both reference fields through `map`. The doubles are
        /// copied unchanged, and the public constructor registers the result in `other`.
        /// </summary>
        public override void AddCopyTo(Mapping map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var name = Name.IfcIdCopy(map);
            var lightColour = LightColour.IfcIdCopy(map);
            new IfcLightSourceAmbient(other, id, name, lightColour, AmbientIntensity, Intensity);
        }

        /// <summary>
        /// Skips work when this id is already mapped, so an object reached more than once is copied
        /// only once.
        /// </summary>
        public override void SpawnDeepCopyTo(Mapping map, AddOns thisAddOns, IfcDatabase target, AddOns targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so that their ids in the target are known. The hash
                // and lookup below then run over target ids, not source ids.
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var lightColour = LightColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hash = ComputeContentHash(name, lightColour, AmbientIntensity, Intensity);
                var lookup = target.ExistingIfcId(
                    new IfcLightSourceAmbient(null, IfcId.Null, name, 
                    lightColour, AmbientIntensity, Intensity, hash));
                if (lookup != null)
                {
                    // Candidates are tried in ascending id order. The first one that deep-equals
                    // this object, add-ons included, is reused, and its add-ons are not spawned
                    // again.
                    foreach (var item in lookup.OrderBy(x => x.Id))
                    {
                        var cItem = (IfcLightSourceAmbient)target.GetObject(item);
                        if (DeepEquals(thisAddOns, cItem, targetAddOns, false))
                        {
                            map.Add(IfcId, item);
                            return;
                        }
                    }
                }
                // No equal object exists, so a fresh one gets the next free id in the target.
                var ret = new IfcLightSourceAmbient(target, new IfcId(target.MaxIfcId() + 1),  name, 
                    lightColour, AmbientIntensity, Intensity, hash);
                ret.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so an add-on that
                // resolves this object through `map` finds the new id.
                map.Add(IfcId, ret.IfcId);
                // Here `thisAddOns` is read directly, unlike in `DeepHash`, so this step needs a
                // non-null dictionary.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addon) && addon != null)
                {
                    // Add-on ids that do not resolve in the source database are skipped. The rest
                    // are attached to the new object's id in the target.
                    foreach (var addOn in addon.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ret.IfcId);
                }
            }
        }
        
        /// <summary>
        /// Has no body. Light sources are never add-ons themselves, and `AddOnTo` matches this by
        /// returning no hosts.
        /// </summary>
        public override void SpawnAddOnTo(Mapping map, AddOns thisAddOns, IfcDatabase target, AddOns targetAddOns, IfcId hookId)
        { }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Shallow comparison: references are equal only when their entries match directly, without
        /// looking into the referenced objects. `SameData` uses the same test.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null && 
                   (item is IfcLightSourceAmbient x &&
                   Name == x.Name && 
                   LightColour == x.LightColour && 
                   AmbientIntensity == x.AmbientIntensity && 
                   Intensity == x.Intensity);
        }

        /// <summary>
        /// A CRC over the four entries in a fixed order. The constructors, `Spawn` and
        /// `SpawnDeepCopyTo` all hash through this method, so the order must stay the same for
        /// lookups to match.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name, 
            Entry<IfcId> lightColour, 
            Entry<double> ambientIntensity, 
            Entry<double> intensity)
        {
            var crc = new Crc32();
            crc.Add(name);
            crc.Add(lightColour);
            crc.Add(ambientIntensity);
            crc.Add(intensity);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes references through the objects they point to, using `Database`. Doubles are
        /// hashed directly, and the hash of this object's add-on set is added last. Equal content
        /// held under different ids in two databases can therefore hash alike.
        /// </summary>
        public override uint DeepHash(AddOns addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, LightColour, addOns);
            crc.Add(AmbientIntensity);
            crc.Add(Intensity);
            // A null `addOns`, or one with no entry for this id, gives a null set. The set hash is
            // still added either way.
            var thisAddOns = addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> mAddOns) ? null : mAddOns;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Checks the fields in the same order as `DeepHash`. Reference fields are compared across
        /// the two databases by what they point to, the intensities by exact double equality, and
        /// the add-on sets last. It returns false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(AddOns thisAddOns, IIfcBase item, AddOns itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcLightSourceAmbient x))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, x.Database, x.LightColour, itemAddOns))
                return false;
            if (AmbientIntensity != x.AmbientIntensity)
                return false;
            if (Intensity != x.Intensity)
                return false;
            // As in `DeepHash`, a missing dictionary or a missing entry becomes a null add-on list
            // for each side.
            var thisAddOn = thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnItem) ? null : thisAddOnItem;
            var itemAddOn = itemAddOns == null || !itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemAddOnItem) ? null : itemAddOnItem;
            if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true))
                return false;
            return true;
        }
    }
    
    /// <summary>
    /// Adds an orientation reference to the base attributes. Otherwise construction, lookup,
    /// parsing, copying and comparison follow the ambient kind, with `Orientation` handled after
    /// `Intensity` in each of them.
    /// </summary>
    public sealed class IfcLightSourceDirectional : IfcLightSource
    {
        /// <summary>
        /// A reference by id. Like `Name` and `LightColour`, it is reported by `ReferencedIfcIds`,
        /// remapped when copied, and compared deeply.
        /// </summary>
        public readonly Entry<IfcId> Orientation;

        public override IfcClassId ClassId() => NotIfc.Ifc4.IfcClassId.IfcLightSourceDirectional;

        #region Constructors

        /// <summary>
        /// Like the ambient constructor, this hashes all five attributes before chaining and then
        /// registers the object.
        /// </summary>
        public IfcLightSourceDirectional(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity, Entry<IfcId> orientation)
            : this(database, id, name, lightColour, ambientIntensity, intensity, orientation, ComputeContentHash(name, lightColour, ambientIntensity, intensity, orientation))
        { AddToDatabase(); }
        private IfcLightSourceDirectional(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity, Entry<IfcId> orientation, uint contentHash)
            : base(database, id, name, lightColour, ambientIntensity, intensity, contentHash)
        {
            // Assigned in the private constructor so that unregistered probe objects also carry
            // the orientation the hash was computed from.
            Orientation = orientation;
        }

        /// <summary>
        /// Finds an existing match, taking the smallest id among several, or otherwise registers a
        /// new object at the maximum id plus one.
        /// </summary>
        public static IfcLightSourceDirectional Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> lightColour, Entry<double> ambientIntensity, Entry<double> intensity, Entry<IfcId> orientation)
        {
            var hash = ComputeContentHash(name, lightColour, ambientIntensity, intensity, orientation);
            var lookup = db.ExistingIfcId(new IfcLightSourceDirectional(null, NotIfc.IfcId.Null, name, lightColour, ambientIntensity, intensity, orientation, hash));
            if (lookup != null)
                return (IfcLightSourceDirectional)db.GetObject(new IfcId(lookup.Select(x => x.Id).Min()));
            var ret = new IfcLightSourceDirectional(db, new IfcId(db.MaxIfcId() + 1), name, lightColour, ambientIntensity, intensity, orientation, hash);
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Same scheme as the ambient parser, with a fifth positional field. Failures are logged,
        /// replaced by Null entries and reported through the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryLightSourceDirectionalFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            Entry<IfcId> name;
            Entry<IfcId> lightColour;
            Entry<double> ambientIntensity;
            Entry<double> intensity;
            Entry<IfcId> orientation;

            string unparsedString;
            bool ret = true;
            unparsedString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out name))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceDirectional)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedString}");
                name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            unparsedString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out lightColour))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceDirectional)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedString}");
                lightColour = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            unparsedString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out ambientIntensity))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceDirectional)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {unparsedString}");
                ambientIntensity = new Entry<double>(DataEntry.Null, default(double));
            }
            unparsedString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out intensity))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceDirectional)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {unparsedString}");
                intensity = new Entry<double>(DataEntry.Null, default(double));
            }
            // A four-element list gives "$" here, so older data without an orientation still goes
            // through the same parser.
            unparsedString = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(unparsedString, out orientation))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcLightSourceDirectional)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedString}");
                orientation = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (ret, new IfcLightSourceDirectional(database, id, name, lightColour, ambientIntensity, intensity, orientation));
        }

        #endregion
        /// <summary>
        /// Orientation is written last, matching its parse position 4.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCLIGHTSOURCEDIRECTIONAL" +
                                   $"({ImportIO.SelectToIfcString(Name, Database)}," +
                                   $"{ImportIO.ToIfcString(LightColour)}," +
                                   $"{ImportIO.ToIfcString(AmbientIntensity)}," +
                                   $"{ImportIO.ToIfcString(Intensity)}," +
                                   $"{ImportIO.ToIfcString(Orientation)});";
        /// <summary>
        /// Yields the base references first, then the orientation when it holds a non-null value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (Orientation.Data == DataEntry.Value && !Orientation.Value.IsNull)
                yield return Orientation.Value;
        }
        
        /// <summary>
        /// `Orientation` is remapped through `map` like the other two references, while the doubles
        /// pass through unchanged.
        /// </summary>
        public override void AddCopyTo(Mapping map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var name = Name.IfcIdCopy(map);
            var lightColour = LightColour.IfcIdCopy(map);
            var orientation = Orientation.IfcIdCopy(map);
            new IfcLightSourceDirectional(other, id, name, lightColour, AmbientIntensity, Intensity, orientation);
        }

        /// <summary>
        /// Same reuse-or-create flow as the ambient deep copy. The first deep-equal candidate in
        /// the target is reused, and otherwise a new object is registered, mapped, and then given
        /// its add-ons.
        /// </summary>
        public override void SpawnDeepCopyTo(Mapping map, AddOns thisAddOns, IfcDatabase target, AddOns targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var lightColour = LightColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The orientation is spawned before the hash is computed, so the lookup sees its
                // id in the target.
                var orientation = Orientation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hash = ComputeContentHash(name, lightColour, AmbientIntensity, Intensity, orientation);
                var lookup = target.ExistingIfcId(
                    new IfcLightSourceDirectional(null, IfcId.Null, name, 
                    lightColour, AmbientIntensity, Intensity, orientation, hash));
                if (lookup != null)
                {
                    foreach (var item in lookup.OrderBy(x => x.Id))
                    {
                        var cItem = (IfcLightSourceDirectional)target.GetObject(item);
                        if (DeepEquals(thisAddOns, cItem, targetAddOns, false))
                        {
                            map.Add(IfcId, item);
                            return;
                        }
                    }
                }
                var ret = new IfcLightSourceDirectional(target, new IfcId(target.MaxIfcId() + 1),  name, 
                    lightColour, AmbientIntensity, Intensity, orientation, hash);
                ret.AddToDatabase();
                map.Add(IfcId, ret.IfcId);
                // As in the ambient variant, `thisAddOns` must not be null when the code reaches
                // this point.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addon) && addon != null)
                {
                    foreach (var addOn in addon.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ret.IfcId);
                }
            }
        }
        
        public override void SpawnAddOnTo(Mapping map, AddOns thisAddOns, IfcDatabase target, AddOns targetAddOns, IfcId hookId)
        { }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Shallow comparison over all five entries. References must match directly, not through
        /// the objects they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null && 
                   (item is IfcLightSourceDirectional x &&
                   Name == x.Name && 
                   LightColour == x.LightColour && 
                   AmbientIntensity == x.AmbientIntensity && 
                   Intensity == x.Intensity && 
                   Orientation == x.Orientation);
        }

        /// <summary>
        /// The orientation is hashed last. Constructor, `Spawn` and deep copy must all pass the
        /// arguments in this same order.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name, 
            Entry<IfcId> lightColour, 
            Entry<double> ambientIntensity, 
            Entry<double> intensity, 
            Entry<IfcId> orientation)
        {
            var crc = new Crc32();
            crc.Add(name);
            crc.Add(lightColour);
            crc.Add(ambientIntensity);
            crc.Add(intensity);
            crc.Add(orientation);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like the ambient deep hash, but the orientation is hashed through the object it
        /// references, after the intensities and before the add-on set.
        /// </summary>
        public override uint DeepHash(AddOns addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, LightColour, addOns);
            crc.Add(AmbientIntensity);
            crc.Add(Intensity);
            crc.AddDeepHash(Database, Orientation, addOns);
            var thisAddOns = addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> mAddOns) ? null : mAddOns;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Stops at the first mismatch. The orientation is compared deeply across the two
        /// databases, after the intensities and before the add-on sets, the same order `DeepHash`
        /// uses.
        /// </summary>
        public override bool DeepEquals(AddOns thisAddOns, IIfcBase item, AddOns itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcLightSourceDirectional x))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LightColour, thisAddOns, x.Database, x.LightColour, itemAddOns))
                return false;
            if (AmbientIntensity != x.AmbientIntensity)
                return false;
            if (Intensity != x.Intensity)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Orientation, thisAddOns, x.Database, x.Orientation, itemAddOns))
                return false;
            var thisAddOn = thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnItem) ? null : thisAddOnItem;
            var itemAddOn = itemAddOns == null || !itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemAddOnItem) ? null : itemAddOnItem;
            if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true))
                return false;
            return true;
        }
    }

    #endregion
}
