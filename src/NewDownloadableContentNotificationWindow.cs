/*
 * Shows a new downloadable content: OnBeginShow finds the GUI element named by the notification
 * and fills title and lore text, and Refresh fills the description and mood image from that same
 * element. Awake caches the lore label's typewriter once. On the first show the typewriter is set
 * up on the lore text; later shows jump it to its end, reset the label's cursors to -1 and
 * recompute the text.
 */
using UnityEngine;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;

	public class NewDownloadableContentNotificationWindow : NotificationWindow
	{
		public AgePrimitiveLabel TitleLabel;
		public AgeControlScrollView LoreScrollView;
		public AgePrimitiveLabel LoreDescriptionLabel;
		private AgeModifierTypewriter loreModifier;

		private NotificationNewDownloadableContent NotificationNewDownloadableContent { get; set; }

		private DownloadableContentGuiElement DownloadableContentGuiElement { get; set; }

		protected override void Awake()
		{
			base.Awake();
			this.loreModifier = this.LoreDescriptionLabel.GetComponent<AgeModifierTypewriter>();
		}

		protected override void OnBeginShow(bool instant)
		{
			base.OnBeginShow(instant);
			this.NotificationNewDownloadableContent = (this.GuiNotification as NotificationNewDownloadableContent);
			Gui.AssertNotNull(this.NotificationNewDownloadableContent);
			// A wrong element type casts to null and fails the assertion; Refresh reads this
			// property without a null check.
			this.DownloadableContentGuiElement = (Gui.GetGuiElement(this.NotificationNewDownloadableContent.DownloadableContentName) as DownloadableContentGuiElement);
			Gui.AssertNotNull(this.DownloadableContentGuiElement);
			this.TitleLabel.Text = Gui.Localize(this.DownloadableContentGuiElement.Title);
			this.LoreDescriptionLabel.Text = Gui.Localize(this.DownloadableContentGuiElement.LoreDescription);

			if (base.FirstShow)
			{
				this.loreModifier.SetupModifier(this.LoreDescriptionLabel.Text, 0, 50f);
			}
			else
			{
				this.LoreDescriptionLabel.GetComponent<AgeModifierTypewriter>().ResetToEnd();
				this.LoreDescriptionLabel.CurrentLine = -1;
				this.LoreDescriptionLabel.CurrentCharInLine = -1;
				this.LoreDescriptionLabel.ComputeText();
			}
		}

		protected override void Refresh()
		{
			base.Refresh();
			this.NotificationDescription.Text = Gui.Localize(this.DownloadableContentGuiElement.ContentDescription);
			this.NotificationImage.Texture = Gui.GetTexture(this.DownloadableContentGuiElement, Gui.ImageSize.Mood, null);
		}
	}
