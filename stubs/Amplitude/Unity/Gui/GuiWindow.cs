// Stand-in for the GUI framework's GuiWindow: a window that the GUI service loads, shows, refreshes
// while dirty, hides and unloads, and tells of the game's creation and release, through the
// methods that the game's windows override (each frame, a loaded window's own update); a window
// hidden as it begins to show ends no show. A refresh also refreshes the window's shown panels that
// are dirty.
using System;
using System.Collections;

namespace Amplitude.Unity.Gui {
	public class GuiWindow : GuiBehaviour {
		public event EventHandler VisibilityChange;

		public bool Dirty { get; set; }

		/// <summary>An AI's change makes the window dirty too.</summary>
		public bool DirtyFromAI {
			get { return this.Dirty; }
			set { this.Dirty |= value; }
		}

		public bool Visible {
			get { return this.AgeTransform.Visible; }
		}

		public bool Showing { get; private set; }

		/// <summary>Whether the window is shown, from the beginning of its show to that of its hide.</summary>
		public bool Shown {
			get { return this.Visible && !this.Hiding; }
		}

		public bool Hiding { get; private set; }

		public bool IsLoaded { get; internal set; }

		/// <summary>How many times it has refreshed.</summary>
		internal int RefreshCount { get; private set; }

		public void RefreshNow() {
			this.RefreshCount++;
			this.Dirty = false;
			this.Refresh();
			foreach (GuiPanel panel in this.GetComponentsInChildren<GuiPanel>()) {
				if (panel.Dirty && panel.AgeTransform.VisibleInHierarchy) {
					panel.RefreshNow();
				}
			}
			GuiManager.Render(this);
		}

		internal IEnumerator LoadWindow() {
			yield return this.Load();
			this.IsLoaded = true;
		}

		internal void Show(bool instant) {
			this.AgeTransform.Visible = true;
			this.Showing = true;
			this.OnBeginShow(instant);
			this.Showing = false;
			// A window that hid itself as it began to show does not end its show.
			if (this.Visible) {
				this.OnEndShow();
			}
		}

		internal void Hide(bool instant) {
			this.Hiding = true;
			this.OnBeginHide(instant);
			this.AgeTransform.Visible = false;
			this.Hiding = false;
			this.OnEndHide();
		}

		internal IEnumerator GameCreated() {
			return this.OnGameCreated();
		}

		internal void GameReleasing() {
			this.OnGameReleasing();
		}

		internal void UnloadWindow() {
			this.Unload();
			this.IsLoaded = false;
		}

		protected void NotifyVisibilityChanged() {
			if (this.VisibilityChange != null) {
				this.VisibilityChange(this, EventArgs.Empty);
			}
		}

		protected virtual void Awake() {
			this.AgeTransform.Visible = false;
		}

		protected virtual IEnumerator Load() {
			yield break;
		}

		protected virtual void Unload() {
		}

		/// <summary>Runs as a coroutine, which may wait for the services that the window binds.</summary>
		protected virtual IEnumerator OnGameCreated() {
			yield break;
		}

		protected virtual void OnGameReleasing() {
		}

		protected virtual void OnBeginShow(bool instant) {
		}

		protected virtual void OnEndShow() {
		}

		protected virtual void OnBeginHide(bool instant) {
		}

		protected virtual void OnEndHide() {
		}

		protected virtual void Refresh() {
		}

		/// <summary>What a loaded window does at each frame.</summary>
		protected virtual void SpecificUpdate() {
		}

		private void Update() {
			if (this.IsLoaded) {
				this.SpecificUpdate();
			}
		}
	}
}
