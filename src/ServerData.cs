using System;
using ProtoBuf;

/// <summary>
/// Cloud settings: bundled as Resources/pb_data, replaced by the settings the server sends.
/// </summary>
[Serializable]
[ProtoContract]
public class ServerData
{
    [ProtoMember(1)]
    public int version;
    [ProtoMember(2)]
    public globalConfig global;
    [ProtoMember(3)]
    public userLevel userLevel;
    [ProtoMember(4)]
    public adSettings adsettings;
    [ProtoMember(5)]
    public gameUnclock gameUnclock;
    [ProtoMember(6)]
    public newPlayerReward newPlayerReward;
    [ProtoMember(7)]
    public timedReward timedReward;
    [ProtoMember(8)]
    public shopSettings shopSettings;
    [ProtoMember(9)]
    public gameExperience gameExperience;
}
