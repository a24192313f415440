/*
 * Abstract function of one parameter t, evaluated to a double.
 */
namespace Teltazo.SolidsSharp.Performance {
	public abstract class IwIntegFuncEvalObj {
		public abstract double Evaluate(double dT);

		public IwIntegFuncEvalObj() {
		}
	}
}
