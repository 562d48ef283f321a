/*
 * Builds the shop-related scene objects for the example's levels: the player profile bars, the
 * currency shop menu with its product boxes, and the message box with its default content. It uses
 * the Scene helpers, imported with using static. Product creates each VirtualProduct under the
 * prefabs transform and takes its price from StorePrices. ProductBox then lays out a box for that
 * product inside a group and hands the product to it through a private field. Every position is
 * local to the parent transform passed in.
 */
using System.Collections.Generic;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Gui.Menus.Shop;
using OpenCity.Shop;
using OpenCity.Shop.VirtualProducts;
using UnityEngine;
using static OpenCity.Example.Scene;

namespace OpenCity.Example
{
    public static partial class Levels
    {
        /// <summary>
        /// The store's price list, as the app store holds it.
        /// </summary>
        public static readonly Dictionary<string, string> StorePrices = new Dictionary<string, string>
        {
            { "DOLLARS_SMALL", "$0.99" }, { "VC_PACK", "$1.99" }, { "NO_ADS_PACK", "$2.99" },
            { "PREMIUM_VC", "$9.99" }, { "PREMIUM_DOLLARS", "$4.99" }
        };

        /// <summary>
        /// Profile bars, the currency shop and the message box.
        /// </summary>
        private static void ShopParts(Transform gui, MenuManager menus, Menu title, Transform prefabs)
        {
            // The large bar hangs directly under gui, 4.5 units above its origin. Its texts and
            // button are spread along x from -7 to 7 inside it.
            PlayerProfileBar bar = Add<PlayerProfileBar>("PlayerProfileBar", gui, 0f, 4.5f);
            bar.TextXP = Text("TextXP", bar.transform, -7f, 0f);
            bar.TextMoney = Text("TextMoney", bar.transform, -4f, 0f);
            // VCRoot is an empty intermediate object, so TextVC sits at VCRoot's origin, which is
            // x -1 in the bar.
            bar.VCRoot = Obj("VCRoot", bar.transform, -1f, 0f).transform;
            bar.TextVC = Text("TextVC", bar.VCRoot);
            // The collider is 2 by 0.6, lower than the helper's default height of 0.8.
            bar.ButtonBuyCurrency = Button("ButtonBuyCurrency", bar.transform, 7f, 0f, 2f, 0.6f);
            bar.Title = SpriteRenderer("Title", bar.transform, 3f, 0f);

            // The small bar is parented to the title menu's transform rather than to gui, so its
            // offset of y -3 is measured from the menu.
            PlayerProfileBarSmall small = Add<PlayerProfileBarSmall>("PlayerProfileBarSmall", title.transform, 0f, -3f);
            small.LevelRoot = Obj("LevelRoot", small.transform, -3f, 0f).transform;
            // TextLevel sits at LevelRoot's origin, which is x -3 in the small bar.
            small.TextLevel = Text("TextLevel", small.LevelRoot);
            small.TextCoins = Text("TextCoins", small.transform, -1f, 0f);
            small.TextVC = Text("TextVCSmall", small.transform, 1f, 0f);
            // Both backgrounds start at the bar's origin with no sprite. Only their transforms are
            // kept.
            small.BackgroundSmall = SpriteRenderer("BackgroundSmall", small.transform).transform;
            small.BackgroundLarge = SpriteRenderer("BackgroundLarge", small.transform).transform;
            small.ButtonShop = Button("ButtonShop", small.transform, 4f, 0f, 2f, 0.6f);

            ShopMenu shop = Menu<ShopMenu>("ShopMenu", menus);
            shop.ButtonBack = Button("ButtonBack", shop.transform, -6f, -4f);
            shop.ButtonFreeVC = Button("ButtonFreeVC", shop.transform, 6f, -4f);
            // This sprite goes into a field of the menu rather than onto a renderer.
            shop.PlayerProfileBarSprite = Sprite("title_shop");
            // There are two groups of boxes. Each box's x is local to its group: the standard
            // group has -5, 0 and 5, and the premium group has -3 and 3.
            shop.BoxesStandard = Obj("BoxesStandard", shop.transform).transform;
            // Each product is created before its box, because ProductBox needs the finished
            // product to name the box and to store it.
            ProductBox(shop.BoxesStandard, -5f, Product(prefabs, "DOLLARS_SMALL", CurrencyType.Dollars, 1000, false));
            ProductBox(shop.BoxesStandard, 0f, Product(prefabs, "VC_PACK", CurrencyType.VC, 100, false));
            // This is the only product of the five with removesAds set.
            ProductBox(shop.BoxesStandard, 5f, Product(prefabs, "NO_ADS_PACK", CurrencyType.VC, 250, true));
            shop.BoxesPremium = Obj("BoxesPremium", shop.transform).transform;
            ProductBox(shop.BoxesPremium, -3f, Product(prefabs, "PREMIUM_VC", CurrencyType.VC, 1500, false));
            ProductBox(shop.BoxesPremium, 3f, Product(prefabs, "PREMIUM_DOLLARS", CurrencyType.Dollars, 10000, false));

            OpenCity.Gui.MessageBox.MessageBox box = Add<OpenCity.Gui.MessageBox.MessageBox>("MessageBox", gui);
            // Add takes only x and y, so the z offset of -3 is set afterwards.
            box.transform.localPosition = new Vector3(0f, 0f, -3f);
            box.Root = Obj("Root", box.transform);
            // Root's collider spans 20 by 12 units, far larger than any button laid out here.
            box.Root.AddComponent<BoxCollider>().size = new Vector3(20f, 12f, 0.1f);
            // Content sits one unit lower in z than Root. A ray cast along +z reaches lower z
            // first.
            box.ContentRoot = Obj("Content", box.Root.transform, 0f, 0f, -1f).transform;
            // The default content is built under prefabs, not inside the box, and is handed to the
            // box as its prefab.
            DefaultMessageBoxContent content = Add<DefaultMessageBoxContent>("DefaultMessageBoxContent", prefabs);
            content.Text = Text("TextMessageBox", content.transform, 0f, 1f);
            content.ButtonOK = Button("ButtonOK", content.transform, 0f, -1.5f);
            // Yes and No sit 1.5 units either side of the centre, level with OK.
            content.ButtonYes = Button("ButtonYes", content.transform, -1.5f, -1.5f);
            content.ButtonNo = Button("ButtonNo", content.transform, 1.5f, -1.5f);
            box.DefaultContentPrefab = content;
        }

