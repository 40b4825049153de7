using System.Collections;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The game's views, which the engine's scene holds: the one that shows is the galaxy view that the
/// application makes as a game opens.
/// </summary>
public class ViewManager : Manager, IViewService {
	public MonoBehaviour CurrentView { get; set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<IViewService>(this);
	}

	protected override void Releasing() {
		Services.RemoveService<IViewService>();
		base.Releasing();
	}
}
