using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void StartUp()
	{
		Game game = new Game();
		Assert.NotNull(game.Live("Splash"));
		game.Run("wait 2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(game.Logged("Game Center: signed in"));
		game.Run("wait 5");
		Assert.Null(game.Live("Splash"));
	}
}
