// The host example: it plays Unity's part. It registers the scenes and prefabs (Scenes.cs), loads
// Start, then reads one command a line from stdin until the input ends or the game quits:
//   click NAME    pointer down, pointer up, then onClick, on the active object NAME
//   key NAME      that KeyCode pressed for one frame (Escape, F)
//   tilt X Y Z    the accelerometer
//   run SECONDS   runs frames
//   show          the scene, its texts, images, sounds, the drink and the camera feed
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Start");
        Host.Run(0.1f);
        string line;
        while (Host.running && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        switch (word[0])
        {
            case "click":
                Click(word[1]);
                break;
            case "key":
                Host.Press(Enum.Parse<KeyCode>(word[1]));
                Host.Frame();
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(word[1]), Number(word[2]), Number(word[3]));
                break;
            case "run":
                Host.Run(Number(word[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Click(string name)
    {
        var target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
        foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
        target.GetComponent<Button>()?.onClick.Invoke();
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var t in Object.FindObjectsOfType<Text>()) Console.WriteLine($"{t.name}: {t.text}");
        Console.WriteLine("images: " + string.Join(", ", Object.FindObjectsOfType<Image>()
            .Where(i => i.sprite != null).Select(i => $"{i.name} ({i.sprite.name})")));
        Console.WriteLine("sounds: " + string.Join(", ", Object.FindObjectsOfType<AudioSource>()
            .Where(s => s.isPlaying).Select(s => s.clip.name + (s.loop ? " (loop)" : ""))));
        var drink = Object.FindObjectOfType<Drink>();
        if (drink != null)
        {
            var line = drink.GetComponentsInChildren<DrinkLineHandl>()[0];
            var bubbles = drink.GetComponentsInChildren<ParticleSystem>();
            Console.WriteLine($"drink: {drink.name}, fill {drink.relativeSpace:F2}, empty {drink.isEmpty}, angle {drink.transform.eulerAngles.z:F0}, " +
                $"material {drink.GetComponent<SpriteRenderer>().material}, line {line.spRender.sprite}" +
                (bubbles.Length > 0 ? $", bubbles {(bubbles[0].isPlaying ? "playing" : "stopped")}" : ""));
            Console.WriteLine($"fruits: {Object.FindObjectsOfType<Thing>().Length} falling, {GameUI.Instance.ReturnList.Count} listed, score {GlobalStatsLib.GlobalStats.Scores}");
        }
        foreach (var feed in Object.FindObjectsOfType<RawImage>().Where(r => r.texture is WebCamTexture))
        {
            var cam = (WebCamTexture)feed.texture;
            Console.WriteLine($"{feed.name}: {cam.deviceName} {(cam.isPlaying ? "playing" : "stopped")}, angle {feed.transform.localEulerAngles.z:F0}, aspect {feed.GetComponent<AspectRatioFitter>().aspectRatio:F2}");
        }
    }
}
