/// <summary>
/// A timer of the game: its duration, and the time elapsed since it began, in seconds of the game's
/// time.
/// </summary>
public class GameTimer {
	private readonly double startTime = Game.Time;

	public GameTimer(double duration) {
		this.Duration = duration;
	}

	public double Duration { get; private set; }

	public double ElapsedTime {
		get { return Game.Time - this.startTime; }
	}
}
