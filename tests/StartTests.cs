using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void PlayStartsARun()
    {
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Program.Start();
        Engine.Run(1);
        Assert.True(Program.Click("Play"));
        for (int i = 0; i < 5; i++)
        {
            Engine.Run(0.5f);
            Program.Tap(540, 960);
        }
        Assert.NotEqual("0%", Program.Find("txt_ProgressPer").GetComponent<Text>().text);
        Assert.Null(Program.Find("MainScreen"));
        // The first piece starts empty under the penguin and takes its count on its next pass.
        PoolObject[] pieces = GameManagerScript._instance.poolobjs;
        Assert.Equal(new[] { 0, 7, 7 }, pieces.Select(p => p.Obstacles.Count(o => o.activeSelf)));
        Assert.Equal(7, pieces[0].NumberOfObstacles);
    }
}
