/*
 * Carries an event's payload as a fixed set of optional typed fields, so one struct serves every
 * UI event; the sender and receiver must agree on which fields a given event fills.
 */
using System;
using UnityEngine;

public struct stUIEventParams
{
    public bool isGameScene;
    public int int_param1;
    public int int_param2;
    public long long_param1;
    public long long_param2;
    public DateTime dateTime_param1;
    public DateTime dateTime_param2;
    public String str_gameType;
    public bool bool_param1;
    public float float_param1;
    public GameType gameType;
    public enCoinChangeType enCoinChangeType;
    public Color color_param1;

    //切换刘海屏 配置
    public Pelvavik.CutoutConfig cutoutConfig_param1;
}
