using System;

/// <summary>
/// The end of the turn is counted down anew: the timer, its duration and the game's time at which
/// it ends, in seconds.
/// </summary>
public class EndTurnTimeChangedEventArgs : EventArgs {
	public EndTurnTimeChangedEventArgs(GameTimerType timerType, double duration, double endTime) {
		this.TimerType = timerType;
		this.Duration = duration;
		this.EndTime = endTime;
	}

	public GameTimerType TimerType { get; private set; }

	public double Duration { get; private set; }

	public double EndTime { get; private set; }
}
