using Amplitude.Unity.Gui;

/// <summary>
/// A control that the tutorial may keep disabled while it is registered with it: its owner sets the
/// control up at each refresh, and it is disabled when that control is.
/// </summary>
public class GuiTutorialDisablerTarget : GuiBehaviour {
	private AgeTransform target;

	public delegate void RefreshHandler(out AgeTransform target, out AgeTooltip tooltip);

	public RefreshHandler OnRefresh { get; set; }

	public bool Initialized {
		get { return this.OnRefresh != null; }
	}

	public bool IsRegistered { get; private set; }

	public void Register() {
		this.IsRegistered = true;
	}

	public void Unregister() {
		this.IsRegistered = false;
	}

	public void Refresh() {
		AgeTooltip tooltip;
		this.OnRefresh(out this.target, out tooltip);
	}

	public bool IsTargetDisabled() {
		return this.target != null && !this.target.Enable;
	}
}
