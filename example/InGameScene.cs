/*
 * Each part is made by one of two helpers. Node gives UI objects a RectTransform and a parent;
 * Course gives plain scene objects that start hidden. Load wires the results into the manager's
 * fields on the Player object and sends Awake only after all fields are filled. The manager it
 * returns is what Press, Release, Trigger and Collide act on, so Load has to run first. Every
 * GameObject made here joins the engine's object list, and Frames then drives the Update calls
 * through it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for InGameScene: builds the objects that IngameManager looks up, fills
/// its public fields, sends Awake, and hands on frames, button presses and contacts.
/// </summary>
public static class InGameScene
{
    public static IngameManager Load()
    {
        // The children are found later by name, for instance Program.Start reads StageTxt and
        // HellTxt with FindChild, so a renamed node is no longer found.
        var sub = Node("Sub_GUI", null);
        Node("StageBg", sub, typeof(Image));
        Node("StageTxt", sub, typeof(Text));
        Node("HellTxt", sub, typeof(Text));

        var final = Node("Final_GUI", null);
        // An inactive parent keeps its whole subtree out of Engine.Frame's Update pass, because
        // activeInHierarchy walks up through the parents.
        final.SetActive(false);
        // The result parts sit one level down, under a child named Canvas, so a lookup has to go
        // through it, as Program.Show does with FindChild("Canvas").
        var finalCanvas = Node("Canvas", final, typeof(Canvas));
        foreach (var name in new[] { "stageBg", "grade" })
        {
            Node(name, finalCanvas, typeof(Image));
        }
        foreach (var name in new[] { "stageTxt", "score", "CoinTxt" })
        {
            Node(name, finalCanvas, typeof(Text));
        }
        Node("Coinx2", finalCanvas);
        // The record marker starts hidden, and Program.Show prints "new record" only once it is
        // active.
        Node("newrecord", finalCanvas).SetActive(false);

        var pause = Node("Pause_GUI", null);
        pause.SetActive(false);
        var pauseCanvas = Node("Canvas", pause, typeof(Canvas));
        Node("stageBg", pauseCanvas, typeof(Image));
        Node("stageTxt", pauseCanvas, typeof(Text));

        var finish = Node("FinishGUI", null);
        finish.SetActive(false);
        Node("gameover", finish);
        Node("clear", finish);

        // The cut-in's parts rest where its slide-out ends.
        var fever = Node("FeverGUI", null);
        fever.SetActive(false);
        // Cut and Char start 1000 to the right and Fever starts 600 up.
        Node("Cut", fever).transform.localPosition = new Vector3(1000, 0, 0);
        Node("Char", fever, typeof(Image)).transform.localPosition = new Vector3(1000, 0, 0);
        Node("Fever", fever).transform.localPosition = new Vector3(0, 600, 0);

        // The backgrounds and courses are plain objects with an ordinary Transform, and each one
        // starts inactive.
        var stageBG = new GameObject("StageBG");
        foreach (var name in new[] { "BackGround1", "BackGround2", "BackGround3", "BackGround4", "BackGroundB" })
        {
            Course(name, stageBG);
        }
        var stageObj = new GameObject("StageObj");
        foreach (var name in new[] { "EasyStage", "NormalStage", "HardStage", "HellStage", "BonusStage" })
        {
            Course(name, stageObj);
        }

        // IngameManager and GPGS share this object, so a SendMessage to it reaches both
        // MonoBehaviours. Its position (-2, 1, 0) is also where Contact places things.
        var player = new GameObject("Player", typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(GPGS), typeof(IngameManager));
        player.transform.position = new Vector3(-2, 1, 0);
        Course("GasEffect", player);
        Course("FeverEffect", player);

        var manager = player.GetComponent<IngameManager>();
        manager.Player = player.GetComponent<Animator>();
        manager.Sub_GUI = sub;
        manager.Final_GUI = final;
        manager.Pause_GUI = pause;
        manager.FinishGUI = finish;
        manager.FeverGUI = fever;
        manager.StageBG = stageBG;
        manager.StageObj = stageObj;
        // The second and third arguments name a nested pair of children, for example
        // HealthBar1/BackBg1/Panel2.
        manager.healthBarSlider1 = HealthBar("HealthBar1", "BackBg1", "Panel2");
        manager.healthBarSlider2 = HealthBar("HealthBar2", "BackBg2", "Panel");
        manager.Hp1 = Node("Hp1", null, typeof(Canvas)).GetComponent<Canvas>();
        manager.Hp2 = Node("Hp2", null, typeof(Canvas)).GetComponent<Canvas>();
        // Hp1 at -1 sorts above Hp2 at -2.
        manager.Hp1.sortingOrder = -1;
        manager.Hp2.sortingOrder = -2;
        manager.rect1 = Plate("rect1", "Char01", new Vector3(0, 0, 0));
        manager.rect2 = Plate("rect2", "Char02", new Vector3(24, -17, 0));
        manager.BackBG1 = Node("BackBG1", null);
        // BackBG1 starts hidden while BackBG2 stays shown.
        manager.BackBG1.SetActive(false);
        manager.BackBG2 = Node("BackBG2", null);
        manager.Handle1 = Node("Handle1", null);
        manager.Handle2 = Node("Handle2", null);
        manager.TagBtn = Node("TagBtn", null, typeof(Button));
        manager.Item_Coin = Node("Item_Coin", null);
        manager.Text_score = Node("Text_score", null, typeof(Text)).GetComponent<Text>();
        manager.Text_Gold = Node("Text_Gold", null, typeof(Text)).GetComponent<Text>();
        manager.Text_Meter = Node("Text_Meter", null, typeof(Text)).GetComponent<Text>();
        manager.item3_count = Node("item3_count", null, typeof(Text)).GetComponent<Text>();
        manager.GB = Node("GB", null, typeof(GameButton)).GetComponent<GameButton>();
        manager.GB2 = Node("GB2", null, typeof(GameButton)).GetComponent<GameButton>();
        manager.Shuriken = new GameObject("Shuriken", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D));
        manager.Bgm = new GameObject("Bgm", typeof(AudioSource)).GetComponent<AudioSource>();
        // Ten empty clips are made, named "sound 0" to "sound 9", so an index from 0 to 9 finds
        // one. Nothing is loaded from files.
        manager.Sound = Enumerable.Range(0, 10).Select(i => new AudioClip { name = "sound " + i }).ToArray();
        manager.Speed = 5f;

        // Awake is sent last so that everything it reads is already assigned. The stub's
        // GameObject constructor never calls Awake on its own.
        player.SendMessage("Awake");
        return manager;
    }

    /// <summary>A UI object under the parent.</summary>
    static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        // Putting RectTransform in the list makes the stub's GameObject use it as the object's
        // transform.
        var node = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        // A null parent leaves the node at the root.
        node.transform.parent = parent?.transform;
        return node;
    }

    /// <summary>A scene object under the parent, hidden until the game shows it.</summary>
    static void Course(string name, GameObject parent)
    {
        var course = new GameObject(name);
        course.transform.parent = parent.transform;
        course.SetActive(false);
    }

    static Slider HealthBar(string name, string back, string panel)
    {
        // The Slider gets the three standard child areas and then the back object with the panel
        // inside it.
        var bar = Node(name, null, typeof(Slider));
        Node("Background", bar);
        Node("Fill Area", bar);
        Node("Handle Slide Area", bar);
        Node(panel, Node(back, bar));
        return bar.GetComponent<Slider>();
    }

    static RectTransform Plate(string name, string child, Vector3 position)
    {
        var plate = Node(name, null);
        plate.transform.localPosition = position;
        Node(child, plate, typeof(Image));
        // The cast holds because Node always gives the object a RectTransform as its transform.
        return (RectTransform)plate.transform;
    }

    public static void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// GameButton ignores the event data, and a press sets both of its flags until Release clears
    /// them.
    /// </summary>
    public static void Press(GameButton button) => button.OnPointerDown(new PointerEventData());

    public static void Release(GameButton button) => button.OnPointerUp(new PointerEventData());

    /// <summary>An object of that tag in the player's way, as a course would place it.</summary>
    static GameObject Contact(string tag)
    {
        // The tag is copied into the name as well. Collider2D is there so Trigger has a collider
        // to pass.
        var thing = new GameObject(tag, typeof(SpriteRenderer), typeof(Animator), typeof(Collider2D)) { tag = tag };
        thing.transform.position = new Vector3(-2, 1, 0);
        return thing;
    }

    public static GameObject Trigger(IngameManager manager, string tag)
    {
        var thing = Contact(tag);
        // The message needs exactly one parameter. A MonoBehaviour on the player with no matching
        // method is skipped.
        manager.gameObject.SendMessage("OnTriggerEnter2D", thing.GetComponent<Collider2D>());
        return thing;
    }

    public static GameObject Collide(IngameManager manager, string tag)
    {
        var thing = Contact(tag);
        // Unlike Trigger, which passes the collider, this passes the whole object wrapped in a
        // Collision2D.
        manager.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(thing));
        return thing;
    }
}
