using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component lookup and the UI tween helpers shared by the views.
/// </summary>
public static class Utils
{
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return component.gameObject.GetOrAddComponent<T>();
    }

    /// <summary>
    /// Counts the text from one whole number to another.
    /// </summary>
    public static Tween DoIntValueTween(this Text text, int from, int to, float duration = 0.5f)
    {
        int value = from;
        text.text = from.ToString();
        return DOTween.To(() => value, x =>
        {
            value = x;
            text.text = x.ToString();
        }, to, duration);
    }

    public static Tween DoSliderValueTween(this Slider slider, float from, float to, float duration = 0.5f)
    {
        slider.value = from;
        return DOTween.To(() => slider.value, x => slider.value = x, to, duration);
    }

    /// <summary>
    /// Fills the experience bar from oldExp to newExp. Each time the bar fills before the maximum
    /// level, the level goes up: onLevelUp gets the new level and its level-up coins, and the bar
    /// restarts empty with the rest of the experience. onFinish tells whether any level was gained.
    /// </summary>
    public static void DoSliderLevelAndExp(this MonoBehaviour mono, Slider slider, Text txtLevel, float oldExp, float newExp, int level, Action<int, int> onLevelUp, Action<bool> onFinish)
    {
        mono.StartCoroutine(SliderLevelAndExp(slider, txtLevel, oldExp, newExp, level, onLevelUp, onFinish));
    }

    private static IEnumerator SliderLevelAndExp(Slider slider, Text txtLevel, float oldExp, float newExp, int level, Action<int, int> onLevelUp, Action<bool> onFinish)
    {
        bool levelUp = false;
        float from = oldExp;
        while (true)
        {
            int levelExp = MonoSingleton<ServerConfig>.Instance.ServerData.userLevel.GetLevelExp(level + 1);
            slider.maxValue = levelExp;
            if (level >= GameData.GetPlayerData().GetMaxLevel() || newExp < levelExp)
            {
                slider.DoSliderValueTween(from, Mathf.Min(newExp, levelExp));
                yield return new WaitForSeconds(0.5f);
                break;
            }
            slider.DoSliderValueTween(from, levelExp);
            yield return new WaitForSeconds(0.5f);
            level++;
            levelUp = true;
            newExp -= levelExp;
            from = 0f;
            txtLevel.text = level.ToString();
            if (onLevelUp != null)
            {
                onLevelUp(level, MonoSingleton<ServerConfig>.Instance.ServerData.userLevel.GetLevelUpCoin(level));
            }
        }
        if (onFinish != null)
        {
            onFinish(levelUp);
        }
    }

    /// <summary>
    /// Moves a UI element vertically, keeping x and z.
    /// </summary>
    public static void SetAnchoredPosition3D_Y(this Transform transform, float y)
    {
        RectTransform rect = (RectTransform)transform;
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
    }

    public static void SetHeight(this RectTransform rect, float height)
    {
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
    }
}
