using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A state of the game's turn, on the server or on the client. Running it calls every ancillary of
/// the game and every agency of its empires that is updatable in this state, then runs, in order,
/// the steps that they registered by name, each given the state's name and its own.
/// </summary>
public abstract class GameState {
	private readonly List<KeyValuePair<string, Func<string, string, IEnumerator>>> steps = new List<KeyValuePair<string, Func<string, string, IEnumerator>>>();

	public void RegisterStep(string name, Func<string, string, IEnumerator> step) {
		this.steps.Add(new KeyValuePair<string, Func<string, string, IEnumerator>>(name, step));
	}

	public IEnumerator Run(Game game) {
		this.Begin();
		IEnumerable<object> participants = game.Ancillaries.Cast<object>().Concat(game.Empires.SelectMany(empire => empire.Agencies));
		foreach (object participant in participants.ToArray()) {
			this.Update(participant);
		}
		foreach (KeyValuePair<string, Func<string, string, IEnumerator>> step in this.steps) {
			yield return step.Value(this.GetType().Name, step.Key);
		}
	}

	/// <summary>What the state does first, before it calls the participants.</summary>
	protected virtual void Begin() {
	}

	protected abstract void Update(object participant);
}

/// <summary>
/// The base of each state class, which calls the participants updatable in it.
/// </summary>
public abstract class GameState<TGameState> : GameState where TGameState : GameState<TGameState> {
	protected override void Update(object participant) {
		IGameStateUpdatable<TGameState> updatable = participant as IGameStateUpdatable<TGameState>;
		if (updatable != null) {
			updatable.UpdateGameState((TGameState)this);
		}
	}
}
