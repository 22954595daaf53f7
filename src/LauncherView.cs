using System;
using DG.Tweening;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boot progress screen: a step label, a bar and a percentage. Made from its prefab on first
/// use unless the scene holds one, and kept across scene loads until the boot hides it.
/// </summary>
public class LauncherView : MonoBehaviour
{
    private static LauncherView sInstance;

    [SerializeField]
    private Text txtLabel;

    [SerializeField]
    private Text txtPercent;

    [SerializeField]
    private Slider sliderProgress;

    public static LauncherView Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>(UIType.LauncherView.Path));
                go.name = UIType.LauncherView.Name;
                // Awake registers the instance.
                go.GetOrAddComponent<LauncherView>();
            }
            return sInstance;
        }
    }

    private void Awake()
    {
        sInstance = this;
        DontDestroyOnLoad(transform.root.gameObject);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Shows the label at once and moves the bar to the percentage over the duration, then calls
    /// back.
    /// </summary>
    public static void SetProgress(string label, int percent, float duration = 0.2f, Action onComplete = null)
    {
        LauncherView view = Instance;
        view.txtLabel.text = label;
        DOTween.To(() => view.sliderProgress.value, x =>
        {
            view.sliderProgress.value = x;
            view.txtPercent.text = Mathf.RoundToInt(x * 100) + "%";
        }, percent / 100f, duration).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }
}
