/*
 * Lazily pulls two results from one enumerator: the first yielded item becomes the R1 result and
 * the second the R2 result. The enumerator advances only as far as the requested result needs, so
 * asking for result 2 first also fills result 1. If the enumerator ends early, the missing result
 * stays default.
 */
using System;
using System.Collections;

namespace Obtevia;

public class ContinuationCompute<R1, R2>
{
    private readonly IEnumerator _enumerator;
    private int _enumeratorIndex = 0;
    private R1 _result1;
    private R2 _result2;

    public ContinuationCompute(Func<IEnumerator> enumerator)
    {
        _enumerator = enumerator();
    }

    public R1 GetResult1()
    {
        Compute(1);
        return _result1;
    }

    public R2 GetResult2()
    {
        Compute(2);
        return _result2;
    }

    private void Compute(int index)
    {
        while (_enumeratorIndex < index && _enumerator.MoveNext())
        {
            _enumeratorIndex++;
            if (_enumeratorIndex == 1)
                _result1 = (R1)_enumerator.Current;
            if (_enumeratorIndex == 2)
                _result2 = (R2)_enumerator.Current;
        }
    }
}
