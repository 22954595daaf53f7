/*
 * Registers debug console commands in Awake: showing ads, setting values stored under slot keys in
 * HPrefs, adding a challenge attempt, and changing coins. Each command has a name, a handler that
 * takes a string argument array, and help text.
 */
using UnityEngine;

public class ConsoleCommandInit : MonoBehaviour
{
    private void Awake()
    {
        Console.AddCommand("ad", AdsManager.HandleCommand, "展示广告,参数1表示类型 bri 参数2表示方法 sli");
        Console.AddCommand("changeIntervalLevel", new Console.MethodDelegate((args) =>
        {
            // Expects an integer as the first argument and stores it as is under the interval key.
            HPrefs.SetValue("KEY_SLOT_LEVEL_INTERVAL", int.Parse(args[0]));
        }), "修改出现老虎机的关卡间隔");
        Console.AddCommand("addSlotCount", new Console.MethodDelegate((args) =>
        {
            // Ignores its arguments and adds one to the stored count.
            HPrefs.SetValue("KEY_SLOT_COUNT", HPrefs.GetValue<int>("KEY_SLOT_COUNT") + 1);
        }), "增加一次老虎机机会");
        Console.AddCommand("addChallengeCount", new Console.MethodDelegate((args) =>
        {
            // Saves after the increment, so the saved count includes the new attempt.
            ChallengeController.LevelData.countByToDay++;
            ChallengeController.LevelData.Save();
        }), "增加一次挑战机会");
        Console.AddCommand("addcoin", AddCoinCommand, "修改金币 参数 增加金币数(±)");
    }

    private void AddCoinCommand(string[] args)
    {
        if (args.Length <= 0)
        {
            Console.OutputError("参数错误");
            return;
        }

        int coinNumber;
        // Negative values remove coins. The console closes only after a valid number. On bad input
        // it stays open and shows the error.
        if (int.TryParse(args[0], out coinNumber))
        {
            GameData.GetPlayerData().AddCoin(coinNumber, enCoinChangeType.shop);
            //这里根据参数判定增加还是减少
            Console.SetOpen(false);
        }
        else
        {
            Console.OutputError("参数错误");
        }
    }
}
