using System.Collections;
using Amplitude.Unity.Framework;
using UnityEngine;

/// <summary>
/// The base of the components of the galaxy view, which the view binds and loads as the game
/// opens, and unloads and unbinds as it closes.
/// </summary>
public abstract class GalaxyViewTechniqueAncillary : MonoBehaviour {
	public virtual IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield break;
	}

	public virtual void UnbindServices(IServiceContainer serviceContainer) {
	}

	public virtual IEnumerator Load() {
		yield break;
	}

	public virtual void Unload() {
	}
}
