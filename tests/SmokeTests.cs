using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void newGameDealsABoard() {
		startPlaying();
		Assert.Equal(GameService.STATE.PLAYING, GameService.state);
		Assert.DoesNotContain("..", screen["row 2"]);
		assertNoErrors();
	}
}
