/*
 * Pair holds two values with order-sensitive equality and hashing. SinglePair treats both orders
 * as equal, so (a,b) matches (b,a).
 */
using System;
using System.Collections.Generic;

public class Pair<T1,T2>
{
    public T1 t1;
    public T2 t2;
    public Pair(T1 _t1,T2 _t2)
    {
        t1 = _t1;
        t2 = _t2;
    }
    public override bool Equals(object obj)
    {
        Pair<T1, T2> pair = (Pair<T1, T2>)obj;
        return (t1.Equals(pair.t1)) && (t2.Equals(pair.t2));
    }

    public override int GetHashCode()
    {
        // Multiply-and-add keeps the order significant, so (1,2) and (2,1) normally hash
        // differently.
        var hashCode = -838867063;
        hashCode = hashCode * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(t1);
        hashCode = hashCode * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(t2);
        return hashCode;
    }

    public override string ToString()
    {
        return string.Format("{0}-{1}", t1, t2);
    }
}

public class SinglePair<T1,T2>: Pair<T1, T2>
{
    public SinglePair(T1 _t1,T2 _t2):base(_t1,_t2)
    {

    }

    public override bool Equals(object obj)
    {
        SinglePair<T1, T2> pair = (SinglePair<T1, T2>)obj;
        if (pair == null) return false;
        return ((t1.Equals(pair.t1)) && (t2.Equals(pair.t2))) || (t1.Equals(pair.t2) && t2.Equals(pair.t1));
    }

    public override int GetHashCode()
    {
        // XOR is symmetric, so for ints SinglePair(1,2) and SinglePair(2,1) both hash to 1^2 = 3,
        // as the unordered Equals needs.
        return EqualityComparer<T1>.Default.GetHashCode(t1) ^ EqualityComparer<T2>.Default.GetHashCode(t2);
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
