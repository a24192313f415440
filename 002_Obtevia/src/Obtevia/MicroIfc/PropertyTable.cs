/*
 * Keeps a set of pending IFC property changes split into fourteen typed diff buckets, nine for
 * single values and five for lists, all sharing one deduplication store created alongside them.
 * Callers edit the buckets through the public diff properties. Whole change sets are then combined
 * either by merging two parallel sets under a chosen conflict rule, or by concatenating an earlier
 * set with a later one. The in-place merge and concat variants end by garbage collecting the
 * shared store against the references every bucket still holds. Serialization writes a version
 * number, then the store, then each bucket in a fixed order, using compact unsigned widths chosen
 * by the helpers at the bottom.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace Obtevia.MicroIfc
{
  /// <summary>
  /// Storage of single-, double-, triple- and quadruple-value IFC property sets in an efficiently traversable and serializable format.
  /// </summary>
  public static partial class PropertyTable
  {
    private const bool _debug = true;

    #region "debug" checks on API usage

    /// <summary>
    /// Compares the bucket derived from the path's info with the bucket the caller expects and
    /// throws ArgumentException on a mismatch, so a property path is not handled by a bucket of the
    /// wrong type; it returns silently when they agree.
    /// </summary>
    private static void SanityCheck(FullPropertyPathId fppId, BucketEnum bucket)
    {
      BucketEnum actual = fppId.Info.Bucket();
      if (actual != bucket)
        throw new ArgumentException($"{fppId} has bucket {actual}, which does not match bucket {bucket}.");
    }

    #endregion


    #region serialization of a single property

    /// <summary>
    /// Binary layout of one property key is the QGuid first, then the FullPropertyPathId, with no
    /// length prefix or separator, so FromBinary must read the two parts in exactly the order
    /// ToBinary writes them. JSON is not offered in either direction: both JSON methods throw
    /// NotSupportedException.
    /// </summary>
    public class PropertySerializer : ISerializer<(QGuid, FullPropertyPathId)>
    {
      /// <summary>
      /// Single shared instance; the private constructor keeps other code from creating more, and
      /// the type has no fields, so sharing it carries no state from one call to the next.
      /// </summary>
      public static readonly PropertySerializer Instance = new PropertySerializer();
      private PropertySerializer() { }
      public (QGuid, FullPropertyPathId) FromBinary(BinaryReader reader)
      {
        QGuid qGuid = QGuid.ReadFrom(reader);
        FullPropertyPathId fppId = FullPropertyPathId.ReadFrom(reader);
        return (qGuid, fppId);
      }

      public (QGuid, FullPropertyPathId) FromJson(JToken token)
      {
        throw new NotSupportedException("JSON format is not supported for properties.");
      }

      public void ToBinary((QGuid, FullPropertyPathId) value, BinaryWriter writer)
      {
        // Guid goes first; FromBinary relies on this order, and swapping these two writes would
        // misread every record.
        value.Item1.WriteTo(writer);
        value.Item2.Serialize(writer);
      }

      public JToken ToJson((QGuid, FullPropertyPathId) value)
      {
        throw new NotSupportedException("JSON format is not supported for properties.");
      }
    }

    #endregion


    public sealed partial class PropertyTableModifications : IEquatable<PropertyTableModifications>, IDataModification
    {

      #region fundamental normed bucket-by-bucket modifications storage

      /// <summary>
      /// One deduplication store shared by every bucket below. The constructor hands the same
      /// instance to all fourteen buckets, so HasInfoAbout, GarbageCollect and Serialize each deal
      /// with a single store rather than one per bucket.
      /// </summary>
      private readonly Deduplication.Buckets _deduplication;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<BooleanProperty, Wrap<BooleanProperty>> _booleans;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<CompactStringProperty, PropertyTable.CompactStringReference> _compactStrings;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>> _complexNumbers;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>> _compoundPlaneAngles;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<DoubleProperty, DoubleReference> _doubles;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<IntegerProperty, IntegerReference> _integers;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<LogicalProperty, Wrap<LogicalProperty>> _logicals;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<SelectProperty, SelectReference> _selects;
      /// <summary>
      /// 1-tuples, guids must be unique 
      /// </summary>
      private readonly DiffBucket<StringProperty, StringReference> _strings;


      /// <summary>
      /// 1-tuples
      /// </summary>
      private readonly DiffBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>> _booleanLists;
      /// <summary>
      /// 1-tuples
      /// </summary>
      private readonly DiffBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>> _doubleLists;
      /// <summary>
      /// The integer, select and string list buckets follow the same pattern as the boolean and
      /// double list buckets above: one diff bucket per element type, registered with the shared
      /// store under its own list bucket kind.
      /// </summary>
      private readonly DiffBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>> _integerLists;
      private readonly DiffBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>> _selectLists;
      private readonly DiffBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>> _stringLists;


      #endregion

      #region public diff bucket access

      /// <summary>
      /// Each property returns the underlying bucket object itself, typed as IModifiableDiffBucket,
      /// so edits made through it change this modification set directly; the merge and concat
      /// helpers also read the other side through these properties.
      /// </summary>
      public IModifiableDiffBucket<BooleanProperty> BooleanDiffs                 => _booleans;
      public IModifiableDiffBucket<CompactStringProperty> CompactStringDiffs     => _compactStrings;
      public IModifiableDiffBucket<ComplexNumberProperty> ComplexNumberDiffs     => _complexNumbers;
      public IModifiableDiffBucket<CompoundPlaneAngleProperty> CompoundPlaneAngleDiffs => _compoundPlaneAngles;
      public IModifiableDiffBucket<DoubleProperty> DoubleDiffs                   => _doubles;
      public IModifiableDiffBucket<IntegerProperty> IntegerDiffs                 => _integers;
      public IModifiableDiffBucket<LogicalProperty> LogicalDiffs                 => _logicals;
      public IModifiableDiffBucket<SelectProperty> SelectDiffs                   => _selects;
      public IModifiableDiffBucket<StringProperty> StringDiffs                   => _strings;

      public IModifiableDiffBucket<PropertyList<BooleanProperty>> BooleanListDiffs => _booleanLists;
      public IModifiableDiffBucket<PropertyList<DoubleProperty>> DoubleListDiffs => _doubleLists;
      public IModifiableDiffBucket<PropertyList<IntegerProperty>> IntegerListDiffs => _integerLists;
      public IModifiableDiffBucket<PropertyList<SelectProperty>> SelectListDiffs => _selectLists;
      public IModifiableDiffBucket<PropertyList<StringProperty>> StringListDiffs => _stringLists;

      /// <summary>
      /// Answers from the shared deduplication store alone and discards the out value; no bucket is
      /// consulted.
      /// </summary>
      public bool HasInfoAbout(QGuid guid) => _deduplication.Contains(guid, out _); 

      /// <summary>
      /// Computed afresh on each access by summing all fourteen bucket counts, so it costs fourteen
      /// reads rather than one stored total; an empty set gives 0.
      /// </summary>
      public int Count => _booleans.Count + _compactStrings.Count + _complexNumbers.Count + _compoundPlaneAngles.Count + 
          _doubles.Count + _integers.Count + _logicals.Count + _selects.Count + _strings.Count +
          _booleanLists.Count + _doubleLists.Count + _integerLists.Count + _selectLists.Count + _stringLists.Count;
      /// <summary>
      /// True as soon as any bucket holds at least one entry.
      /// </summary>
      public bool Any => Count > 0;

      #endregion

      /// <summary>
      /// Builds a new instance on each call rather than returning a shared one, so modifying one
      /// result does not affect another.
      /// </summary>
      public static PropertyTableModifications Empty() => new PropertyTableModifications();

      #region constructors

      /// <summary>
      /// returns an empty modifications set
      /// </summary>
      public PropertyTableModifications()
      {
        // The store must exist before the buckets because each bucket constructor receives it;
        // each bucket is tagged with its BucketEnum kind, which pairs it with the matching
        // property type.
        _deduplication = new Deduplication.Buckets();
        _booleans = new DiffBucket<BooleanProperty, Wrap<BooleanProperty>>(BucketEnum.Boolean, _deduplication);
        _compactStrings = new DiffBucket<CompactStringProperty, CompactStringReference>(BucketEnum.CompactString, _deduplication);
        _complexNumbers = new DiffBucket< ComplexNumberProperty, Wrap< ComplexNumberProperty>> (BucketEnum.ComplexNumber, _deduplication);
        _compoundPlaneAngles = new DiffBucket< CompoundPlaneAngleProperty, Wrap< CompoundPlaneAngleProperty>> (BucketEnum.CompoundPlaneAngle, _deduplication);
        _doubles = new DiffBucket< DoubleProperty, DoubleReference> (BucketEnum.Double, _deduplication);
        _integers = new DiffBucket< IntegerProperty, IntegerReference> (BucketEnum.Integer, _deduplication);
        _logicals = new DiffBucket< LogicalProperty, Wrap< LogicalProperty>> (BucketEnum.Logical, _deduplication);
        _selects = new DiffBucket< SelectProperty, SelectReference> (BucketEnum.Select, _deduplication);
        _strings = new DiffBucket< StringProperty, StringReference> (BucketEnum.String, _deduplication);

        _booleanLists = new DiffBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>>(BucketEnum.ListBoolean, _deduplication);
        _doubleLists = new DiffBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>>(BucketEnum.ListDouble, _deduplication);
        _integerLists = new DiffBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>>(BucketEnum.ListInteger, _deduplication);
        _selectLists = new DiffBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>>(BucketEnum.ListSelect, _deduplication);
        _stringLists = new DiffBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>>(BucketEnum.ListString, _deduplication);
      }


      /// <summary>
      /// Assigns the given store and buckets directly to the fields. Unlike the public constructor
      /// it does not build them, so a caller must supply buckets created against the same
      /// deduplication store passed here.
      /// </summary>
      private PropertyTableModifications(
        Deduplication.Buckets deduplication,
        DiffBucket<BooleanProperty, Wrap<BooleanProperty>> booleans,
        DiffBucket<CompactStringProperty, CompactStringReference> compactStrings,
        DiffBucket<ComplexNumberProperty, Wrap<ComplexNumberProperty>> complexNumbers,
        DiffBucket<CompoundPlaneAngleProperty, Wrap<CompoundPlaneAngleProperty>> compoundPlaneAngles,
        DiffBucket<DoubleProperty, DoubleReference> doubles,
        DiffBucket<IntegerProperty, IntegerReference> integers,
        DiffBucket<LogicalProperty, Wrap<LogicalProperty>> logicals,
        DiffBucket<SelectProperty, SelectReference> selects,
        DiffBucket<StringProperty, StringReference> strings,
        DiffBucket<PropertyList<BooleanProperty>, ReferenceList<BooleanProperty, Wrap<BooleanProperty>>> booleanLists,
        DiffBucket<PropertyList<DoubleProperty>, ReferenceList<DoubleProperty, DoubleReference>> doubleLists,
        DiffBucket<PropertyList<IntegerProperty>, ReferenceList<IntegerProperty, IntegerReference>> integerLists,
        DiffBucket<PropertyList<SelectProperty>, ReferenceList<SelectProperty, SelectReference>> selectLists,
        DiffBucket<PropertyList<StringProperty>, ReferenceList<StringProperty, StringReference>> stringLists)
      {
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

      #endregion

      #region merging of modifications: at a high level

      /// <summary>
      /// Reports whether the two sets clash on any property without building a merged result; the
      /// list, when supplied, receives each clashing guid and full path.
      /// </summary>
      public static bool HasMergeConflicts(
        PropertyTableModifications left,
        PropertyTableModifications right,
        List<(QGuid, FullPropertyPathId)> conflicts = null)
      {
        bool conflict = false;
        // The list is cleared first so that afterwards it holds only conflicts found by this call;
        // passing null skips collecting them.
        if (conflicts != null)
          conflicts.Clear();

        // Uses the non-short-circuit | so every bucket pair is checked even after one reports a
        // conflict; with || the later buckets would be skipped and the list would miss their
        // entries. Example: if booleans and strings both conflict, both calls still run, both add
        // to the list, and the result is true.
        return 
          conflict |
          DiffTools<BooleanProperty>.HasMergeConflicts(left.BooleanDiffs, right.BooleanDiffs, conflicts) |
          DiffTools<CompactStringProperty>.HasMergeConflicts(left.CompactStringDiffs, right.CompactStringDiffs, conflicts) |
          DiffTools<ComplexNumberProperty>.HasMergeConflicts(left.ComplexNumberDiffs, right.ComplexNumberDiffs, conflicts) |
          DiffTools<CompoundPlaneAngleProperty>.HasMergeConflicts(left.CompoundPlaneAngleDiffs, right.CompoundPlaneAngleDiffs, conflicts) |
          DiffTools<DoubleProperty>.HasMergeConflicts(left.DoubleDiffs, right.DoubleDiffs, conflicts) |
          DiffTools<IntegerProperty>.HasMergeConflicts(left.IntegerDiffs, right.IntegerDiffs, conflicts) |
          DiffTools<LogicalProperty>.HasMergeConflicts(left.LogicalDiffs, right.LogicalDiffs, conflicts) |
          DiffTools<SelectProperty>.HasMergeConflicts(left.SelectDiffs, right.SelectDiffs, conflicts) |
          DiffTools<StringProperty>.HasMergeConflicts(left.StringDiffs, right.StringDiffs, conflicts) |
          DiffTools<PropertyList<BooleanProperty>>.HasMergeConflicts(left.BooleanListDiffs, right.BooleanListDiffs, conflicts) |
          DiffTools<PropertyList<DoubleProperty>>.HasMergeConflicts(left.DoubleListDiffs, right.DoubleListDiffs, conflicts) |
          DiffTools<PropertyList<IntegerProperty>>.HasMergeConflicts(left.IntegerListDiffs, right.IntegerListDiffs, conflicts) |
          DiffTools<PropertyList<SelectProperty>>.HasMergeConflicts(left.SelectListDiffs, right.SelectListDiffs, conflicts) |
          DiffTools<PropertyList<StringProperty>>.HasMergeConflicts(left.StringListDiffs, right.StringListDiffs, conflicts)
          ;
      }



      public static PropertyTableModifications Merge(
        PropertyTableModifications left,
        PropertyTableModifications right,
        MergeConflictResolution solver,
        List<(QGuid, FullPropertyPathId)> conflicts = null)
      {
        // A fresh result is filled bucket by bucket; each DiffTools call writes into the matching
        // private bucket of the result.
        PropertyTableModifications result = new PropertyTableModifications();
        if (conflicts != null)
          conflicts.Clear();

        // Every bucket uses the same solver and appends to the same conflicts list, so a conflict
        // in any property type is reported with its guid and full path.
        DiffTools<BooleanProperty>.Merge(left.BooleanDiffs, right.BooleanDiffs, solver, result._booleans, conflicts);
        DiffTools<CompactStringProperty>.Merge(left.CompactStringDiffs, right.CompactStringDiffs, solver, result._compactStrings, conflicts);
        DiffTools<ComplexNumberProperty>.Merge(left.ComplexNumberDiffs, right.ComplexNumberDiffs, solver, result._complexNumbers, conflicts);
        DiffTools<CompoundPlaneAngleProperty>.Merge(left.CompoundPlaneAngleDiffs, right.CompoundPlaneAngleDiffs, solver, result._compoundPlaneAngles, conflicts);
        DiffTools<DoubleProperty>.Merge(left.DoubleDiffs, right.DoubleDiffs, solver, result._doubles, conflicts);
        DiffTools<IntegerProperty>.Merge(left.IntegerDiffs, right.IntegerDiffs, solver, result._integers, conflicts);
        DiffTools<LogicalProperty>.Merge(left.LogicalDiffs, right.LogicalDiffs, solver, result._logicals, conflicts);
        DiffTools<SelectProperty>.Merge(left.SelectDiffs, right.SelectDiffs, solver, result._selects, conflicts);
        DiffTools<StringProperty>.Merge(left.StringDiffs, right.StringDiffs, solver, result._strings, conflicts);

        DiffTools<PropertyList<BooleanProperty>>.Merge(left.BooleanListDiffs, right.BooleanListDiffs, solver, result._booleanLists, conflicts);
        DiffTools<PropertyList<DoubleProperty>>.Merge(left.DoubleListDiffs, right.DoubleListDiffs, solver, result._doubleLists, conflicts);
        DiffTools<PropertyList<IntegerProperty>>.Merge(left.IntegerListDiffs, right.IntegerListDiffs, solver, result._integerLists, conflicts);
        DiffTools<PropertyList<SelectProperty>>.Merge(left.SelectListDiffs, right.SelectListDiffs, solver, result._selectLists, conflicts);
        DiffTools<PropertyList<StringProperty>>.Merge(left.StringListDiffs, right.StringListDiffs, solver, result._stringLists, conflicts);
        return result;
      }


      // modifies me (left).
      public void MergeIntoMe(
        PropertyTableModifications other,
        MergeConflictResolution solver,
        List<(QGuid, FullPropertyPathId)> conflicts = null)
      {
        // In-place merging needs a side to keep on conflict, so ForbidConflict is rejected with
        // ArgumentException before any bucket is touched.
        if (solver == MergeConflictResolution.ForbidConflict)
          throw new ArgumentException("MergeIntoMe : either left or right should be kept in case of conflict");

        if (conflicts != null)
          conflicts.Clear();

        // Buckets are merged one at a time in a fixed order, each into this instance's own bucket,
        // all with the same solver and the same conflicts list.
        DiffTools<BooleanProperty>.MergeInPlace(_booleans, other.BooleanDiffs, solver, conflicts);
        DiffTools<CompactStringProperty>.MergeInPlace(_compactStrings, other.CompactStringDiffs, solver, conflicts);
        DiffTools<ComplexNumberProperty>.MergeInPlace(_complexNumbers, other.ComplexNumberDiffs, solver, conflicts);
        DiffTools<CompoundPlaneAngleProperty>.MergeInPlace(_compoundPlaneAngles, other.CompoundPlaneAngleDiffs, solver, conflicts);
        DiffTools<DoubleProperty>.MergeInPlace(_doubles, other.DoubleDiffs, solver, conflicts);
        DiffTools<IntegerProperty>.MergeInPlace(_integers, other.IntegerDiffs, solver, conflicts);
        DiffTools<LogicalProperty>.MergeInPlace(_logicals, other.LogicalDiffs, solver, conflicts);
        DiffTools<SelectProperty>.MergeInPlace(_selects, other.SelectDiffs, solver, conflicts);
        DiffTools<StringProperty>.MergeInPlace(_strings, other.StringDiffs, solver, conflicts);


        DiffTools<PropertyList<BooleanProperty>>.MergeInPlace(_booleanLists, other.BooleanListDiffs, solver, conflicts);
        DiffTools<PropertyList<DoubleProperty>>.MergeInPlace(_doubleLists, other.DoubleListDiffs, solver, conflicts);
        DiffTools<PropertyList<IntegerProperty>>.MergeInPlace(_integerLists, other.IntegerListDiffs, solver, conflicts);
        DiffTools<PropertyList<SelectProperty>>.MergeInPlace(_selectLists, other.SelectListDiffs, solver, conflicts);
        DiffTools<PropertyList<StringProperty>>.MergeInPlace(_stringLists, other.StringListDiffs, solver, conflicts);

        // Placed after all fourteen merges so the references it gathers reflect the final content
        // of every bucket.
        GarbageCollect();
      }

      #endregion

      #region concatenating series of modifications

      // meaning of concatenation : if A and B are concatenated, the result of A * B is : 
      //     apply A, then apply B
      //     nothing for a guid if that guid received two operations in a row : first add, then remove : it is simply skipped
      // catch is that the result must permit to undo things entirely : not just show what the final state is ... 
      // so a guid must still be associated to initial values and final values that are popped from a stack that stores 
      // one item per application of A, B, or  A * B (and so on).
      // the stack cannot shrink ; its pop operation is of no use for that ; but may be useful to test whether something is traversed set (a bit slower maybe)
      


      public static PropertyTableModifications Concat(PropertyTableModifications earlier, PropertyTableModifications later)
      {
        // Earlier and later keep their roles: each DiffTools call receives them in that order and
        // writes the combined diff for its property type into the fresh result.
        var result = new PropertyTableModifications();

        DiffTools<BooleanProperty>.Concat(earlier.BooleanDiffs, later.BooleanDiffs, result._booleans);
        DiffTools<CompactStringProperty>.Concat(earlier.CompactStringDiffs, later.CompactStringDiffs, result._compactStrings);
        DiffTools<ComplexNumberProperty>.Concat(earlier.ComplexNumberDiffs, later.ComplexNumberDiffs, result._complexNumbers);
        DiffTools<CompoundPlaneAngleProperty>.Concat(earlier.CompoundPlaneAngleDiffs, later.CompoundPlaneAngleDiffs, result._compoundPlaneAngles);
        DiffTools<DoubleProperty>.Concat(earlier.DoubleDiffs, later.DoubleDiffs, result._doubles);
        DiffTools<IntegerProperty>.Concat(earlier.IntegerDiffs, later.IntegerDiffs, result._integers);
        DiffTools<LogicalProperty>.Concat(earlier.LogicalDiffs, later.LogicalDiffs, result._logicals);
        DiffTools<SelectProperty>.Concat(earlier.SelectDiffs, later.SelectDiffs, result._selects);
        DiffTools<StringProperty>.Concat(earlier.StringDiffs, later.StringDiffs, result._strings);

        DiffTools<PropertyList<BooleanProperty>>.Concat(earlier.BooleanListDiffs, later.BooleanListDiffs, result._booleanLists);
        DiffTools<PropertyList<DoubleProperty>>.Concat(earlier.DoubleListDiffs, later.DoubleListDiffs, result._doubleLists);
        DiffTools<PropertyList<IntegerProperty>>.Concat(earlier.IntegerListDiffs, later.IntegerListDiffs, result._integerLists);
        DiffTools<PropertyList<SelectProperty>>.Concat(earlier.SelectListDiffs, later.SelectListDiffs, result._selectLists);
        DiffTools<PropertyList<StringProperty>>.Concat(earlier.StringListDiffs, later.StringListDiffs, result._stringLists);
        return result;
      }

      // modifies me (me followed by later).
      public void ConcatLaterIntoMe(PropertyTableModifications later)
      {
        // Each bucket of this instance absorbs the matching bucket of later, in the same fixed
        // order that Concat uses.
        DiffTools<BooleanProperty>.ConcatInPlace(_booleans, later.BooleanDiffs);
        DiffTools<CompactStringProperty>.ConcatInPlace(_compactStrings, later.CompactStringDiffs);
        DiffTools<ComplexNumberProperty>.ConcatInPlace(_complexNumbers, later.ComplexNumberDiffs);
        DiffTools<CompoundPlaneAngleProperty>.ConcatInPlace(_compoundPlaneAngles, later.CompoundPlaneAngleDiffs);
        DiffTools<DoubleProperty>.ConcatInPlace(_doubles, later.DoubleDiffs);
        DiffTools<IntegerProperty>.ConcatInPlace(_integers, later.IntegerDiffs);
        DiffTools<LogicalProperty>.ConcatInPlace(_logicals, later.LogicalDiffs);
        DiffTools<SelectProperty>.ConcatInPlace(_selects, later.SelectDiffs);
        DiffTools<StringProperty>.ConcatInPlace(_strings, later.StringDiffs);

        DiffTools<PropertyList<BooleanProperty>>.ConcatInPlace(_booleanLists, later.BooleanListDiffs);
        DiffTools<PropertyList<DoubleProperty>>.ConcatInPlace(_doubleLists, later.DoubleListDiffs);
        DiffTools<PropertyList<IntegerProperty>>.ConcatInPlace(_integerLists, later.IntegerListDiffs);
        DiffTools<PropertyList<SelectProperty>>.ConcatInPlace(_selectLists, later.SelectListDiffs);
        DiffTools<PropertyList<StringProperty>>.ConcatInPlace(_stringLists, later.StringListDiffs);

        // Once every bucket holds its concatenated content, the shared store is garbage collected
        // against all of them in one pass.
        GarbageCollect();
      }


      #endregion



      #region lifecycle management

      public void GarbageCollect()
      {
        // A single reference set gathers what all fourteen buckets use, because they share the
        // store; collecting from only some buckets would give the store an incomplete picture of
        // what is still in use.
        Deduplication.References references = new Deduplication.References();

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

        // Called last, after every bucket has added its references.
        _deduplication.GarbageCollect(references);
      }


      #endregion


      #region serialization and disk format

      /// <summary>
      /// Fixed file name and format version for the on-disk diff; Serialize writes the version as a
      /// UInt16, so it occupies the first two bytes.
      /// </summary>
      public const string FILE_NAME = "PropertyTableDiff.bin";
      public const UInt16 CURRENT_FILE_VERSION = 1;

      public void Serialize(BinaryWriter writer)
      {
        // Version goes first so a reader can check it before interpreting anything else.
        writer.Write(CURRENT_FILE_VERSION);
        // The store is written before the buckets and returns the widths used to encode references
        // into it. Every bucket is then written with those same widths, so a reader has to read
        // the store first to know how many bytes each reference takes.
        var widths = _deduplication.Serialize(writer);

        // Bucket order here defines the disk format: single-value buckets first, then list
        // buckets, in exactly this sequence. A reader must follow it, and reordering these lines
        // changes the file layout.
        _booleans.Serialize(writer, widths);
        _compactStrings.Serialize(writer, widths);
        _complexNumbers.Serialize(writer, widths);
        _compoundPlaneAngles.Serialize(writer, widths);
        _doubles.Serialize(writer, widths);
        _integers.Serialize(writer, widths);
        _logicals.Serialize(writer, widths);
        _selects.Serialize(writer, widths);
        _strings.Serialize(writer, widths);

        _booleanLists.Serialize(writer, widths);
        _doubleLists.Serialize(writer, widths);
        _integerLists.Serialize(writer, widths);
        _selectLists.Serialize(writer, widths);
        _stringLists.Serialize(writer, widths);
      }


      #endregion
    }

    /// <summary>
    /// Picks the fewest bytes, from one to four, that can hold value. Examples: 255 gives OneByte;
    /// 256 and 65535 give TwoBytes; 65536 up to 0xff_ffff (16,777,215) give ThreeBytes; anything
    /// above gives FourBytes.
    /// </summary>
    private static UIntWidth GetWidth(UInt32 value)
    {
      if (value <= Byte.MaxValue)
        return UIntWidth.OneByte;
      if (value <= UInt16.MaxValue)
        return UIntWidth.TwoBytes;
      if (value <= (UInt32)0xff_ffff)
        return UIntWidth.ThreeBytes;
      else
        return UIntWidth.FourBytes;
    }


    /// <summary>
    /// Writes value in exactly the given number of bytes, little-endian as BinaryWriter writes
    /// integers. Narrower widths cast away the high bits, so the width must come from GetWidth of a
    /// value at least as large, or the number is cut short; readers must pass the same width to
    /// ConciseReadUInt32.
    /// </summary>
    private static void ConciseWriteUInt32(this BinaryWriter writer, UInt32 value, UIntWidth width)
    {
      switch (width)
      {
        case UIntWidth.OneByte:
          writer.Write((byte)value);
          break;
        case UIntWidth.TwoBytes:
          writer.Write((UInt16)value);
          break;
        case UIntWidth.ThreeBytes:
          // Three bytes: the low 16 bits as a UInt16, then bits 16 to 23 as one byte. Example:
          // 0x012345 is written as bytes 45 23 01.
          writer.Write((UInt16)value);
          writer.Write((byte)(value >> 16));
          break;
        case UIntWidth.FourBytes:
        // Any other width falls back to the full four-byte form, matching the reader's default
        // branch.
        default:
          writer.Write(value);
          break;
      }
    }


    /// <summary>
    /// Inverse of ConciseWriteUInt32: it reads as many bytes as width says, so writer and reader
    /// must agree on the width for every value or all following data is misaligned.
    /// </summary>
    private static UInt32 ConciseReadUInt32(this BinaryReader reader, UIntWidth width)
    {
      switch (width)
      {
        case UIntWidth.OneByte:
          return reader.ReadByte();
        case UIntWidth.TwoBytes:
          return reader.ReadUInt16();
        case UIntWidth.ThreeBytes:
          // little endianness
          UInt32 little = reader.ReadUInt16();
          // The third byte holds bits 16 to 23; shifting it up and combining it with the low 16
          // bits restores the value. Because the two parts share no bits, XOR gives the same
          // result as OR: for bytes 45 23 01, little is 0x2345, big becomes 0x010000, and the
          // result is 0x012345.
          UInt32 big = reader.ReadByte();
          big <<= 16;
          return big ^ little;
        case UIntWidth.FourBytes:
        default:
          return reader.ReadUInt32();
      }
    }


  }
}
