/*
 * A debug popup that shows the level and data config versions, prefixed "L-" and "D-", and a
 * toggle tied to LogUtil.isLogOn. OnEnter activates the object before the base enter runs, then
 * fills the texts. The toggle handler writes its state back to the global log switch. The object
 * is deactivated when the exit animation ends.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestInfoContext : BaseContext {
    public TestInfoContext() : base(UIType.TestInfoView) {
    }
}
public class TestInfoView : AnimateView
{
    [SerializeField] private Text levelVersion;
    [SerializeField] private Text dataVersion;

    [SerializeField] private Toggle log;

    private void InitUi()
    {
        levelVersion.text = "L-" + ConfigVersion.GetConfigVersion().GameConfigVersion;
        dataVersion.text = "D-" + ConfigVersion.GetConfigVersion().ServerConfigVersion;
        // Read again each time the popup opens, so the toggle shows the switch's current state.
        log.isOn = LogUtil.isLogOn;
    }

    public override void OnEnter(BaseContext context)
    {
        SetActive(true);
        base.OnEnter(context);
        InitUi();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void onToggleChanged()
    {
        LogUtil.isLogOn = log.isOn;
    }
}
