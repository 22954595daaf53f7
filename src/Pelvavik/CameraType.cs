namespace Pelvavik
{
    /// <summary>
    /// 相机类型
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// Shares its name with UnityEngine.CameraType; inside Pelvavik this one takes precedence.
        /// </summary>
        Normal, //普通
        Dialog, //对话框
        Overlay, //覆盖
    }
}
