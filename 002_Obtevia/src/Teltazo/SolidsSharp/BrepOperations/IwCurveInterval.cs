using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
/// <summary>
/// Holds one parameter range of a curve with point classifications for its start, middle and end.
/// </summary>
public partial class IwCurveInterval // Aggregates IwExtent1d
{
	/// <summary>
	/// Default Constructor
	/// </summary>
	public IwCurveInterval() {}
	/// <summary> 
	/// Constructor with data initialization
	/// </summary>
	/// <param name="crInterval"> An interval</param>
	public IwCurveInterval(IwExtent1d crInterval) { Interval = crInterval; }
	
	/// <summary> 
	/// Copy Constructor
	/// </summary>
	/// <param name="source">Instance to copy from</param>
	public IwCurveInterval(IwCurveInterval source)
	{
		// Interval and the three point classes are copied, but MateInterval and OwningCurveClass
		// are left null in the new instance.
		Interval = source.Interval;
		StartPointClass = source.StartPointClass;
		MidPointClass = source.MidPointClass;
		EndPointClass = source.EndPointClass;
	}

	/// <summary> 
	/// Writes a (fairly) complete string describing members and values
	/// </summary>
	/// <returns> A string containing the term data</returns>
	public override string ToString()
	{
		// Reads PointClass from each classification, so all three must be set before calling this.
		return string.Format("IwCurveInterval Ivl: ({0}, {1}), St: {2}, Mid: {3}, End: {4}", Interval.Min, Interval.Max,
			StartPointClass.PointClass, MidPointClass.PointClass, EndPointClass.PointClass);
	}
	
	/// <summary>
	/// Both links default to null and stay so unless set explicitly.
	/// </summary>
	public IwCurveInterval MateInterval { get; set; } = null; // Curve Interval that was the origin of this

	public IwCurveClass OwningCurveClass { get; set; } = null; // CurveClass that owns this interval

	public IwExtent1d Interval;
	public IwPointClass StartPointClass;
	public IwPointClass MidPointClass;
	public IwPointClass EndPointClass;
	void Draw()
	{}


}

}
