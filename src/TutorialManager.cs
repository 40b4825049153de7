using System.Collections;
using System.Collections.Generic;
using Amplitude.Unity.Framework;

/// <summary>
/// The tutorial: it holds the keys of what the player is shown, as the windows and panels add and
/// remove them; no lesson that they would open is shipped.
/// </summary>
public class TutorialManager : Manager, ITutorialManagementService {
	private readonly HashSet<string> keys = new HashSet<string>();

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		Services.AddService<ITutorialManagementService>(this);
	}

	public void AddKey(string key) {
		this.keys.Add(key);
	}

	public void RemoveKey(string key) {
		this.keys.Remove(key);
	}

	protected override void Releasing() {
		Services.RemoveService<ITutorialManagementService>();
		base.Releasing();
	}
}
