using UnityEngine;
/// <summary>
/// 关卡数据管理接口
/// </summary>
public interface ILevelDataHelper
{
    /// <summary>
    /// 获取关卡数量
    /// </summary>
    /// <returns></returns>
    int GetLevelCount();

    /// <summary>
    /// 删除关卡
    /// </summary>
    /// <param name="index"></param>
    void DeleteLevel(int index);

    /// <summary>
    /// 替换两关卡
    /// </summary>
    void ChangeLevelOrder(int index, int newValue);

    /// <summary>
    /// 存储数据接口
    /// </summary>
    void SaveLevelData();
}