        /// <summary>
        /// The id must be a key of StorePrices, or the lookup throws KeyNotFoundException. For
        /// example, "VC_PACK" gives an object named VC_PACK with the sprite "title_VC_PACK" and the
        /// price "$1.99".
        /// </summary>
        private static VirtualProduct Product(Transform prefabs, string id, CurrencyType currency, int amount, bool removesAds)
        {
            VirtualProduct product = Add<VirtualProduct>(id, prefabs);
            product.ID = id;
            product.SpriteTitle = Sprite("title_" + id);
            product.Price = StorePrices[id];
            product.Currency = currency;
            product.Amount = amount;
            product.RemovesAds = removesAds;
            return product;
        }

        /// <summary>
        /// The box is named "Box" plus the product ID, for example "BoxPREMIUM_VC", and sits at y 0
        /// in its group.
        /// </summary>
        private static void ProductBox(Transform parent, float x, VirtualProduct product)
        {
            ShopProductBox box = Add<ShopProductBox>("Box" + product.ID, parent, x, 0f);
            box.SpriteRendererBackground = SpriteRenderer("Background", box.transform, 0f, 0f, Sprite("box"));
            box.SpriteRendererTitle = SpriteRenderer("Title", box.transform, 0f, 1.5f);
            // The badge is created for every box, whatever the product's RemovesAds value.
            box.SpriteRendererRemoveAds = SpriteRenderer("RemoveAdsBadge", box.transform, 1.5f, 1.5f, Sprite("no_ads"));
            box.ButtonBuy = Button("ButtonBuy", box.transform, 0f, -1.5f);
            box.TextPrice = Text("TextPrice", box.transform, 0f, -0.5f);
            box.ContentRoot = Obj("Content", box.transform).transform;
            // The field name must match a private instance field of ShopProductBox exactly.
            // Otherwise GetField returns null and SetField throws NullReferenceException.
            SetField(box, "virtualProduct", product);
        }
    }
}
