using System.Linq;
using System.Reflection;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new player's save and a fresh engine, then loads InGameScene through
/// the example with the lobby's choices it names.
/// </summary>
public abstract class SceneTest
{
    static readonly (FieldInfo field, object value)[] NewSave = typeof(Global).GetFields().Select(f => (f, f.GetValue(null))).ToArray();

    protected SceneTest()
    {
        Engine.Reset();
        foreach (var (field, value) in NewSave)
        {
            field.SetValue(null, value);
        }
        AdNetwork.HasFill = true;
    }

    protected static IngameManager Load(string stage = "1", string partner = "2")
    {
        Global.u_stage_select = stage;
        Global.u_char02_sel = partner;
        return InGameScene.Load();
    }

    /// <summary>The object at a path of child names below the root.</summary>
    protected static GameObject Find(GameObject root, string path) =>
        path.Split('/').Aggregate(root.transform, (node, name) => node.FindChild(name)).gameObject;

    protected static string Text(GameObject root, string path) => Find(root, path).GetComponent<Text>().text;

    protected static string Sprite(GameObject root, string path) => Find(root, path).GetComponent<Image>().sprite?.name;

    protected static int Count(string record) => Engine.Records.Count(r => r == record);

    /// <summary>Both bars emptied: the next frame ends the run.</summary>
    protected static void EndRun(IngameManager m)
    {
        m.healthBarSlider1.value = 0;
        m.healthBarSlider2.value = 0;
        InGameScene.Frames(1);
    }
}
