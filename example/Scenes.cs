/*
 * Gives the scene manager a builder for each of the two scenes and registers six player prefabs by
 * resource path. Each builder makes objects with Make and its helpers, assigns them to the fields
 * of the game scripts, and wires buttons and other controls to panel methods. Many scripts reach
 * children by index, so the order of child names passed to Make, Btn and ShopItem is part of the
 * layout. In the first scene the menu starts visible and the other panels start hidden.
 */
using PathologicalGames;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes and its player prefabs in code, as Unity's scene and prefab files
/// would hold them: every child a script reaches, every inspector field and inspector-wired event.
/// Objects are named after the field that holds them.
/// </summary>
public static class Scenes
{
    public const string First = "GameLoder";

    public static void Register()
    {
        // The scene manager runs the builder registered under a scene's name when that scene is
        // loaded by name.
        UnityEngine.SceneManagement.SceneManager.builders[First] = BuildFirst;
        UnityEngine.SceneManagement.SceneManager.builders["Game"] = BuildGame;
        // Makes Player_2000 to Player_2005 under "Player/Player_<id>", the same path that
        // WaterShooty_MainPanel.ChangeSkin builds from the skin id.
        for (int id = 2000; id < 2006; id++)
        {
            GameObject player = Prefab("Player_" + id);
            player.AddComponent<PlayerCol>();
            Resources.prefabs["Player/Player_" + id] = player;
        }
    }

