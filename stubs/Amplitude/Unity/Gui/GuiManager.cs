// Stand-in for the GUI framework's GUI service, with the renderer's part: it creates the windows
// (from blank placeholder prefabs), loads them, shows and hides them, refreshes the shown windows
// that are dirty each frame, and tells them of the game's creation and release. Nothing is drawn:
// when a window has shown or refreshed, it prints the window's name and the text of each visible
// label in it, one line each, indented. It keeps the item that the player drags (none: there is no
// mouse) and the delay of the tooltips. It asks the player its questions in the message box, and new
// names in the rename window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using UnityEngine;

namespace Amplitude.Unity.Gui {
	public class GuiManager : Manager, IGuiService, IGuiTooltipDelayProvider {
		private readonly List<GuiWindow> windows = new List<GuiWindow>();
		private IGameService gameService;

		public DraggableItem ActiveDraggableItem { get; set; }

		public float TooltipDelay { get; set; } = 0.5f;

		public static void Render(GuiWindow window) {
			Console.WriteLine(window.GetType().Name);
			foreach (AgePrimitiveLabel label in window.GetComponentsInChildren<AgePrimitiveLabel>()) {
				if (!string.IsNullOrEmpty(label.Text) && label.AgeTransform.VisibleInHierarchy) {
					Console.WriteLine("  " + label.Text.Replace("\n", " | "));
				}
			}
		}

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			yield return this.BindService<IGameService>(service => this.gameService = service);
			this.gameService.GameChange += this.GameService_GameChange;
			Services.AddService<IGuiService>(this);
		}

		public T GetWindow<T>(bool createIfMissing) where T : GuiWindow {
			return (T)this.GetWindow(typeof(T), createIfMissing);
		}

		public GuiWindow GetWindow(Type type, bool createIfMissing) {
			GuiWindow window = this.windows.FirstOrDefault(type.IsInstanceOfType);
			if (window == null && createIfMissing) {
				window = (GuiWindow)GuiPrefabs.AddComponent(GuiPrefabs.CreatePlaceholder(type.Name), type);
				this.windows.Add(window);
				this.StartCoroutine(this.Load(window));
			}
			return window;
		}

		public void ShowWindow(GuiWindow window, bool instant) {
			this.StartCoroutine(this.Show(window, instant));
		}

		public void ShowWindow<T>(bool instant) where T : GuiWindow {
			this.ShowWindow(this.GetWindow<T>(true), instant);
		}

		public void ShowMessage(string message, MessageBoxType type, MessageBoxResultEventArgs.EventHandler handler, string title, string okText, string cancelText, object context = null) {
			MessageBox messageBox = this.GetWindow<MessageBox>(true);
			messageBox.Bind(message, title, okText, cancelText, handler);
			this.ShowWindow(messageBox, false);
		}

		public void RequestNewName(string description, string previousName, int maxChars, RenameModalWindow.RenameInputChanged inputChanged, RenameModalWindow.RenameInputValidated inputValidated) {
			RenameModalWindow renameModalWindow = this.GetWindow<RenameModalWindow>(true);
			renameModalWindow.Bind(description, previousName, maxChars, inputChanged, inputValidated);
			this.ShowWindow(renameModalWindow, false);
		}

		public void HideWindow(GuiWindow window, bool instant) {
			if (window.Visible) {
				window.Hide(instant);
			}
		}

		protected void Update() {
			foreach (GuiWindow window in this.windows.ToArray()) {
				if (window.IsLoaded && window.Visible && window.Dirty) {
					window.RefreshNow();
				}
			}
		}

		protected override void Releasing() {
			foreach (GuiWindow window in this.windows) {
				window.UnloadWindow();
				UnityEngine.Object.Destroy(window.gameObject);
			}
			this.windows.Clear();
			if (this.gameService != null) {
				this.gameService.GameChange -= this.GameService_GameChange;
			}
			Services.RemoveService<IGuiService>();
			base.Releasing();
		}

		private IEnumerator Load(GuiWindow window) {
			yield return window.LoadWindow();
			if (this.gameService.Game != null) {
				window.GameCreated();
			}
		}

		private IEnumerator Show(GuiWindow window, bool instant) {
			while (!window.IsLoaded) {
				yield return null;
			}
			if (!window.Visible) {
				int refreshCount = window.RefreshCount;
				window.Show(instant);
				if (!window.Dirty && window.Visible && window.RefreshCount == refreshCount) {
					GuiManager.Render(window);
				}
			}
		}

		private void GameService_GameChange(object sender, GameChangeEventArgs e) {
			foreach (GuiWindow window in this.windows.Where(window => window.IsLoaded).ToArray()) {
				if (e.Action == GameChangeAction.Load) {
					window.GameCreated();
				} else if (e.Action == GameChangeAction.Releasing) {
					window.GameReleasing();
				}
			}
		}
	}
}
