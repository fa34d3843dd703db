/*
 * Checks that the loading scene draws one centred square 720 wide on the 1280 by 720 stub screen,
 * so x is (1280 - 720) / 2 = 280, and later switches from Loading to Level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingTests
{
    [Fact]
    public void LoadingScreenDrawsSquareThenLoadsLevel()
    {
        Game.Start();
        Game.Run("x10");
        Rect r = Assert.Single(Graphics.drawn).rect;
        Assert.Equal((280f, 0f, 720f, 720f), (r.x, r.y, r.width, r.height));
        Game.Run("x38");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Game.Run("x3");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }
}
