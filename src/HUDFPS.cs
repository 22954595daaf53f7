using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    [SerializeField]
    GUISkin skin;

    public float updateInterval = 0.5f;
    float accum   = 0; // FPS accumulated over the interval
    int   frames  = 0; // Frames drawn over the interval
    float timeleft;    // Left time for current interval
    float fps;

    Rect rect = new Rect(10, 10, 100, 100);

    void Start()
    {
        timeleft = updateInterval;
    }

    /// <summary>
    /// Averages per-frame FPS values scaled by timeScale over each interval. Example: 30 frames of
    /// 0.0167 s give about 60.
    /// </summary>
    void Update()
    {
        // A paused game (timeScale 0) has a deltaTime of zero: such a frame is not counted.
        if (Time.deltaTime <= 0) return;
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if( timeleft <= 0.0 )
        {
            fps = accum/frames;
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }

    void OnGUI()
    {
        string strFps = string.Format("FPS:{0:F2} ", fps );
        GUI.skin = skin;

        GUI.Button( rect, strFps );
    }
}