    private static void BuildFirst()
    {
        GameObject loader = new GameObject("GameLoder");
        // The UI root starts hidden. The loader keeps it in its UI field and puts it in the static
        // uiObj when it starts.
        Transform ui = Make("UI", loader.transform, false).transform;
        loader.AddComponent<WaterShooty_GameLoder>().UI = ui.gameObject;
        // DontDestory goes on the loader, the parent of the whole UI.
        loader.AddComponent<DontDestory>();

        WaterShooty_MainPanel main = Make("MainPanel", ui).AddComponent<WaterShooty_MainPanel>();
        // The coin counters of several panels are placed at local position (0, 900, 0). All other
        // labels stay at zero.
        main.cointCount = Label("cointCount", main.transform, new Vector3(0, 900, 0));
        main.signTip = Make("signTip", main.transform);
        Button startBtn = Btn("startBtn", main.transform);
        Button signBtn = Btn("signBtn", main.transform);
        Button skinBtn = Btn("skinBtn", main.transform);
        Button settingBtn = Btn("settingBtn", main.transform);
        Button commentBtn = Btn("commentBtn", main.transform);

        WaterShooty_GamePanel game = Make("GamePanel", ui, false).AddComponent<WaterShooty_GamePanel>();
        game.coinCount = Label("coinCount", game.transform, new Vector3(0, 900, 0));
        game.lvTxt = Label("lvTxt", game.transform);
        // The button's children are "icon" at index 0 and "mode" at index 1. The video and card
        // icons go under "mode", and cardCount sits under the card icon.
        game.invincibleBtn = Btn("invincibleBtn", game.transform, "icon", "mode");
        Make("videoIcon", game.invincibleBtn.transform.GetChild(1));
        game.cardCount = Label("cardCount", Make("cardIcon", game.invincibleBtn.transform.GetChild(1)).transform);
        game.pauseBtn = Btn("pauseBtn", game.transform);
        // The image is the fill child of the invincibleSld object, not a component of that object.
        game.invincibleSldImg = Make("invincibleSldImg", Make("invincibleSld", game.transform).transform).AddComponent<Image>();
        game.enemyHpTxts = Make("enemyHpTxts", game.transform).transform;
        game.pausePanel = Make("pausePanel", game.transform, false);
        game.bossTip = Make("bossTip", game.transform, false);
        game.bossTip.AddComponent<Image>();
        game.bossTip.AddComponent<BossTipCol>();
        game.invincibleTip = Make("invincibleTip", game.transform, false);

        WaterShooty_SignPanel sign = Make("SignPanel", ui, false).AddComponent<WaterShooty_SignPanel>();
        sign.coinCountTxt = Label("coinCountTxt", sign.transform, new Vector3(0, 900, 0));
        // Each of the seven days has children skin, coin, dayTxt and signed, at indexes 0 to 3 in
        // that order.
        sign.items = new Transform[7];
        Transform items = Make("items", sign.transform).transform;
        for (int i = 0; i < 7; i++)
        {
            sign.items[i] = Make("day" + (i + 1), items, true, "skin", "coin", "dayTxt", "signed").transform;
        }
        // The counter label becomes a fifth child, at index 4, of the seventh day only.
        sign.day7countTxt = Label("day7countTxt", sign.items[6]);
        sign.closeBtn = Btn("closeBtn", sign.transform);
        sign.signBtn = Btn("signBtn", sign.transform);
        sign.signByAdsBtn = Btn("signByAdsBtn", sign.transform);
        sign.imgDiamond = Make("imgDiamond", sign.transform, false);

        WaterShooty_SkinPanel shop = Make("SkinPanel", ui, false).AddComponent<WaterShooty_SkinPanel>();
        shop.coinCountTxt = Label("coinCountTxt", shop.transform);
        shop.gunListView = Make("gunListView", shop.transform);
        shop.weaponList = Make("weaponList", shop.gunListView.transform).transform;
        shop.skinListView = Make("skinListView", shop.transform);
        shop.skinList = Make("skinList", shop.skinListView.transform).transform;
        // Six gun entries and six skin entries, with itemId 0 to 5, each pointing back to the shop
        // panel.
        for (int i = 0; i < 6; i++)
        {
            WaterShooty_GunSkinItems gun = ShopItem("gun" + i, shop.weaponList).AddComponent<WaterShooty_GunSkinItems>();
            gun.itemId = i;
            gun.skinPanel = shop;
            // Index 2 of a ShopItem is the "daojishi" label, so daojishi and timeTxt are the same
            // object.
            gun.daojishi = gun.transform.GetChild(2).gameObject;
            gun.timeTxt = gun.daojishi.GetComponent<Text>();
            WaterShooty_PlayerSkinItems skin = ShopItem("skin" + i, shop.skinList).AddComponent<WaterShooty_PlayerSkinItems>();
            skin.itemId = i;
            skin.skinPanel = shop;
            skin.daojishi = skin.transform.GetChild(2).gameObject;
            skin.timeTxt = skin.daojishi.GetComponent<Text>();
        }
        shop.gunImg = Make("gunImg", shop.transform).AddComponent<Image>();
        shop.getSkinTip = Make("getSkinTip", shop.transform, false);
        shop.conditionTxt = Label("conditionTxt", shop.getSkinTip.transform);
        shop.priceTxt = Label("priceTxt", shop.getSkinTip.transform);
        shop.unlockBtn = Btn("unlockBtn", shop.getSkinTip.transform);
        shop.tryBtn = Btn("tryBtn", shop.getSkinTip.transform);
        // Both tab buttons have bg, label and selected at indexes 0 to 2.
        shop.weaponBtn = Btn("weaponBtn", shop.transform, "bg", "label", "selected");
        shop.skinBtn = Btn("skinBtn", shop.transform, "bg", "label", "selected");
        shop.closeBtn = Btn("closeBtn", shop.transform);

        WaterShooty_SettingPanel setting = Make("SettingPanel", ui, false).AddComponent<WaterShooty_SettingPanel>();
        setting.closeBtn = Btn("closeBtn", setting.transform);
        setting.icon = Make("icon", setting.transform).AddComponent<Image>();
        setting.nameInput = Make("nameInput", setting.transform).AddComponent<InputField>();
        setting.man = Make("man", setting.transform).AddComponent<Toggle>();
        setting.woman = Make("woman", setting.transform).AddComponent<Toggle>();
        setting.musicSld = Make("musicSld", setting.transform).AddComponent<Slider>();
        setting.soundSld = Make("soundSld", setting.transform).AddComponent<Slider>();
        // The new slider value is dropped, and the panel methods are called with no argument.
        setting.musicSld.onValueChanged.AddListener(v => setting.ChangeMusicValue());
        setting.soundSld.onValueChanged.AddListener(v => setting.ChangeSoundValue());
        // The two toggles form a group: turning one on turns the other off.
        setting.man.onValueChanged.AddListener(on =>
        {
            // Only a switch to on acts. Turning the other toggle off fires its listener with
            // false, which does nothing, so the two never loop.
            if (on)
            {
                setting.woman.isOn = false;
                setting.ChooseMale();
            }
        });
        setting.woman.onValueChanged.AddListener(on =>
        {
            if (on)
            {
                setting.man.isOn = false;
                setting.ChooseFemale();
            }
        });

        WaterShooty_CommentPanel comment = Make("CommentPanel", ui, false).AddComponent<WaterShooty_CommentPanel>();
        comment.commentBtn = Btn("commentBtn", comment.transform);
        comment.btnClose = Btn("btnClose", comment.transform);

        WaterShooty_FailPanel fail = Make("FailPanel", ui, false).AddComponent<WaterShooty_FailPanel>();
        fail.coinCountTxt = Label("coinCountTxt", fail.transform);
        fail.coinCountImg = Make("coinCountImg", fail.transform).transform;
        fail.coinCountImg.localPosition = new Vector3(0, 900, 0);
        fail.reStartBtn = Btn("reStartBtn", fail.transform);
        fail.getByAdsBtn = Btn("getByAdsBtn", fail.transform);
        fail.backBtn = Btn("backBtn", fail.transform);
        fail.getCoinImg = Make("getCoinImg", fail.transform, false).transform;
        fail.txtGetCoinCount = Label("txtGetCoinCount", fail.getCoinImg);
        // The fail panel gets the menu panel's GameObject, not its script.
        fail.mainPanel = main.gameObject;

        WaterShooty_RevivePanel revive = Make("RevivePanel", ui, false).AddComponent<WaterShooty_RevivePanel>();
        // Index 2 of the revive button is cardIcon, which holds the card counter label.
        revive.reviveBtn = Btn("reviveBtn", revive.transform, "label", "videoIcon", "cardIcon");
        revive.reviveCardTxt = Label("reviveCardTxt", revive.reviveBtn.transform.GetChild(2));
        revive.noReviveBtn = Btn("noReviveBtn", revive.transform);
        revive.reStartBtn = Btn("reStartBtn", revive.transform);
        revive.imgQuan = Make("imgQuan", revive.transform);
        revive.gamePanel = game.gameObject;
        revive.currentLvTxt = Label("currentLvTxt", revive.transform);
        revive.coinCountTxt = Label("coinCountTxt", revive.transform);
        revive.jinduTxt = Label("jinduTxt", revive.transform);

        WaterShooty_GetNewSkinPanel newSkin = Make("GetNewSkinPanel", ui, false).AddComponent<WaterShooty_GetNewSkinPanel>();
        newSkin.getNewBtn = Btn("getNewBtn", newSkin.transform);
        newSkin.giveUpBtn = Btn("giveUpBtn", newSkin.transform);
        newSkin.skinName = Label("skinName", newSkin.transform);
        newSkin.descriptionTxt = Label("descriptionTxt", newSkin.transform);
        newSkin.skinImg = Make("skinImg", newSkin.transform).AddComponent<Image>();
        // PassPanel is made hidden under the UI root, not under GetNewSkinPanel, and the new-skin
        // panel holds a reference to it.
        newSkin.passPanel = Make("PassPanel", ui, false);

        GameObject tips = Make("Tips", ui);
        // The tip text prefab is registered in a SpawnPool on the Tips object.
        GameObject tipTxt = Prefab("tipTxt");
        tipTxt.AddComponent<Text>();
        tipTxt.AddComponent<WaterShooty_UITipCol>();
        tips.AddComponent<SpawnPool>().prefabs.Add(tipTxt);

        // The menu's start button calls StartGameClick. The other four menu buttons only show
        // their panel.
        startBtn.onClick.AddListener(main.StartGameClick);
        signBtn.onClick.AddListener(() => sign.gameObject.SetActive(true));
        skinBtn.onClick.AddListener(() => shop.gameObject.SetActive(true));
        settingBtn.onClick.AddListener(() => setting.gameObject.SetActive(true));
        commentBtn.onClick.AddListener(() => comment.gameObject.SetActive(true));
    }

