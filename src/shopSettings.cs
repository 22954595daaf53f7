using System;
using ProtoBuf;

/// <summary>
/// Shop sale window (dates as text); empty means no sale.
/// </summary>
[Serializable]
[ProtoContract]
public class shopSettings
{
    [ProtoMember(1)]
    public string saleBegin;
    [ProtoMember(2)]
    public string saleOver;
}
