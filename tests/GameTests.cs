/*
 * Builds scene 1 through GameScene, steps its frames and checks GameControl's scrolling, speeds,
 * lives, score, game-over panel and save file, plus OperationControl's answer counts. xUnit makes
 * a new test object for each test, so the constructor gives each test its own empty temporary
 * folder as persistentDataPath. Saves therefore never cross between tests. Build clears the
 * previous scene's objects, so a test can build twice to load what its first game saved.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    private static float Velocity(GameObject go) => go.GetComponent<Rigidbody2D>().velocity.x;

    /// <summary>
    /// A tile's world width is its sprite width times its x scale: 19.2 at scale 1.
    /// </summary>
    private static float Width(GameObject tile) => tile.GetComponent<SpriteRenderer>().sprite.bounds.size.x * tile.transform.localScale.x;

    /// <summary>
    /// Runs frames until the intro ends. Uses the boy and level 0 by default.
    /// </summary>
    private static GameScene AfterIntro(int perso = 0, int level = 0)
    {
        GameScene scene = GameScene.Build(perso, level);
        scene.RunUntil(() => !GameControl.instance.IsInitPhase());
        return scene;
    }

    [Fact]
    public void TheGameStartsThenTheCameraScrollsToZeroAndTheLayersGetTheirSpeed()
    {
        GameScene scene = GameScene.Build(0, 0);
        GameControl game = GameControl.instance;
        // Before any frame the camera sits one BackgroundInit width left of zero, -19.2 at scale
        // 1.
        Assert.Equal(-Width(scene.Layer("BackgroundInit")[0]), scene.Camera.transform.position.x, 3);
        scene.Frame();
        // -0.8 × 0.926 = -0.7408, so after the first frame the background moves left.
        Assert.Equal(-0.8f * 0.926f, game.scrollSpeedBackground, 4);
        Assert.False(game.LifePanel.activeSelf || game.BonusBar.activeSelf || game.initText.gameObject.activeSelf);
        // Three of the five life images are on at the start, while the panel itself is hidden.
        Assert.Equal(3, game.lifeImage.Count(i => i.gameObject.activeSelf));
        Assert.True(scene.Camera.GetComponent<Rigidbody2D>().velocity.x > 0);

        scene.RunUntil(() => !game.IsInitPhase());
        Assert.True(scene.Camera.transform.position.x >= 0);
        Assert.True(game.LifePanel.activeSelf && game.BonusBar.activeSelf);
        // A layer's velocity is the background speed times its factor: 0.75 for index 1.
        Assert.Equal(game.scrollSpeedBackground * game.layersSpeed[1], Velocity(scene.Layer("BackgroundLayer2")[0]), 4);
        game.DisplayScore();
        // The score is 0 because the temporary folder holds no save yet.
        Assert.Equal("Meilleur score : 0", game.highScoreText.text);
    }

    [Fact]
    public void TheSpeedAfterAnAnswerDoublesTheLayersThenRestoresThem()
    {
        GameScene scene = AfterIntro();
        GameObject layer = scene.Layer("BackgroundLayer4")[0];
        float speed = Velocity(layer);
        GameControl.instance.IncreaseSpeedAfterAns(true);
        scene.Frame();
        Assert.Equal(2 * speed, Velocity(layer), 4);
        GameControl.instance.IncreaseSpeedAfterAns(false);
        scene.Frame();
        Assert.Equal(speed, Velocity(layer), 4);
    }

    [Fact]
    public void ATileOneWidthLeftOfZeroJumpsTwoWidthsAndShowsItsNextSprite()
    {
        GameScene scene = AfterIntro();
        GameObject tile = scene.Layer("BackgroundLayer1")[0], init = scene.Layer("BackgroundInit")[0];
        float width = Width(tile);
        // With a width of 19.2 the tile goes to -20.2. The physics step moves it by v × 0.1, then
        // the wrap adds two widths (38.4), giving 18.2 + v × 0.1.
        tile.transform.position = new Vector3(-width - 1, 0, 0);
        scene.Frame();
        Assert.Equal(width - 1 + Velocity(tile) * Scenes.TimeStep, tile.transform.position.x, 3);
        Assert.Equal("background1_1", tile.GetComponent<SpriteRenderer>().sprite.name);
        // The starting tile has by now scrolled wholly out to the left.
        Assert.True(init.transform.position.x < -Width(init));
    }

    [Fact]
    public void TheForegroundWrapPutsObstaclesBackAndStepsTheSpeed()
    {
        GameScene scene = AfterIntro();
        GameControl game = GameControl.instance;
        GameObject tile = scene.Layer("Foreground")[0];
        Transform obstacle = tile.transform.GetChild(0);
        Vector3 offset = obstacle.position - tile.transform.position;
        // The obstacle is pushed and turned out of place so the wrap can be seen putting it back.
        obstacle.position = obstacle.position + new Vector3(1, 2, 0);
        obstacle.rotation = new Quaternion(0, 0, 0.5f, 0.87f);
        float initSpeed = game.scrollSpeedBackground;

        scene.RunUntilForegroundWraps();
        Vector3 after = obstacle.position - tile.transform.position;
        Assert.Equal(offset.x, after.x, 3);
        Assert.Equal(offset.y, after.y, 3);
        Assert.Equal(Quaternion.identity, obstacle.rotation);
        Assert.Equal(initSpeed * game.coeffSpeedByOperation, game.scrollSpeedBackground, 4);

        // Each tile counts its own wraps: the fifth wrap is the first of the next group.
        for (int i = 0; i < 4; i++) scene.RunUntilForegroundWraps();
        // Five wraps give 1.1 times the starting speed, not 1.05 to the fifth power, which is
        // about 1.276.
        Assert.Equal(initSpeed * game.coeffSpeedByLevel, game.scrollSpeedBackground, 4);

        // Past nbMaxLevel the speed keeps growing.
        game.nbMaxLevel = 0;
        float speed = game.scrollSpeedBackground;
        for (int i = 0; i < 6; i++) scene.RunUntilForegroundWraps();
        // Six wraps past the last level multiply the speed by 1.05 to the sixth power, about
        // 1.340.
        Assert.Equal(speed * (float)System.Math.Pow(game.coeffSpeedByOperation, 6), game.scrollSpeedBackground, 4);
    }

    [Fact]
    public void AfterGameOverLayer7ShowsTheSchoolThenEverythingStops()
    {
        GameScene scene = AfterIntro();
        GameControl game = GameControl.instance;
        game.GameOver();
        scene.RunUntil(() => game.GetScrollingOver() == 1);
        Assert.Contains(scene.Layer("BackgroundLayer7"), t => t.transform.GetChild(0).gameObject.activeSelf);
        Assert.All(game.obstacleList, o => Assert.False(o.activeSelf));
        scene.Frame();
        // The foreground then runs at the speed times layersSpeed[5], which is 1.75.
        Assert.Equal(game.scrollSpeedBackground * game.layersSpeed[5], Velocity(scene.Layer("Foreground")[0]), 4);

        scene.RunUntil(() => game.GetScrollingOver() == 2);
        scene.Frame();
        // At state 2 every tile stands still.
        Assert.All(scene.Tiles, t => Assert.Equal(0, Velocity(t)));
    }

    [Fact]
    public void ScoreLivesAndLevelAreShownAndTheScoreStopsAtGameOver()
    {
        // One frame runs every Start without waiting for the intro.
        GameScene.Build(0, 0).Frame();
        GameControl game = GameControl.instance;
        game.UpdateScore(100);
        Assert.Equal("Score : 100", game.scoreText.text);
        game.UpdateLife(true, false);
        Assert.Equal(2, game.lifeImage.Count(i => i.gameObject.activeSelf));
        // (true, true) gives a life image back.
        game.UpdateLife(true, true);
        Assert.Equal(3, game.lifeImage.Count(i => i.gameObject.activeSelf));
        game.IncreaseLevel();
        Assert.Equal(2, game.GetCurrentLevel());
        game.GameOver();
        game.UpdateScore(100);
        // After GameOver the score no longer changes, so 100 stays.
        Assert.Equal("Score : 100", game.scoreText.text);
    }

    [Fact]
    public void AnswersAreCountedWithTheLongestRunOfEach()
    {
        GameScene scene = AfterIntro();
        foreach (char answer in "ggwgww") scene.Answer(answer == 'g');
        OperationControl answers = OperationControl.instance;
        // g g w g w w gives three of each. The longest runs are the first two g and the last two
        // w.
        Assert.Equal((3, 3, 2, 2), (answers.GetNofGoodAnswers(), answers.GetNofWrongAnswers(),
            answers.GetNofGoodAnswersInARow(), answers.GetNofWrongAnswersInARow()));
    }

    [Fact]
    public void GameOverShowsThePanelAndSavesTheStatsThatTheNextGameLoads()
    {
        // Level index 2 shows as CE2 on the panel.
        GameScene.Build(0, 2).Frame();
        GameControl game = GameControl.instance;
        game.UpdateScore(200);
        OperationControl.instance.UpdateAnswerScore(true);
        game.UpdateAdditionScore(true);
        game.GameOver();
        Assert.Equal(("CE2", "200", "1"), (game.PGOTextClass.text, game.PGOTextScore.text, game.PGOTextAnswers.text));
        Assert.True(game.PanelGameOver.activeSelf);
        Assert.False(game.ButtonPause.gameObject.activeSelf || game.LifePanel.activeSelf || game.BonusBar.activeSelf);
        // Game over gives the music the Decrease trigger and nothing else.
        Assert.Equal(new[] { "Decrease" }, game.GameMusic.GetComponent<Animator>().triggers);

        // A second game at the same level loads the save the first one wrote.
        GameScene.Build(0, 2).Frame();
        game = GameControl.instance;
        game.DisplayScore();
        Assert.Equal("Meilleur score : 200", game.highScoreText.text);
        game.UpdateAdditionScore(false);
        game.GameOver();
        using FileStream file = File.OpenRead(Application.persistentDataPath + ParameterControl.instance.GetSaveFilePath());
        Save save = (Save)new BinaryFormatter().Deserialize(file);
        // At index 2 for the level: best score 200, two additions counted with one success, two
        // game overs, and a best run of one good answer.
        Assert.Equal((200, 2, 1, 2, 1), (save.highScore[2], save.nbAdditionComputed[2], save.nbAdditionSuccess[2], save.nofGameOver[2], save.maxGoodAns[2]));
    }

    [Fact]
    public void ASaveFileHoldingAnotherTypeIsRefused()
    {
        GameScene.Build(0, 2).Frame();
        using (FileStream file = File.Create(Application.persistentDataPath + ParameterControl.instance.GetSaveFilePath()))
            new BinaryFormatter().Serialize(file, new System.Collections.ArrayList());
        // Building again reads this file and throws, either while building or on the first frame.
        Assert.Throws<SerializationException>(() => GameScene.Build(0, 2).Frame());
    }

    [Fact]
    public void LivesAndScorePickTheChosenSkinsVehicleSprite()
    {
        GameScene scene = GameScene.Build(1, 0);
        scene.Frame();
        // Four lives and a score of 600 give the girl's bike_bronze_0.
        GameControl.instance.nombreVies = 4;
        GameControl.instance.UpdateScore(600);
        scene.Frame();
        Assert.Equal("bike_bronze_0", scene.Character.sprite.name);
        Assert.Equal("Fille", Scenes.SkinOf(scene.Character.sprite));

        // hover_bronze_0 has no sprite: the run frame stays.
        GameControl.instance.nombreVies = 5;
        scene.Frame();
        // Still the same object: Frame put RunFrame back and nothing replaced it.
        Assert.Same(scene.RunFrame, scene.Character.sprite);
    }
}
