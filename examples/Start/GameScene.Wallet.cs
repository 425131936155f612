using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wallet area: the wallet (WalletWindowMenu2: three check-in tiers, six basic tiers, five work
/// tiers, the 14 tiers braleTecTixianData keeps), the older mini wallet (WalletWindowMenu), the
/// wallet history with its row prefab, the explanation window and the video tips window.
/// </summary>
public static partial class GameScene
{
    static partial void AddWalletWindows(Transform canvas, MenuManager menu)
    {
        // The wallet: the check-in tiers carry the check-in track rows (cash rule ids 1-3), the
        // work tiers the wallet levels of WorkSys/json/walletLevel that pay out.
        WalletWindowMenu2 wallet = menu.WalletWindow.AddComponent<WalletWindowMenu2>();
        Transform w = menu.WalletWindow.transform;
        wallet.lbCash = Kit.Text("lbCash", w);
        Tiers(w, "Signin", wallet.Signin_TixianButtons, wallet.Signin_TixianCash, new[] { 0.3f, 0.3f, 0.5f }, null);
        Tiers(w, "Basic", wallet.Basic_TixianButtons, wallet.Basic_TixianCash, new[] { 1f, 2f, 15f, 200f, 500f, 1000f }, null);
        Tiers(w, "Work", wallet.Work_TixianButtons, wallet.Work_TixianCash, new[] { 0.3f, 1f, 2f, 5f, 10f }, new[] { 3, 6, 10, 15, 20 });
        for (int i = 0; i < wallet.Signin_TixianButtons.Count; i++)
        {
            wallet_signinItem item = Kit.Child<wallet_signinItem>("signinItem", wallet.Signin_TixianButtons[i].transform);
            item.id = i + 1;
            item.lbDay = Kit.Text("lbDay", item.transform);
            item.BtnSignin = Kit.Go("BtnSignin", item.transform);
        }

        // The older wallet: tier 0 the next-day tier, 1 and 2 the new-player task tiers, 3 to 5
        // work tiers with their wallet levels, the last two plain tiers.
        WalletWindowMenu mini = menu.miniWalletWindow.AddComponent<WalletWindowMenu>();
        Transform m = menu.miniWalletWindow.transform;
        mini.lbCash = Kit.Text("lbCash", m);
        mini.SP_TixianCash.AddRange(new[] { 0.3f, 0.5f, 1f, 0.3f, 1f, 2f, 20f, 50f });
        Tiers(m, "Tixian", mini.TixianButtons, mini.TixianCash, new[] { 0.3f, 0.5f, 1f, 2f, 5f, 10f, 20f, 50f }, new[] { 0, 0, 0, 3, 6, 10, 0, 0 });

        walletDataWindow history = menu.walletDataWindow.AddComponent<walletDataWindow>();
        history.lbVersion = Kit.Text("lbVersion", menu.walletDataWindow.transform);
        history.walletDataView_Contect = Kit.Go("Content", menu.walletDataWindow.transform).transform;
        DataRow(Kit.Go("WalletDataItem", history.walletDataView_Contect));
        DataRow(Engine.NewPrefab("Prefabs/WalletDataItem"));

        walletVideoTipsWindow videoTips = menu.walletVideoTipsWindow.AddComponent<walletVideoTipsWindow>();
        videoTips.lbDescribe = Kit.Text("lbDescribe", menu.walletVideoTipsWindow.transform);
    }

    /// <summary>
    /// Tier buttons: lock, choice mark (with the wallet level when one is given), tip and amount
    /// label, as WalletWindow_TixianButton finds them.
    /// </summary>
    static void Tiers(Transform window, string name, List<Button> buttons, List<float> cash, float[] amounts, int[] levels)
    {
        for (int i = 0; i < amounts.Length; i++)
        {
            GameObject go = Kit.Go(name + i, window);
            buttons.Add(go.AddComponent<Button>());
            go.AddComponent<Image>();
            go.AddComponent<WalletWindow_TixianButton>();
            cash.Add(amounts[i]);
            Kit.Go("isLock", go.transform, false);
            GameObject choose = Kit.Go("isChoose", go.transform, false);
            if (levels != null && levels[i] > 0)
            {
                wk_WalletWindowChooseItem item = choose.AddComponent<wk_WalletWindowChooseItem>();
                item.level = levels[i];
                item.TipsBoxs = Kit.Go("TipsBoxs", choose.transform, false);
                item.lbLevel = Kit.Text("lbLevel", item.TipsBoxs.transform);
            }
            Kit.Go("ButtonTips", go.transform, false);
            Kit.Text("lbCash", Kit.Go("textBox", go.transform).transform);
        }
    }

    /// <summary>A wallet history row: type, amount and time.</summary>
    static void DataRow(GameObject row)
    {
        WalletDataItem item = row.AddComponent<WalletDataItem>();
        item.lbType = Kit.Text("lbType", row.transform);
        item.lbCash = Kit.Text("lbCash", row.transform);
        item.lbDataTime = Kit.Text("lbDataTime", row.transform);
    }
}
