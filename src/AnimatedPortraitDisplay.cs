/*
 * Holds the model that it was last bound to. IsBinded stays true from a Bind with a non-null model
 * until Unbind clears it.
 */
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// Shows a model as an animated portrait.
/// </summary>
public class AnimatedPortraitDisplay : GuiBehaviour {
	public GameObject Model { get; private set; }

	public bool IsBinded {
		get { return this.Model != null; }
	}

	public void Bind(GameObject model, GameObject background, bool playIdleAnimation, bool allowRotation, string animationName, string cameraPoint, string lighting) {
		this.Model = model;
	}

	public void Unbind() {
		this.Model = null;
	}
}
