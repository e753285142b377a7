using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: does Unity's part. It loads the main menu, then reads lines of "frames keys..." (KeyCode names)
// from standard input, holds those keys for that many frames and prints what a screen would show.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load(0);
        Print();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var keys = new KeyCode[Math.Max(words.Length - 1, 0)];
            if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 0
                || !words.Skip(1).Select((word, i) => Enum.TryParse(word, out keys[i]) && Enum.IsDefined(keys[i])).All(ok => ok))
            {
                Console.WriteLine("cannot read: " + line);
                continue;
            }
            for (int i = 0; i < frames && !Host.quit; i++)
                Host.Frame(keys);
            Print();
        }
    }

    // the boss's state that is switched on
    public static BossState State(SummonerBoss boss) => new BossState[] { boss.waiting, boss.attacking, boss.summoning, boss.regenerating }.FirstOrDefault(s => s.enabled);

    // every active sprite and UI element, with what a player reads off it
    static void Print()
    {
        var camera = Object.FindAnyObjectByType<CameraFollow>();
        Console.WriteLine($"scene {Host.scene}  time {Time.time:0.00}  timeScale {Time.timeScale}" + (camera ? $"  camera x {camera.transform.position.x:0.00}" : ""));
        foreach (var t in Object.FindObjectsByType<Transform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            var go = t.gameObject;
            var sprite = go.GetComponent<SpriteRenderer>();
            if (!(t is RectTransform) && (sprite == null || !sprite.enabled))
                continue;
            var text = $"  {go.name} {t.position} {t.rotation.eulerAngles.z:0}°";
            if (sprite != null && sprite.flipX)
                text += " flipped";
            if (sprite != null && sprite.color.a < 1)
                text += " see-through";
            if (go.GetComponent<PlayerCharacter>() is PlayerCharacter player)
                text += $" health {player.currentHealth}";
            if (go.GetComponent<EnemyIA>() is EnemyIA enemy)
                text += $" health {enemy.health}";
            if (go.GetComponent<UnityEngine.UI.Image>() is UnityEngine.UI.Image image && image.fillAmount < 1)
                text += $" fill {image.fillAmount:0.00}";
            if (go.GetComponent<SummonerBoss>() is SummonerBoss boss)
                text += " state " + State(boss)?.GetType().Name;
            Console.WriteLine(text);
        }
    }
}
