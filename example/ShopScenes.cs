/*
 * Builds the story and arcade shop scenes from one routine, whose mode decides the racks' and
 * weapon items' mode and whether the exit portal moves on in arcade. The scene holds a shop
 * trigger with its welcome dialogue, three arsenal racks, three basic items and one weapon item
 * for each GunNames id from 1 up, plus an exit portal to scene "2". The rack array is shared:
 * LevelGame and every weapon item hold the same three racks. ShopItem fills the fields that both
 * item scripts name alike, and the caller sets the rest.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shops, "center shop" (story) and "arcade_shop": the basics, shop_controller with its dialogue,
/// the basic items, the weapon items, the arsenal racks and the exit portal.
/// </summary>
public static partial class Scenes
{
    // Weapon items sell ids 1..5 (GunNames); ammo, low mark and prices per id.
    static readonly int[] shopAmmo = { 0, 40, 300, 40, 10, 15 };
    /// <summary>
    /// These arrays are indexed by weapon id, with index 0 unused, so id 3 sells 40 rounds, low
    /// mark 8, for 700 coins and 1 cristal; GunNames must not be longer than these arrays.
    /// </summary>
    static readonly int[] shopLow = { 0, 8, 50, 8, 3, 4 };
    static readonly int[] shopCoins = { 0, 300, 500, 700, 900, 1200 };
    static readonly int[] shopCristals = { 0, 0, 1, 1, 2, 2 };

    static void Shop(GameManager.gameMode mode)
    {
        bool arcade = mode == GameManager.gameMode.ARCADE;
        // The level basics sit 2.5 units lower in the shop scene.
        LevelBasics(mode, false).transform.position = new Vector3(0, -2.5f, 0);
        LevelGame.notSaveThisSceneName = true;
        Add<AchievementsController>("AchievementsController");

        shop_controller shop = Add<shop_controller>("shop");
        shop.playerLayer = Mask("PlayerLayer");
        // The shop's area is a 9 by 4 box around its object.
        Coll<BoxCollider2D>(shop.gameObject, true, 0).size = new Vector2(9, 4);
        shop.dialogue = Panel("dialogue", shop.transform);
        UiText("txt", shop.dialogue);
        shop.txt_welcome_in = new TextAsset("Welcome! Step on an item and press E to buy it.");
        shop.txt_welcome_pt = new TextAsset("Bem-vindo! Pise num item e aperte E para comprar.");

        arsenal[] racks = new arsenal[3];
        for (int i = 0; i < racks.Length; i++)
        {
            arsenal rack = racks[i] = Add<arsenal>("arsenal" + i, shop.transform);
            rack.transform.position = new Vector3(2 + i, -1, 0);
            // The game mode is cast by its number into the rack's own enum, so both enums must
            // keep the same order.
            rack.mode = (arsenal.gameMode)mode;
            rack.idArsenal = i;
            rack.gameObject.AddComponent<SpriteRenderer>();
            rack._sprite = Spr("weapon", rack.transform);
            rack.spriteWeapon = GunSprites("");
            Add<AudioSource>("audioCollect", rack.transform);
            Coll<BoxCollider2D>(rack.gameObject, true, 0.5f);
        }
        // Racks stand at x 2, 3 and 4 with ids 0 to 2; this same array is later handed to every
        // weapon item.
        LevelGame._arsenal = racks;

        // Basic items take counter slots x -3, -2 and -1, left of the weapon items.
        basic_item_controller extra = ShopItem<basic_item_controller>(shop, -3, "EXTRA LIFE: +1 max life.", "VIDA EXTRA: +1 vida maxima.");
        extra.type = basic_item_controller.itemType.EXTRA_LIFE;
        extra.qntItem = 1; extra.coinsPrice = 300; extra.cristalPrice = 1;
        basic_item_controller life = ShopItem<basic_item_controller>(shop, -2, "LIFE: +2 life.", "VIDA: +2 de vida.");
        life.type = basic_item_controller.itemType.LIFE;
        life.qntItem = 3; life.coinsPrice = 100;
        basic_item_controller ammo = ShopItem<basic_item_controller>(shop, -1, "AMMO: a clip for your gun.", "MUNICAO: um pente para sua arma.");
        ammo.type = basic_item_controller.itemType.MUNICAO;
        ammo.qntItem = 3; ammo.coinsPrice = 80;
        foreach (basic_item_controller b in new[] { extra, life, ammo })
        {
            b.soundEffect = b.gameObject.AddComponent<AudioSource>();
            b.itemTextEffect = LevelPrefabs["textBasic"];
        }

        for (int id = 1; id < GunNames.Length; id++)
        {
            string name = GunNames[id].ToUpper();
            // Weapon id n sits at x n - 1, so ids 1 to 5 fill slots 0 to 4.
            weapon_item_controller w = ShopItem<weapon_item_controller>(shop, id - 1, name + ": buy it to carry it.", name + ": compre para carregar.");
            w.mode = (weapon_item_controller.gameMode)mode;
            w.id = id;
            w.ammo = shopAmmo[id];
            w.lowBullet = shopLow[id];
            w.audioWeapon = w.gameObject.AddComponent<AudioSource>();
            w._arsenal = racks;
            w.coinsPrice = shopCoins[id];
            w.cristalPrice = shopCristals[id];
            w.achievement = true;
            // The Steam achievement id is the gun's name followed by "_achievement".
            w.steamAchiveID = GunNames[id] + "_achievement";
        }

        portalFinalLevel exit = Add<portalFinalLevel>("exit");
        exit.transform.position = new Vector3(-3, -1, 0);
        Coll<CircleCollider2D>(exit.gameObject, true, 0.3f);
        exit.gameObject.AddComponent<SpriteRenderer>();
        // In the arcade shop the exit also marks the move to the next arcade level.
        exit.shopLevelName = "2";
        exit.arcadeNextLevel = arcade;
    }

    /// <summary>An item on the shop's counter (y 1) with its price canvas and texts; the fields have
    /// the same names on both item scripts.</summary>
    static T ShopItem<T>(shop_controller shop, float x, string ing, string pt) where T : MonoBehaviour
    {
        T item = Add<T>(typeof(T).Name, shop.transform);
        item.transform.position = new Vector3(x, 1, 0);
        item.gameObject.AddComponent<SpriteRenderer>();
        Coll<BoxCollider2D>(item.gameObject, true, 0.5f);
        RectTransform canvas = Panel("canvas", item.transform);
        // Dynamic binding lets one helper fill same-named fields on either item type; a missing
        // field throws at run time rather than at compile time.
        dynamic d = item;
        d.canvas = canvas;
        d.txtCoins = UiText("txtCoins", canvas);
        d.txtCristals = UiText("txtCristals", canvas);
        d.txt_item_in = new TextAsset(ing);
        d.txt_item_pt = new TextAsset(pt);
        d.txt_notHaveCash_in = new TextAsset("You don't have enough cash.");
        d.txt_notHaveCash_pt = new TextAsset("Voce nao tem dinheiro suficiente.");
        d.txt_iNotHaveThisItem_in = new TextAsset("Sold out.");
        d.txt_iNotHaveThisItem_pt = new TextAsset("Esgotado.");
        return item;
    }
}