    private static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();

        PlayingCol playing = new GameObject("PlayingCol").AddComponent<PlayingCol>();
        playing.PlayerSkin = Make("PlayerSkin", playing.transform);
        // Makes guns named 1000 to 1005 and skins named 2000 to 2005, with only 1000 and 2000
        // shown. PlayerSkinPosCol parses every child name as an int, so each name must be a
        // number.
        for (int id = 1000; id < 1006; id++)
        {
            Make(id.ToString(), playing.PlayerSkin.transform, id == 1000);
            Make((id + 1000).ToString(), playing.PlayerSkin.transform, id == 1000);
        }
        playing.PlayerSkin.AddComponent<PlayerSkinPosCol>();

        // The boss is placed under a root named "Enemys", which PlayerCol looks up by name each
        // frame to find the nearest active enemy.
        GameObject boss = Make("Boss", new GameObject("Enemys").transform);
        boss.transform.localPosition = new Vector3(0, 0, 30);
        boss.tag = "Boss";
        boss.AddComponent<Collider>().size = 2;
        boss.AddComponent<BossCol>();

        new GameObject("ScenceLoad").AddComponent<WaterShooty_ScenceLoad>();
        // Because this object is in the scene, AudioManager.Instance finds it instead of making a
        // new one.
        new GameObject("AudioManager").AddComponent<AudioManager>();

        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        GameObject shouLei = Prefab("ShouLei");
        shouLei.AddComponent<Rigidbody>();
        shouLei.AddComponent<Collider>();
        shouLei.AddComponent<ShouLeiCol>();
        GameObject shuiZi = Prefab("ShuiZi");
        shuiZi.AddComponent<ShuiZiCol>();
        // The pool holds three prefabs: ShouLei with a Rigidbody, Collider and ShouLeiCol,
        // ShouLei_bao with no parts, and ShuiZi with ShuiZiCol.
        pool.prefabs.AddRange(new[] { shouLei, Prefab("ShouLei_bao"), shuiZi });
    }

    private static GameObject Make(string name, Transform parent, bool active = true, params string[] children)
    {
        GameObject go = new GameObject(name);
        // The active flag is set before parenting. Children made from the names are active and
        // keep the order of the names, which is their index order.
        go.SetActive(active);
        go.transform.SetParent(parent);
        foreach (string child in children)
        {
            Make(child, go.transform);
        }
        return go;
    }

    private static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.MakePrefab();
        return go;
    }

    private static Text Label(string name, Transform parent, Vector3 position = default)
    {
        Text text = Make(name, parent).AddComponent<Text>();
        // The default position is (0, 0, 0).
        text.transform.localPosition = position;
        return text;
    }

    private static Button Btn(string name, Transform parent, params string[] children)
    {
        return Make(name, parent, true, children).AddComponent<Button>();
    }

    // A shop entry: its icon, the "chosen" mark with the name, the countdown and the lock.
    private static GameObject ShopItem(string name, Transform list)
    {
        // "icon" is at index 0 and "chosen" at index 1. The name label goes under "chosen", and
        // the countdown and lock become indexes 2 and 3.
        GameObject item = Btn(name, list, "icon", "chosen").gameObject;
        Label("nameTxt", item.transform.GetChild(1));
        Label("daojishi", item.transform);
        Make("lock", item.transform);
        return item;
    }
}
