// The host's part: builds in code the scene that Unity would load from the game's assets
// (../shared/scene.md), with blank placeholder art. The example and the tests load it from here.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every node is a fresh GameObject placed under its parent by Node. Game.Find, Game.Click and the
/// managers' FindChild calls reach nodes by these exact names and nesting, so renaming or moving a
/// node breaks those lookups.
/// </summary>
public static class Scene
{
    /// <summary>
    /// These shared component sets are passed to many nodes: animated nodes get an Animator and an
    /// AnimationController, and animated buttons also get a Button.
    /// </summary>
    static readonly Type[] animated = { typeof(Animator), typeof(AnimationController) };
    static readonly Type[] animatedButton = { typeof(Button), typeof(Animator), typeof(AnimationController) };
    /// <summary>
    /// Character builds one upper and one lower Costume for each of these four names, in this
    /// order.
    /// </summary>
    static readonly string[] limbs = { "LeftHand", "RightHand", "LeftLeg", "RightLeg" };

    /// <summary>Builds the scene under one root and returns that root.</summary>
    public static Transform Build()
    {
        // The root gets no RectTransform. Game.Path stops at the root's children, so every printed
        // path starts at a top-level name such as Canvas or GameManager.
        Transform root = Node(null, "Scene", false);
        Node(root, "Main Camera", false);
        // All managers share this one GameObject, so Game.Pointer and Game.Show reach them through
        // GetComponent on GameManager. FACEBOOK finds Canvas as this node's sibling under the
        // root.
        Transform gm = Node(root, "GameManager", false, typeof(GlobalVariable), typeof(GraveyardManager), typeof(AudioManager),
            typeof(CameraManager), typeof(DebugManager), typeof(GameplayManager), typeof(BuffManager), typeof(DuetManager),
            typeof(CostumeManager), typeof(EquipmentManager), typeof(MarketingManager), typeof(PowerUpManager),
            typeof(FansMailManager), typeof(GenreManager), typeof(MenuManager), typeof(AlertManager), typeof(DailyGiftManager),
            typeof(PhoneCallManager), typeof(RateManager), typeof(TutorialManager), typeof(LoginManager), typeof(FACEBOOK),
            typeof(AdmobExec));
        Node(gm, "BGM", false, typeof(AudioSource));
        Node(gm, "SFX", false, typeof(AudioSource));

        Transform canvas = UI(root, "Canvas");
        // PanelTap itself stays active, because Game.Pointer refuses any press while it is not
        // active in the hierarchy; only its ImageHold child starts hidden.
        Off(UI(UI(canvas, "PanelTap", typeof(Button)), "ImageHold"));
        Transform progress = UI(canvas, "PanelProgress", animated);
        UI(progress, "TextProgressTime", typeof(Text));
        UI(progress, "ProgressReal");
        Transform concert = UI(canvas, "PanelConcert");
        UI(concert, "ButtonConcert", animatedButton);
        UI(concert, "TextProgressDuet", typeof(Text));
        UI(concert, "TextMoneyConcert", typeof(Text));
        // The coffee offer waits off screen, where GameplayManager puts it back.
        Transform coffee = UI(canvas, "PanelCoffee");
        // A child left at the panel's centre, such as ButtonCoffee, also sits at x -400. That is
        // exactly the bound at which Game.Click refuses a press, so the offer can't be tapped
        // until the panel moves in.
        coffee.localPosition = new Vector2(-400, 0);
        UI(coffee, "ButtonCoffee", typeof(Button));
        UI(UI(canvas, "PanelFacebookShare", animated), "ButtonFacebookShare", typeof(Button));
        UI(UI(canvas, "PanelDailyGift", animated), "ButtonDailyGift", typeof(Button));
        UI(UI(canvas, "PanelPhoneCall", animated), "ButtonPhoneCall", typeof(Button));
        Transform top = UI(canvas, "PanelAnimationTop");
        UI(top, "Coin", typeof(Animator));
        UI(top, "Diamond", typeof(Animator));
        UI(UI(top, "Firework", typeof(Animator)), "Text", typeof(Text));
        Transform diamond = UI(canvas, "PanelDiamond");
        UI(diamond, "TextDiamondTotal", typeof(Text));
        UI(diamond, "ButtonPlusDiamond", typeof(Button));
        Transform money = UI(canvas, "PanelMoney");
        UI(money, "TextMoneyTotal", typeof(Text));
        UI(money, "TextMoneyIncrement", typeof(Text));
        Off(UI(canvas, "PanelBlack"));
        // Off returns its argument, so a panel can be hidden and filled in one chain. Game.Show
        // skips every child of a hidden panel, because its Texts walk stops at any node that is
        // not activeSelf.
        Transform alert = Off(UI(canvas, "PanelAlert", animated));
        Texts(alert, "TextTitle", "TextContent");
        Buttons(alert, "ButtonYes", "ButtonNo");
        Transform buff = UI(canvas, "PanelBuff");
        // The three buff slots match the three buff sprites that Art gives BuffManager.
        for (int i = 1; i <= 3; i++)
        {
            Texts(UI(buff, "ButtonBuff" + i, typeof(Image)), "TextTime", "Text");
        }
        Transform menu = UI(canvas, "PanelMenu");
        UI(UI(menu, "ButtonFansMail", typeof(Button)), "Alert");
        Buttons(menu, "ButtonEquipment", "ButtonMarketing", "ButtonPowerUp", "ButtonWardrobe");
        MenuDetail(Off(UI(canvas, "PanelMenuDetail", animated)));
        // UI returns the new child, so genres is ContentGenre inside the hidden PanelGenre, not
        // the panel itself.
        Transform genres = UI(Off(UI(canvas, "PanelGenre", animated)), "ContentGenre");
        // The genres are named 1 to 6 and each has three stars. For example, the second star of
        // genre 3 is Canvas/PanelGenre/ContentGenre/3/Star/2/Star.
        for (int i = 1; i <= 6; i++)
        {
            Transform genre = UI(genres, "" + i, typeof(Button));
            UI(genre, "TextRate", typeof(Text));
            Transform stars = UI(genre, "Star");
            for (int s = 1; s <= 3; s++)
            {
                UI(UI(stars, "" + s), "Star", typeof(Image));
            }
        }
        Transform duet = UI(canvas, "PanelDuet");
        UI(duet, "TextDuet", typeof(Animator));
        // Only Black1 holds its Image in a child; Black2 to Black4 carry the Image themselves.
        UI(UI(duet, "Black1"), "Image", typeof(Image));
        for (int i = 2; i <= 4; i++)
        {
            UI(duet, "Black" + i, typeof(Image));
        }
        Texts(Off(UI(canvas, "PanelDebug", animated)), "Text");
        Transform gift = Off(UI(canvas, "PanelAlertDailyGift", animated));
        Texts(gift, "TextMoney");
        Buttons(gift, "ButtonYes", "ButtonNo");
        Transform call = Off(UI(canvas, "PanelAlertPhoneCall", animated));
        Texts(call, "TextContent");
        for (int i = 1; i <= 3; i++)
        {
            // The Button in each bonus panel also carries an Image. Art makes PanelBonus1 a
            // tutorial pointer target.
            UI(UI(call, "PanelBonus" + i, animated), "Button", typeof(Button), typeof(Image));
        }
        // Only ButtonYes is offset, to (120, -150) from the call panel's centre; ButtonNo stays at
        // the centre.
        UI(call, "ButtonYes", animatedButton).localPosition = new Vector2(120, -150);
        UI(call, "ButtonNo", animatedButton);
        Transform rate = Off(UI(canvas, "PanelRate", animated));
        Transform rateStars = UI(rate, "Star");
        for (int i = 1; i <= 5; i++)
        {
            UI(UI(rateStars, "" + i, typeof(Button)), "Star", typeof(Image));
        }
        UI(rate, "ButtonOk", animatedButton);
        Texts(rate, "TextRate");
        Transform tutorial = Off(UI(canvas, "PanelTutorial"));
        Buttons(tutorial, "Bg");
        UI(tutorial, "Pointer");
        UI(tutorial, "Image");
        Texts(UI(tutorial, "PanelText"), "TextContent");
        Transform login = UI(canvas, "PanelLogin");
        Texts(login, "TextContent");
        // The login panel starts visible with its retry button hidden.
        Off(UI(login, "ButtonRetry", animatedButton));

        Transform gameplay = Node(root, "Gameplay", false);
        Node(gameplay, "Notes", false);
        // Character returns the Sprite child, not the node passed in.
        Character(Node(gameplay, "Character", false, animated));
        Transform side = Node(gameplay, "CharacterSide", false, animated);
        side.localScale = new Vector3(0, 0.6f, 1);
        // Because Character returns Sprite, Head and its Nude renderer go under
        // CharacterSide/Sprite, not CharacterSide.
        Node(Node(Character(side), "Head", false), "Nude", false, typeof(SpriteRenderer));
        Transform fx = Node(gameplay, "FX", false);
        Off(Node(fx, "BgFx", false));
        Off(Node(fx, "FrontFx", false));
        Transform property = Node(gameplay, "Property", false);
        // The property slots are named 1 to 19, each with a SpriteRenderer.
        for (int i = 1; i <= 19; i++)
        {
            Node(property, "" + i, false, typeof(SpriteRenderer));
        }
        // The Graveyard starts with one hidden Note. A Note hands itself back here through
        // GraveyardManager.AddGraveyardNote once its second is up.
        Off(Node(Node(gameplay, "Graveyard", false), "Note", false, typeof(Note)));

        // Art runs last because it finds its pointer targets by name among the nodes built above.
        Art(gm.gameObject, canvas);
        return root;
    }

