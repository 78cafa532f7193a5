/*
 * A list of two-value tuples, with an Add overload that builds each tuple.
 */
using System;
using System.Collections.Generic;

namespace ZalreDor.Common
{
    public class TupleList<T1, T2> : List<Tuple<T1, T2>>
    {
        public void Add(T1 item1, T2 item2)
        {
            Add(new Tuple<T1, T2>(item1, item2));
        }
    }
}
