using UnityEngine.UI;

namespace Pelvavik
{
    /// <summary>
    /// Which camera and canvas scaling a view is shown with. Only the camera kind is read.
    /// </summary>
    public class CanvansConfig
    {
        public static readonly CanvansConfig NORMAL_CANVANS_CONFIG = new CanvansConfig(CameraType.Normal, CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 0f);

        public static readonly CanvansConfig DIALOG_CANVANS_CONFIG = new CanvansConfig(CameraType.Dialog, CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 0f);

        public static readonly CanvansConfig OVERLAY_CANVANS_CONFIG = new CanvansConfig(CameraType.Overlay, CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 0f);

        public CanvansConfig(CameraType cameraType, CanvasScaler.ScreenMatchMode matchMode, float matchWidthOrHeight)
        {
            this.cameraType = cameraType;
        }

        public CameraType cameraType { get; private set; }
    }
}