    /// <summary>
    /// Panel 1 is the fan mail view with its own yes, no and progress bar. Panels 2 to 5 are
    /// scrolling lists of rows.
    /// </summary>
    static void MenuDetail(Transform detail)
    {
        Buttons(detail, "ButtonClose");
        Transform mail = UI(detail, "1");
        Texts(mail, "TextTitle");
        UI(mail, "TextContent", typeof(Text), typeof(Outline));
        Buttons(mail, "ButtonYes", "ButtonNo");
        UI(UI(mail, "PanelProgress"), "ProgressReal");
        // rows[panel - 2] gives each list's length: panel 2 has 19 rows, panel 3 has 14, panel 4
        // has 3 and panel 5 has 5.
        int[] rows = { 19, 14, 3, 5 };
        for (int panel = 2; panel <= 5; panel++)
        {
            Transform content = UI(UI(UI(UI(detail, "" + panel), "Scroll View"), "Viewport"), "Content");
            for (int i = 1; i <= rows[panel - 2]; i++)
            {
                Transform row = UI(content, "" + i);
                Transform buy = UI(row, "ButtonBuy", typeof(Button));
                UI(row, "Image", typeof(Image));
                // Panel 5 rows add a button label, a price and ImageUnused. Panel 4 rows keep only
                // ButtonBuy and Image.
                if (panel == 5)
                {
                    Texts(buy, "Text");
                    Texts(row, "TextPrice");
                    UI(row, "ImageUnused");
                }
                else if (panel != 4)
                {
                    // TextLocked is created active, so Game.Click refuses the ButtonBuy of every
                    // row in panels 2 and 3 until something hides it.
                    UI(row, "TextLocked");
                    Texts(row, "TextLevel", "TextTitle", "TextPrice", "TextValue");
                    if (panel == 2)
                    {
                        UI(UI(row, "PanelProgress"), "ProgressReal");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds Sprite with a Body costume, plus an upper Costume and a Lower/Costume for each limb.
    /// It returns Sprite so the caller can hang more parts on it.
    /// </summary>
    static Transform Character(Transform character)
    {
        Transform sprite = Node(character, "Sprite", false);
        Node(Node(sprite, "Body", false), "Costume", false, typeof(SpriteRenderer));
        foreach (string limb in limbs)
        {
            Transform part = Node(sprite, limb, false);
            Node(part, "Costume", false, typeof(SpriteRenderer));
            Node(Node(part, "Lower", false), "Costume", false, typeof(SpriteRenderer));
        }
        return sprite;
    }

    /// <summary>Blank placeholder art, and the objects the tutorial pointer steps point at.</summary>
    static void Art(GameObject gm, Transform canvas)
    {
        AudioManager audio = gm.GetComponent<AudioManager>();
        audio.audioTap = Clips("tap", 3);
        audio.audioGenre = Clips("genre", 7);
        // The chained assignment puts one AudioClip object into every single-sound slot, so all
        // these fields refer to the same clip.
        audio.audioTapHit = audio.audioButtonHit = audio.audioBuy = audio.audioMoney = audio.audioUnlucky = audio.audioRing =
            audio.audioWhistle = audio.audioCoffee = audio.audioOkay = audio.audioNo = new AudioClip { name = "clip" };
        CostumeManager costume = gm.GetComponent<CostumeManager>();
        // Each costume part gets five sprites, named for example head0 to head4 by Sprites.
        costume.head = Sprites("head", 5);
        costume.body = Sprites("body", 5);
        costume.upperHandLeft = Sprites("upperHandLeft", 5);
        costume.lowerHandLeft = Sprites("lowerHandLeft", 5);
        costume.upperHandRight = Sprites("upperHandRight", 5);
        costume.lowerhandRight = Sprites("lowerHandRight", 5);
        costume.upperLegleft = Sprites("upperLegLeft", 5);
        costume.lowerLegLeft = Sprites("lowerLegLeft", 5);
        costume.upperLegRight = Sprites("upperLegRight", 5);
        costume.lowerLegRight = Sprites("lowerLegRight", 5);
        EquipmentManager equipment = gm.GetComponent<EquipmentManager>();
        // Icons and property sprites come in 57 each, indexed from 0 to 56.
        equipment.spriteIcon = Sprites("icon", 57);
        equipment.spriteProperty = Sprites("property", 57);
        gm.GetComponent<BuffManager>().buffSprite = Sprites("buff", 3);
        gm.GetComponent<PhoneCallManager>().phoneRewardSprite = Sprites("reward", 4);

        Transform detail = canvas.FindChild("PanelMenuDetail");
        Transform menu = canvas.FindChild("PanelMenu");
        Transform close = detail.FindChild("ButtonClose");
        Transform concert = canvas.FindChild("PanelConcert").FindChild("ButtonConcert");
        Transform tap = canvas.FindChild("PanelTap");
        Transform call = canvas.FindChild("PanelAlertPhoneCall");
        // The 19 pointer steps run in order. The equipment, marketing and power-up runs each go
        // menu button, a row's ButtonBuy, close, concert, tap. The phone call, first bonus and no
        // step comes between marketing and power-up, and the diamond plus button comes last.
        gm.GetComponent<TutorialManager>().pointerPosition = new Transform[] {
            menu.FindChild("ButtonEquipment"), Row(detail, 2, 1), close, concert, tap,
            menu.FindChild("ButtonMarketing"), Row(detail, 3, 1), close, concert, tap,
            canvas.FindChild("PanelPhoneCall").FindChild("ButtonPhoneCall"), call.FindChild("PanelBonus1"), call.FindChild("ButtonNo"),
            menu.FindChild("ButtonPowerUp"), Row(detail, 4, 3), close, concert, tap,
            canvas.FindChild("PanelDiamond").FindChild("ButtonPlusDiamond")
        };
    }

    /// <summary>
    /// Follows the path MenuDetail builds. For example, Row(detail, 4, 3) is 4/Scroll
    /// View/Viewport/Content/3/ButtonBuy.
    /// </summary>
    static Transform Row(Transform detail, int panel, int row)
    {
        return detail.FindChild("" + panel).FindChild("Scroll View").FindChild("Viewport").FindChild("Content").FindChild("" + row).FindChild("ButtonBuy");
    }

    /// <summary>
    /// Names run from name0 to name(count - 1); a count of 0 gives an empty array.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
        return clips;
    }

    /// <summary>
    /// The requested types follow a leading slot, which holds RectTransform for UI nodes and null
    /// for the others.
    /// </summary>
    static Transform Node(Transform parent, string name, bool ui, params Type[] types)
    {
        Type[] all = new Type[types.Length + 1];
        all[0] = ui ? typeof(RectTransform) : null;
        types.CopyTo(all, 1);
        Transform transform = new GameObject(name, all).transform;
        // A new node sits at its parent's centre, wherever the parent has been moved.
        transform.SetParent(parent);
        transform.localPosition = new Vector3(0, 0, 0);
        return transform;
    }

    static Transform UI(Transform parent, string name, params Type[] types)
    {
        return Node(parent, name, true, types);
    }

    /// <summary>
    /// Returns the same transform so hiding can sit inside a building chain.
    /// </summary>
    static Transform Off(Transform transform)
    {
        transform.gameObject.SetActive(false);
        return transform;
    }

    /// <summary>
    /// Each name becomes its own UI child carrying a Text; Buttons does the same with a Button.
    /// </summary>
    static void Texts(Transform parent, params string[] names)
    {
        foreach (string name in names) UI(parent, name, typeof(Text));
    }

    static void Buttons(Transform parent, params string[] names)
    {
        foreach (string name in names) UI(parent, name, typeof(Button));
    }
}
