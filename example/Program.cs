// The start: Unity is the host and is not rebuilt, so this program does the engine's part for the Opening scene and
// no more. It calls the start-up methods, creates the objects that the scene holds with their serialized fields set
// as Unity's loader would, runs frames, taps the text window through each line as a player would, and prints each
// line shown and the scene change.
using System;
using System.Reflection;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main()
    {
        Engine.Boot(typeof(Opening).Assembly);
        SceneManager.LoadScene("Opening");

        new GameObject("AudioController").AddComponent<AudioController>();
        new GameObject("CameraFade").AddComponent<CameraFade>();

        var textwindow = Inactive<UITextWindow>("TextWindow");
        var body = new GameObject("Body");
        body.transform.SetParent(textwindow.transform);
        var namelabel = Child<UILabel>(body, "Name");
        var textlabel = Child<UILabel>(body, "Text");
        Set(textwindow, "body", body);
        Set(textwindow, "namelabel", namelabel);
        Set(textwindow, "textlabel", textlabel);
        Set(textwindow, "face", Child<UI2DSprite>(body, "Face"));

        var toolbar = Inactive<UIToolBar>("ToolBar");
        Set(toolbar, "topbar", Child<UITopbar>(toolbar.gameObject, "Topbar"));
        Set(toolbar, "bottombar", Child<UIBottombar>(toolbar.gameObject, "Bottombar"));

        var opening = Inactive<Opening>("Opening");
        Set(opening, "toolbar", toolbar);
        Set(opening, "textwindow", textwindow);
        textwindow.gameObject.SetActive(true);
        toolbar.gameObject.SetActive(true);
        opening.gameObject.SetActive(true);

        string shown = null;
        bool done = Engine.RunUntil(() =>
        {
            if (textwindow.IsActive)
            {
                if (shown != textlabel.text)
                {
                    shown = textlabel.text;
                    Console.WriteLine("text: " + shown);
                }
                else if (Time.frameCount % 30 == 0)
                {
                    textwindow.OnTap();
                }
            }
            return SceneManager.GetActiveScene().name == "Stage01";
        }, 60 * 120);
        if (!done || Engine.Errors.Count > 0)
        {
            Console.WriteLine("the opening did not reach Stage01");
            return 1;
        }
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        return 0;
    }

    static T Inactive<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
