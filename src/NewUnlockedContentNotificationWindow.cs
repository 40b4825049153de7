/*
 * Shows newly unlocked content, filling title and lore from the GUI element named by the
 * notification, with the same first-show typewriter handling as the downloadable content window.
 * Refresh tries to load a model for the content: when one loads it is bound in PortraitDisplay and
 * the static image is hidden; otherwise the mood texture is shown and the portrait hidden.
 * OnEndHide unbinds the portrait only if it is bound.
 */
using UnityEngine;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Game;
using Amplitude.Unity.Gui;

	public class NewUnlockedContentNotificationWindow : NotificationWindow
	{
		public AgePrimitiveLabel TitleLabel;
		public AgeControlScrollView LoreScrollView;
		public AgePrimitiveLabel LoreDescriptionLabel;
		public AnimatedPortraitDisplay PortraitDisplay;
		private AgeModifierTypewriter loreModifier;

		private NotificationNewUnlockedContent NotificationNewUnlockedContent { get; set; }

		private ContentGuiElement UnlockedContentGuiElement { get; set; }

		protected override void Awake()
		{
			base.Awake();
			this.loreModifier = this.LoreDescriptionLabel.GetComponent<AgeModifierTypewriter>();
		}

		protected override void OnBeginShow(bool instant)
		{
            base.OnBeginShow(instant);

			this.NotificationNewUnlockedContent = (this.GuiNotification as NotificationNewUnlockedContent);
			Gui.AssertNotNull(this.NotificationNewUnlockedContent);
			this.UnlockedContentGuiElement = (Gui.GetGuiElement(this.NotificationNewUnlockedContent.UnlockedContentName) as ContentGuiElement);
			Gui.AssertNotNull(this.UnlockedContentGuiElement);
			this.TitleLabel.Text = Gui.Localize(this.UnlockedContentGuiElement.Title);
			this.LoreDescriptionLabel.Text = Gui.Localize(this.UnlockedContentGuiElement.LoreDescription);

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
    

		protected override void OnEndHide()
		{
			// PortraitDisplay is optional; every use checks it for null.
			if (PortraitDisplay != null && PortraitDisplay.IsBinded)
			{
				PortraitDisplay.Unbind();
			}

			base.OnEndHide();
		}

		/// <summary>
		/// Visibility is decided before base.Refresh, because the base only loads NotificationImage
		/// while it is visible, so with a model the hidden image is left untouched.
		/// </summary>
		protected override void Refresh()
		{
			GameObject model = this.UnlockedContentGuiElement.LoadModel();
			if (model != null)
			{
				this.NotificationImage.AgeTransform.Visible = false;

				if (PortraitDisplay != null)
				{
					PortraitDisplay.AgeTransform.Visible = true;
					PortraitDisplay.Bind(model, null, true, true, null, null, null);
				}
			}
			else
			{
				this.NotificationImage.Texture = Gui.GetTexture(this.UnlockedContentGuiElement, Gui.ImageSize.Mood, null);
				this.NotificationImage.AgeTransform.Visible = true;

				if (PortraitDisplay != null)
				{
					PortraitDisplay.AgeTransform.Visible = false;
				}
			}

			base.Refresh();
			// Overwrites the description the base Refresh took from the notification.
			this.NotificationDescription.Text = Gui.Localize(this.UnlockedContentGuiElement.ContentDescription);
		}
	}
