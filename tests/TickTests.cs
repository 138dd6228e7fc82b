/*
 * Builds scene 9 holding only a TimeTickSystem and steps the engine 175 frames. It records the
 * latest tick number, which must reach 3.
 */
using TimeTick;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TickTests
{
    [Fact]
    public void TimeTickSystemTicksOncePerSecondOfFrames()
    {
        SceneManager.AddScene(9, () => new GameObject("Clock").AddComponent<TimeTickSystem>());
        SceneManager.LoadScene(9);
        int ticks = 0;
        System.EventHandler<TimeTickSystem.OnTickEventArgs> count = (sender, e) => ticks = e.tick;
        TimeTickSystem.OnTick += count;
        for (int frame = 0; frame < 175; frame++) Engine.Step();
        // OnTick is a static event, so the handler is removed to keep it from outliving this test.
        TimeTickSystem.OnTick -= count;
        Assert.Equal(3, ticks);
    }
}
