// dotnet run --project example -- [perso] [level] [answers]
// perso: 0 boy, 1 girl; level: 0 to 5 (ClassInfo's index); answers: one letter an operation, g good, w wrong.
using System;
using System.Linq;
using UnityEngine;

// Each argument is optional and read by position. A missing one takes its default, and a
// non-number throws from int.Parse.
int perso = args.Length > 0 ? int.Parse(args[0]) : 0;
int level = args.Length > 1 ? int.Parse(args[1]) : 0;
// The default gives ten answers. Answer raises the level after every third one, so here after the
// third, sixth and ninth.
string answers = args.Length > 2 ? args[2] : "ggggggwgww";

Console.WriteLine("== Scene 0: menu ==");
// Building loads scene 0 first, which ends every object left from before.
MenuScene menu = MenuScene.Build(perso, level);
// The first frame runs Start on every script built so far, then Update and LateUpdate.
Engine.RunFrame(Scenes.TimeStep);
// These calls are made straight on the scripts between two frames, with no input behind them.
menu.Sounds.PlayButtonSound();
menu.Sounds.PlayButtonChoosePersoSound();
menu.Earth.Enlarge();
Engine.RunFrame(Scenes.TimeStep);
Console.WriteLine("background scale: " + menu.Background.transform.localScale);
Renderer textRenderer = menu.TitleText.GetComponent<Renderer>();
Console.WriteLine($"title text: layer {textRenderer.sortingLayerID}, order {textRenderer.sortingOrder}, text \"{menu.TitleText.text}\"");
Console.WriteLine("Earth triggers: " + string.Join(", ", menu.Earth.GetComponent<Animator>().triggers));
Console.WriteLine("clips played: " + string.Join(", ", menu.Sounds.GetComponent<AudioSource>().played.Select(c => c.name)));
Console.WriteLine($"character image: {Scenes.SkinOf(menu.Character.sprite)}/{menu.Character.sprite.name}");

Console.WriteLine("== Scene 1: game ==");
GameScene game = GameScene.Build(perso, level);
// Steps frames until the intro phase ends, and throws after 100000 frames.
game.RunUntil(() => !GameControl.instance.IsInitPhase());
Console.WriteLine("intro over, camera at x = " + game.Camera.transform.position.x.ToString("F2"));
GameControl.instance.DisplayScore();
Console.WriteLine(GameControl.instance.highScoreText.text);
foreach (char answer in answers)
{
    // Only the letter g counts as good. Any other letter is a wrong answer.
    game.Answer(answer == 'g');
    Console.WriteLine($"{answer}: {GameControl.instance.scoreText.text} | lives {GameControl.instance.nombreVies}"
        + $" | scroll speed {GameControl.instance.scrollSpeedBackground:F3} | level {GameControl.instance.GetCurrentLevel()}"
        + $" | character {Scenes.SkinOf(game.Character.sprite)}/{game.Character.sprite.name}");
    // Stops at zero lives, so the remaining letters are never played.
    if (GameControl.instance.nombreVies <= 0)
    {
        break;
    }
}
// The game is ended here whether the lives or the letters ran out.
GameControl.instance.GameOver();
// After GameOver the scrolling over state goes to 1 and then to 2. This waits for 2.
game.RunUntil(() => GameControl.instance.GetScrollingOver() == 2);
Console.WriteLine($"game over panel: class {GameControl.instance.PGOTextClass.text}, score {GameControl.instance.PGOTextScore.text}, good answers {GameControl.instance.PGOTextAnswers.text}");
Console.WriteLine("music triggers: " + string.Join(", ", GameControl.instance.GameMusic.GetComponent<Animator>().triggers));
Console.WriteLine("scrolling over state: " + GameControl.instance.GetScrollingOver());
Console.WriteLine("save file: " + Application.persistentDataPath + ParameterControl.instance.GetSaveFilePath());
