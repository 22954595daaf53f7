using System;
using UnityEngine;

/// <summary>
/// The flying-coins effect. Nothing is drawn here; the callbacks come at the effect's times, each
/// with the seconds left until the last coin lands: Start when the coins appear, Jump when they
/// have jumped out and start flying, Coin and then Normal when the first coin lands, Last when the
/// last one lands.
/// </summary>
public static class FlyPanelController
{
    public enum CoinType
    {
        Start,
        Normal,
        Coin,
        Jump,
        Last
    }

    private const float JUMP_TIME = 0.3f;
    private const float FLY_TIME = 0.5f;
    private const float COIN_INTERVAL = 0.05f;
    private const int MAX_COINS = 10;

    public static void showFlyAnim(Vector3 start, Vector3 middle, Vector3 end, int count, Action<CoinType, float> callback)
    {
        float total = JUMP_TIME + FLY_TIME + COIN_INTERVAL * (Mathf.Clamp(count, 1, MAX_COINS) - 1);
        callback(CoinType.Start, total);
        Timer.Register(JUMP_TIME, () => callback(CoinType.Jump, total - JUMP_TIME));
        Timer.Register(JUMP_TIME + FLY_TIME, () =>
        {
            callback(CoinType.Coin, total - JUMP_TIME - FLY_TIME);
            callback(CoinType.Normal, total - JUMP_TIME - FLY_TIME);
        });
        Timer.Register(total, () => callback(CoinType.Last, 0f));
    }

    public static void showFlyAnimInTargetPanel(Transform panel, Vector3 start, Vector3 middle, Vector3 end, int count, Action<CoinType, float> callback)
    {
        showFlyAnim(start, middle, end, count, callback);
    }

    public static void showFlyAnimWithGold(Vector3 start, int fromGold, int addGold, Action<CoinType, float> callback)
    {
        showFlyAnim(start, start, start, addGold, callback);
    }
}
