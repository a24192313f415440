/*
 * Defines the binary read and content equality of a set of property-table diffs, and the
 * property-table state those diffs are applied to. Both types hold one shared deduplication store
 * plus fourteen typed buckets, nine for single values and five for lists, and always visit them in
 * the same fixed order. Serialize writes a version number, then the deduplication store, whose
 * returned widths size every bucket written after it; Deserialize reads back in that same order.
 * ApplyModifications changes the state bucket by bucket, can record the inverse diffs, and then
 * runs GarbageCollect so the shared store keeps only entries that some bucket still uses.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Obtevia.Utils;

// ReSharper disable CoVariantArrayConversion

namespace Obtevia.MicroIfc {
  public static partial class PropertyTable {
    public sealed partial class PropertyTableModifications : IEquatable<PropertyTableModifications>, IDataModification {
      /// <summary>
      /// Builds a diff set from a stream laid out as a ushort version, the deduplication buckets,
      /// then the fourteen diff buckets in the order that PropertyTableState.Serialize writes its
      /// buckets. Any reordering here or on the writing side shifts every later read onto the wrong
      /// bytes.
      /// </summary>
      public static PropertyTableModifications Deserialize(BinaryReader reader) {
        ushort version = reader.ReadUInt16();
        // Only version 1 is accepted; any other value, older or newer, throws before anything else
        // is read.
        if (version != 1) throw new NotImplementedException("PropertyTable file version");

        // The deduplication store must be read first, because its out value gives the widths every
        // bucket below uses to size its own fields. The same store instance is then passed to each
        // bucket and to the constructor.
        Deduplication.Buckets dedupe = Deduplication.Buckets.Deserialize(reader, out Deduplication.Widths actual);

        // Each bucket is read with its own BucketEnum tag, the shared store and the widths from
        // the store, in this exact sequence.
        var booleans = DiffBucket<BooleanProperty, Wrap<BooleanProperty>>.Deserialize(BucketEnum.Boolean, reader, dedupe, actual);
        var compactStrings = DiffBucket<CompactStringProperty, CompactStringReference>.Deserialize(BucketEnum.CompactString, reader, dedupe, actual);
        var complexNumbers = DiffBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>>.Deserialize(BucketEnum.ComplexNumber, reader, dedupe, actual);
        var compoundPlaneAngles = DiffBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>>.Deserialize(BucketEnum.CompoundPlaneAngle, reader, dedupe, actual);
        var doubles = DiffBucket<DoubleProperty, DoubleReference>.Deserialize(BucketEnum.Double, reader, dedupe, actual);
        var integers = DiffBucket<IntegerProperty, IntegerReference>.Deserialize(BucketEnum.Integer, reader, dedupe, actual);
        var logicals = DiffBucket<LogicalProperty, Wrap<LogicalProperty>>.Deserialize(BucketEnum.Logical, reader, dedupe, actual);
        var selects = DiffBucket<SelectProperty, SelectReference>.Deserialize(BucketEnum.Select, reader, dedupe, actual);
        var strings = DiffBucket<StringProperty, StringReference>.Deserialize(BucketEnum.String, reader, dedupe, actual);

        // The five list buckets follow the nine single-value buckets, the same order used by the
        // state's fields, constructor and Serialize.
        var booleanLists = DiffBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>>.Deserialize(BucketEnum.ListBoolean, reader, dedupe, actual);
        var doubleLists = DiffBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>>.Deserialize(BucketEnum.ListDouble, reader, dedupe, actual);
        var integerLists = DiffBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>>.Deserialize(BucketEnum.ListInteger, reader, dedupe, actual);
        var selectLists = DiffBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>>.Deserialize(BucketEnum.ListSelect, reader, dedupe, actual);
        var stringLists = DiffBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>>.Deserialize(BucketEnum.ListString, reader, dedupe, actual);

        return new PropertyTableModifications(
          dedupe,
          booleans,
          compactStrings,
          complexNumbers,
          compoundPlaneAngles,
          doubles,
          integers,
          logicals,
          selects,
          strings,
          booleanLists,
          doubleLists,
          integerLists,
          selectLists,
          stringLists
        );
      }

      #region Equality

      /// <summary>
      /// Returns false for null, true at once for the same instance, and otherwise defers to
      /// ContentEquals.
      /// </summary>
      public bool Equals(PropertyTableModifications that) {
        if (that == null) return false;
        if (ReferenceEquals(this, that)) return true;
        return ContentEquals(that);
      }

      /// <summary>
      /// Compares the fourteen buckets pairwise in the fixed order and returns false at the first
      /// one that differs; the deduplication buckets are not compared here. Unlike Equals, a null
      /// argument is not checked, so passing null throws a NullReferenceException on the first
      /// field access.
      /// </summary>
      public bool ContentEquals(PropertyTableModifications that) {
        if (!_booleans.ContentEquals(that._booleans)) return false;
        if (!_compactStrings.ContentEquals(that._compactStrings)) return false;
        if (!_complexNumbers.ContentEquals(that._complexNumbers)) return false;
        if (!_compoundPlaneAngles.ContentEquals(that._compoundPlaneAngles)) return false;
        if (!_doubles.ContentEquals(that._doubles)) return false;
        if (!_integers.ContentEquals(that._integers)) return false;
        if (!_logicals.ContentEquals(that._logicals)) return false;
        if (!_selects.ContentEquals(that._selects)) return false;
        if (!_strings.ContentEquals(that._strings)) return false;

        if (!_booleanLists.ContentEquals(that._booleanLists)) return false;
        if (!_doubleLists.ContentEquals(that._doubleLists)) return false;
        if (!_integerLists.ContentEquals(that._integerLists)) return false;
        if (!_selectLists.ContentEquals(that._selectLists)) return false;
        if (!_stringLists.ContentEquals(that._stringLists)) return false;
        return true;
      }

      #endregion
    }

    public sealed partial class PropertyTableState : MasterDataSegment<PropertyTableModifications>, IEquatable<PropertyTableState>, IBinarySerializable, IAsyncBinarySerializable {
      /// <summary>
      /// File name for this state, kept as a constant next to the version it is written with.
      /// </summary>
      public const string FILE_NAME = "PropertyTableState.bin";
      /// <summary>
      /// Written first by Serialize; Deserialize accepts only version 1, so raising this value also
      /// needs a matching reader change.
      /// </summary>
      public const ushort CURRENT_FILE_VERSION = 1;

      /// <summary>
      /// One deduplication store shared by all fourteen buckets; the buckets, the GarbageCollect
      /// pass and Serialize all work through this single instance.
      /// </summary>
      private readonly Deduplication.Buckets _deduplication;
      private readonly StateBucket<BooleanProperty, Wrap<BooleanProperty>> _booleans;
      private readonly StateBucket<CompactStringProperty, CompactStringReference> _compactStrings;
      private readonly StateBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>> _complexNumbers;
      private readonly StateBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>> _compoundPlaneAngles;
      private readonly StateBucket<DoubleProperty, DoubleReference> _doubles;
      private readonly StateBucket<IntegerProperty, IntegerReference> _integers;
      private readonly StateBucket<LogicalProperty, Wrap<LogicalProperty>> _logicals;
      private readonly StateBucket<SelectProperty, SelectReference> _selects;
      private readonly StateBucket<StringProperty, StringReference> _strings;

      private readonly StateBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>> _booleanLists;
      private readonly StateBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>> _doubleLists;
      private readonly StateBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>> _integerLists;
      private readonly StateBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>> _selectLists;
      private readonly StateBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>> _stringLists;

      /// <summary>
      /// Each read-only property exposes the same bucket object as the field behind it, so callers
      /// see later modifications to the state without calling again.
      /// </summary>
      public IReadOnlyStateBucket<BooleanProperty> BooleanProperties => _booleans;
      public IReadOnlyStateBucket<CompactStringProperty> CompactStringProperties => _compactStrings;
      public IReadOnlyStateBucket<ComplexNumberProperty> ComplexNumberProperties => _complexNumbers;
      public IReadOnlyStateBucket<CompoundPlaneAngleProperty> CompoundPlaneAngleProperties => _compoundPlaneAngles;
      public IReadOnlyStateBucket<DoubleProperty> DoubleProperties => _doubles;
      public IReadOnlyStateBucket<IntegerProperty> IntegerProperties => _integers;
      public IReadOnlyStateBucket<LogicalProperty> LogicalProperties => _logicals;
      public IReadOnlyStateBucket<SelectProperty> SelectProperties => _selects;
      public IReadOnlyStateBucket<StringProperty> StringProperties => _strings;

      public IReadOnlyStateBucket<PropertyList<BooleanProperty>> BooleanListProperties => _booleanLists;
      public IReadOnlyStateBucket<PropertyList<DoubleProperty>> DoubleListProperties => _doubleLists;
      public IReadOnlyStateBucket<PropertyList<IntegerProperty>> IntegerListProperties => _integerLists;
      public IReadOnlyStateBucket<PropertyList<SelectProperty>> SelectListProperties => _selectLists;
      public IReadOnlyStateBucket<PropertyList<StringProperty>> StringListProperties => _stringLists;

      /// <summary>
      /// Answers through the shared deduplication store only and drops the value that Contains
      /// returns in its out parameter, so the result is true whenever any bucket of any type holds
      /// the guid.
      /// </summary>
      public bool HasInfoAbout(QGuid guid) {
        return _deduplication.Contains(guid, out _);
      }

      /// <summary>
      /// Creates one empty deduplication store first and hands that same instance, with a distinct
      /// BucketEnum tag, to every bucket; because the store is created before the buckets, each
      /// bucket receives the initialized store rather than null.
      /// </summary>
      public PropertyTableState() {
        _deduplication = new Deduplication.Buckets();
        _booleans = new StateBucket<BooleanProperty, Wrap<BooleanProperty>>(BucketEnum.Boolean, _deduplication);
        _compactStrings = new StateBucket<CompactStringProperty, CompactStringReference>(BucketEnum.CompactString, _deduplication);
        _complexNumbers = new StateBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>>(BucketEnum.ComplexNumber, _deduplication);
        _compoundPlaneAngles = new StateBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>>(BucketEnum.CompoundPlaneAngle, _deduplication);
        _doubles = new StateBucket<DoubleProperty, DoubleReference>(BucketEnum.Double, _deduplication);
        _integers = new StateBucket<IntegerProperty, IntegerReference>(BucketEnum.Integer, _deduplication);
        _logicals = new StateBucket<LogicalProperty, Wrap<LogicalProperty>>(BucketEnum.Logical, _deduplication);
        _selects = new StateBucket<SelectProperty, SelectReference>(BucketEnum.Select, _deduplication);
        _strings = new StateBucket<StringProperty, StringReference>(BucketEnum.String, _deduplication);

        _booleanLists = new StateBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>>(BucketEnum.ListBoolean, _deduplication);
        _doubleLists = new StateBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>>(BucketEnum.ListDouble, _deduplication);
        _integerLists = new StateBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>>(BucketEnum.ListInteger, _deduplication);
        _selectLists = new StateBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>>(BucketEnum.ListSelect, _deduplication);
        _stringLists = new StateBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>>(BucketEnum.ListString, _deduplication);
      }

      /// <summary>
      /// Stores the given store and buckets exactly as passed, with no checks for null or for
      /// whether the buckets were built with this same deduplication store.
      /// </summary>
      private PropertyTableState(
        Deduplication.Buckets deduplication,
        StateBucket<BooleanProperty, Wrap<BooleanProperty>> booleans, 
        StateBucket<CompactStringProperty, CompactStringReference> compactStrings, 
        StateBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>> complexNumbers, 
        StateBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>> compoundPlaneAngles, 
        StateBucket<DoubleProperty, DoubleReference> doubles, 
        StateBucket<IntegerProperty, IntegerReference> integers, 
        StateBucket<LogicalProperty, Wrap<LogicalProperty>> logicals, 
        StateBucket<SelectProperty, SelectReference> selects, 
        StateBucket<StringProperty, StringReference> strings, 
        StateBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>> booleanLists, 
        StateBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>> doubleLists, 
        StateBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>> integerLists, 
        StateBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>> selectLists, 
        StateBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>> stringLists) {

        _deduplication = deduplication;
        _booleans = booleans;
        _compactStrings = compactStrings;
        _complexNumbers = complexNumbers;
        _compoundPlaneAngles = compoundPlaneAngles;
        _doubles = doubles;
        _integers = integers;
        _logicals = logicals;
        _selects = selects;
        _strings = strings;

        _booleanLists = booleanLists;
        _doubleLists = doubleLists;
        _integerLists = integerLists;
        _selectLists = selectLists;
        _stringLists = stringLists;
      }

      /// <summary>
      /// Contains no await, so it runs ApplyModifications synchronously on the calling thread and
      /// returns an already completed task; a reverse diff is always built here.
      /// </summary>
      public override async Task<PropertyTableModifications> ApplyModification(PropertyTableModifications modificationsWithData) {
        return ApplyModifications(modificationsWithData, true);
      }

      /// <summary>
      /// Builds the diffs that turn original into novel, one DiffTools call per bucket type in the
      /// fixed order. When buildReverse is false the second item of the returned tuple is null, and
      /// null is passed as the reverse target for every bucket.
      /// </summary>
      public static (PropertyTableModifications, PropertyTableModifications) StateComparison(PropertyTableState original, PropertyTableState novel, bool buildReverse) {
        var forward = new PropertyTableModifications();
        // Reverse is null unless requested, which is why each call below also tests buildReverse
        // before reading reverse's diff collections.
        var reverse = buildReverse ? new PropertyTableModifications() : null;

        DiffTools<BooleanProperty>.StateComparison(original.BooleanProperties, novel.BooleanProperties, forward.BooleanDiffs, buildReverse ? reverse.BooleanDiffs : null);
        DiffTools<CompactStringProperty>.StateComparison(original.CompactStringProperties, novel.CompactStringProperties, forward.CompactStringDiffs, buildReverse ? reverse.CompactStringDiffs : null);
        DiffTools<ComplexNumberProperty>.StateComparison(original.ComplexNumberProperties, novel.ComplexNumberProperties, forward.ComplexNumberDiffs, buildReverse ? reverse.ComplexNumberDiffs : null);
        DiffTools<CompoundPlaneAngleProperty>.StateComparison(original.CompoundPlaneAngleProperties, novel.CompoundPlaneAngleProperties, forward.CompoundPlaneAngleDiffs, buildReverse ? reverse.CompoundPlaneAngleDiffs : null);
        DiffTools<DoubleProperty>.StateComparison(original.DoubleProperties, novel.DoubleProperties, forward.DoubleDiffs, buildReverse ? reverse.DoubleDiffs : null);
        DiffTools<IntegerProperty>.StateComparison(original.IntegerProperties, novel.IntegerProperties, forward.IntegerDiffs, buildReverse ? reverse.IntegerDiffs : null);
        DiffTools<LogicalProperty>.StateComparison(original.LogicalProperties, novel.LogicalProperties, forward.LogicalDiffs, buildReverse ? reverse.LogicalDiffs : null);
        DiffTools<SelectProperty>.StateComparison(original.SelectProperties, novel.SelectProperties, forward.SelectDiffs, buildReverse ? reverse.SelectDiffs : null);
        DiffTools<StringProperty>.StateComparison(original.StringProperties, novel.StringProperties, forward.StringDiffs, buildReverse ? reverse.StringDiffs : null);

        DiffTools<PropertyList<BooleanProperty>>.StateComparison(original.BooleanListProperties, novel.BooleanListProperties, forward.BooleanListDiffs, buildReverse ? reverse.BooleanListDiffs : null);
        DiffTools<PropertyList<DoubleProperty>>.StateComparison(original.DoubleListProperties, novel.DoubleListProperties, forward.DoubleListDiffs, buildReverse ? reverse.DoubleListDiffs : null);
        DiffTools<PropertyList<IntegerProperty>>.StateComparison(original.IntegerListProperties, novel.IntegerListProperties, forward.IntegerListDiffs, buildReverse ? reverse.IntegerListDiffs : null);
        DiffTools<PropertyList<SelectProperty>>.StateComparison(original.SelectListProperties, novel.SelectListProperties, forward.SelectListDiffs, buildReverse ? reverse.SelectListDiffs : null);
        DiffTools<PropertyList<StringProperty>>.StateComparison(original.StringListProperties, novel.StringListProperties, forward.StringListDiffs, buildReverse ? reverse.StringListDiffs : null);

        return (forward, reverse);
      }

      /// <summary>
      /// Changes this state in place, applying each bucket's diffs in the fixed order and, when
      /// buildReverse is true, filling a new diff set that undoes them. Returns null when
      /// buildReverse is false.
      /// </summary>
      public PropertyTableModifications ApplyModifications(PropertyTableModifications forward, bool buildReverse = true) {
        var reverse = buildReverse ? new PropertyTableModifications() : null;

        // Each ApplyDiff call gets the writable bucket field, not the read-only property, together
        // with that bucket's forward diffs and the matching reverse collection or null.
        DiffTools<BooleanProperty>.ApplyDiff(_booleans, forward.BooleanDiffs, buildReverse ? reverse.BooleanDiffs : null);
        DiffTools<CompactStringProperty>.ApplyDiff(_compactStrings, forward.CompactStringDiffs, buildReverse ? reverse.CompactStringDiffs : null);
        DiffTools<ComplexNumberProperty>.ApplyDiff(_complexNumbers, forward.ComplexNumberDiffs, buildReverse ? reverse.ComplexNumberDiffs : null);
        DiffTools<CompoundPlaneAngleProperty>.ApplyDiff(_compoundPlaneAngles, forward.CompoundPlaneAngleDiffs, buildReverse ? reverse.CompoundPlaneAngleDiffs : null);
        DiffTools<DoubleProperty>.ApplyDiff(_doubles, forward.DoubleDiffs, buildReverse ? reverse.DoubleDiffs : null);
        DiffTools<IntegerProperty>.ApplyDiff(_integers, forward.IntegerDiffs, buildReverse ? reverse.IntegerDiffs : null);
        DiffTools<LogicalProperty>.ApplyDiff(_logicals, forward.LogicalDiffs, buildReverse ? reverse.LogicalDiffs : null);
        DiffTools<SelectProperty>.ApplyDiff(_selects, forward.SelectDiffs, buildReverse ? reverse.SelectDiffs : null);
        DiffTools<StringProperty>.ApplyDiff(_strings, forward.StringDiffs, buildReverse ? reverse.StringDiffs : null);

        DiffTools<PropertyList<BooleanProperty>>.ApplyDiff(_booleanLists, forward.BooleanListDiffs, buildReverse ? reverse.BooleanListDiffs : null);
        DiffTools<PropertyList<DoubleProperty>>.ApplyDiff(_doubleLists, forward.DoubleListDiffs, buildReverse ? reverse.DoubleListDiffs : null);
        DiffTools<PropertyList<IntegerProperty>>.ApplyDiff(_integerLists, forward.IntegerListDiffs, buildReverse ? reverse.IntegerListDiffs : null);
        DiffTools<PropertyList<SelectProperty>>.ApplyDiff(_selectLists, forward.SelectListDiffs, buildReverse ? reverse.SelectListDiffs : null);
        DiffTools<PropertyList<StringProperty>>.ApplyDiff(_stringLists, forward.StringListDiffs, buildReverse ? reverse.StringListDiffs : null);

        // Runs after every bucket has been changed, so the reference set it gathers reflects the
        // final contents of all fourteen buckets rather than a half-applied state.
        GarbageCollect();

        return reverse;
      }

      /// <summary>
      /// Gathers into one References set the entries used by each bucket, then passes that set to
      /// the shared deduplication store. A bucket added to this class also needs its own
      /// CollectReferences call here, or its entries will be missing from the set the store
      /// receives.
      /// </summary>
      public void GarbageCollect() {
        // A fresh set is used on each pass, so references collected by an earlier pass do not
        // carry over.
        var references = new Deduplication.References();

        _booleans.CollectReferences(references);
        _compactStrings.CollectReferences(references);
        _complexNumbers.CollectReferences(references);
        _compoundPlaneAngles.CollectReferences(references);
        _doubles.CollectReferences(references);
        _integers.CollectReferences(references);
        _logicals.CollectReferences(references);
        _selects.CollectReferences(references);
        _strings.CollectReferences(references);

        _booleanLists.CollectReferences(references);
        _doubleLists.CollectReferences(references);
        _integerLists.CollectReferences(references);
        _selectLists.CollectReferences(references);
        _stringLists.CollectReferences(references);

        // Called only after all fourteen buckets have added their references, because the store is
        // given the complete set just once.
        _deduplication.GarbageCollect(references);
      }

      /// <summary>
      /// Writes the version, then the deduplication store, then the fourteen buckets in the same
      /// order Deserialize reads them.
      /// </summary>
      public void Serialize(BinaryWriter writer) {
        writer.Write(CURRENT_FILE_VERSION);

        // The store is written before the buckets and returns the widths it used; every bucket is
        // then written with those same widths so a reader can size each field from the store it
        // read first.
        Deduplication.Widths actual = _deduplication.Serialize(writer);

        _booleans.Serialize(writer, actual);
        _compactStrings.Serialize(writer, actual);
        _complexNumbers.Serialize(writer, actual);
        _compoundPlaneAngles.Serialize(writer, actual);
        _doubles.Serialize(writer, actual);
        _integers.Serialize(writer, actual);
        _logicals.Serialize(writer, actual);
        _selects.Serialize(writer, actual);
        _strings.Serialize(writer, actual);

        _booleanLists.Serialize(writer, actual);
        _doubleLists.Serialize(writer, actual);
        _integerLists.Serialize(writer, actual);
        _selectLists.Serialize(writer, actual);
        _stringLists.Serialize(writer, actual);
      }

      /// <summary>
      /// Contains no await, so it serializes synchronously on the calling thread and returns an
      /// already completed task.
      /// </summary>
      public async Task SerializeAsync(BinaryWriter writer) {
        Serialize(writer);
      }

      /// <summary>
      /// Serializes this whole state to a byte array and stages it in storage under the properties
      /// path for the given version id.
      /// </summary>
      public void StageSave(IDataStorage storage, string versionId) {
        storage.StageDataForWrite(StoragePaths.Properties(versionId), this.ToByteArray());
      }
    }
  }
}
