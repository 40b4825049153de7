/*
 * Base window for notifications: it binds the shared controls, sizes the main container to the
 * notification image scaled to the UI, and forwards buttons and keys to the notification service.
 * Load binds the GuiBound properties and then calls BindControls, which routes each button to a
 * callback named by string on this GameObject. OnBeginShow subscribes to the player's notification
 * collection so next and previous buttons stay current, and OnBeginHide unsubscribes. A tutorial
 * key named after the notification's type is registered while shown and removed at the end of the
 * hide. FirstShow chooses between animating AnimateOnEndShowTransforms at the end of the show and
 * showing them at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using Amplitude;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Gui;
using Amplitude.Unity.Input;
using Amplitude.Unity.Localization;
using Amplitude.Unity.Runtime;
using Amplitude.Unity.Sound;

	public class NotificationWindow : GuiWindow, IInputHandler, INotificationWindow
	{
		/// <summary>
		/// Reference image size, scaled in OnBeginShow by the current upscale factor divided by
		/// 1.5.
		/// </summary>
		public static float NotificationImageWidth = 1324f;
		public static float NotificationImageHeight = 712f;
		public AgeTransform[] AnimateOnEndShowTransforms;
		/// <summary>
		/// Key registered with the tutorial service for the shown notification, kept so it can be
		/// removed on the next show or on hide.
		/// </summary>
		string tutorialKey;

		public GuiNotification GuiNotification { get; set; }

		public bool FirstShow { get; set; }

		AgeTransform INotificationWindow.AgeTransform
		{
			get { return AgeTransform; }
		}

		bool INotificationWindow.Visible
		{
			get { return Visible; }
		}

		bool INotificationWindow.Showing
		{
			get { return Showing; }
		}

		bool INotificationWindow.Hiding
		{
			get { return Hiding; }
		}

		/// <summary>
		/// GuiBound properties are filled by GuiBoundAttribute.BindAllProperties in Load and are
		/// null before it.
		/// </summary>
		[GuiBoundAttribute]
		protected AgeControlButton ModalButton { get; set; }

		[GuiBoundAttribute]
		protected AgeTransform TitleGroup { get; set; }

		[GuiBoundAttribute]
		protected AgeTransform MainContainer { get; set; }

		[GuiBoundAttribute]
		protected AgeControlButton NextNotificationButton { get; set; }

		[GuiBoundAttribute]
		protected AgeControlButton PreviousNotificationButton { get; set; }

		[GuiBoundAttribute]
		protected AgePrimitiveImage NotificationIcon { get; set; }

		[GuiBoundAttribute]
		protected AgePrimitiveImage NotificationImage { get; set; }

		[GuiBoundAttribute]
		protected AgePrimitiveLabel NotificationTitle { get; set; }

		[GuiBoundAttribute]
		protected AgePrimitiveLabel NotificationDescription { get; set; }

		[GuiBoundAttribute]
		protected AgeControlToggle AutoPopupToggle { get; set; }

		[GuiBoundAttribute]
		protected AgeControlButton MinimizeButton { get; set; }

		[GuiBoundAttribute]
		protected AgeControlButton DismissButton { get; set; }

		[GuiBoundAttribute]
		protected AgeControlButton ShowLocationButton { get; set; }

		/// <summary>
		/// The method name strings must match the callbacks below; a renamed callback no longer
		/// matches its string. Virtual so subclasses can bind more controls.
		/// </summary>
		public virtual void BindControls()
		{
			ModalButton.OnActivateObject = base.gameObject;
			ModalButton.OnActivateMethod = "OnMinimizeCb";
			NextNotificationButton.OnActivateObject = base.gameObject;
			NextNotificationButton.OnActivateMethod = "OnNextNotificationCb";
			PreviousNotificationButton.OnActivateObject = base.gameObject;
			PreviousNotificationButton.OnActivateMethod = "OnPreviousNotificationCb";
			AutoPopupToggle.OnSwitchObject = base.gameObject;
			AutoPopupToggle.OnSwitchMethod = "OnSwitchAutoPopupCb";
			MinimizeButton.OnActivateObject = base.gameObject;
			MinimizeButton.OnActivateMethod = "OnMinimizeCb";
			DismissButton.OnActivateObject = base.gameObject;
			DismissButton.OnActivateMethod = "OnDismissCb";
			ShowLocationButton.OnActivateObject = base.gameObject;
			ShowLocationButton.OnActivateMethod = "OnShowLocationCb";
		}

		/// <summary>
		/// Right click or exit minimizes, up goes to the next notification, down to the previous;
		/// returns true only when the action is consumed.
		/// </summary>
		public virtual bool HandleInput(StaticString inputAction)
		{
			if (inputAction == InputAction.RightClick || inputAction == InputAction.Exit)
			{
				this.OnMinimizeCb(null);
				return true;
			}
			if (inputAction == InputAction.Up)
			{
				this.OnNextNotificationCb(null);
				return true;
			}
			if (inputAction == InputAction.Down)
			{
				this.OnPreviousNotificationCb(null);
				return true;
			}
			return false;
		}

		public bool IsBoundTo(GuiNotification guiNotif)
		{
			return GuiNotification == guiNotif;
		}

		protected override IEnumerator Load()
		{
			yield return base.Load();
			// Properties must be bound before BindControls reads them.
			GuiBoundAttribute.BindAllProperties(this);
			this.BindControls();
			GuiButtonAligner[] buttonAligners = this.GetComponentsInChildren<GuiButtonAligner>();
			for (int i = 0; i < buttonAligners.Length; i++)
			{
				buttonAligners[i].Align();
			}

			if (this.NotificationImage != null)
			{
				// The image takes over mouse coverage from the window; the |= keeps it on if it
				// was already set.
				this.NotificationImage.AgeTransform.CoversMouse |= base.AgeTransform.CoversMouse;
			}
		}

		protected override void OnBeginShow(bool instant)
		{
			base.OnBeginShow(instant);
			// Example: an upscale factor of 1.5 gives a ratio of 1, so 1324 wide and the title
			// height plus 712 high; a factor of 3 gives 2648 and title height plus 1424.
			float upscaleRatio = AgeUtils.CurrentUpscaleFactor() / 1.5f;
			this.MainContainer.Width = Mathf.RoundToInt(NotificationImageWidth * upscaleRatio);
			this.MainContainer.Height = this.TitleGroup.Height + Mathf.Round(NotificationImageHeight * upscaleRatio);
			bool hasLocation = this.GuiNotification.HasLocation;
			this.ShowLocationButton.AgeTransform.Visible = hasLocation;
			this.ShowLocationButton.AgeTransform.Enable = hasLocation;
			// Subscribed on each show and removed in OnBeginHide; the removal matches because
			// delegates on the same target and method compare equal.
			Gui.GuiNotificationService.PlayerEmpireNotificationsCollectionChanged += new CollectionChangeEventHandler(this.GuiNotificationService_PlayerEmpireNotificationsCollectionChanged);
			MainContainer.StartAllModifiers(true, false);
			base.Dirty = true;

			// On the first show these stay hidden until OnEndShow animates them in; on later shows
			// they appear at once with modifiers reset.
			for (int i = 0; i < AnimateOnEndShowTransforms.Length; i++)
			{
				if (this.FirstShow)
				{
					this.AnimateOnEndShowTransforms[i].Visible = false;
				}
				else
				{
					this.AnimateOnEndShowTransforms[i].Visible = true;
					this.AnimateOnEndShowTransforms[i].ResetAllModifiers(false, true, true);
				}
			}

			this.NotifyVisibilityChanged();

			// The previous key is removed before the current notification's type is registered, so
			// one key is held at a time.
			ITutorialManagementService service = Services.GetService<ITutorialManagementService>();
			if (service != null)
			{
				if (!String.IsNullOrEmpty(tutorialKey))
				{
					service.RemoveKey(tutorialKey);
				}
				tutorialKey = this.GuiNotification.GetType().ToString();
				service.AddKey(tutorialKey);
			}
		}

		/// <summary>
		/// Reveals and animates the transforms OnBeginShow hid, now that the show transition has
		/// ended.
		/// </summary>
		protected override void OnEndShow()
		{
			base.OnEndShow();
			if (this.FirstShow)
			{
				for (int i = 0; i < AnimateOnEndShowTransforms.Length; i++)
				{
					AnimateOnEndShowTransforms[i].Visible = true;
					AnimateOnEndShowTransforms[i].StartAllModifiers(true, true);
				}
			}
		}

		protected override void OnBeginHide(bool instant)
		{
			MainContainer.StartAllModifiers(false, false);
			Gui.GuiNotificationService.PlayerEmpireNotificationsCollectionChanged -= new CollectionChangeEventHandler(this.GuiNotificationService_PlayerEmpireNotificationsCollectionChanged);
			base.OnBeginHide(instant);
			this.NotifyVisibilityChanged();
		}

		/// <summary>
		/// Removes the tutorial key when a tutorial service exists, and clears both images.
		/// </summary>
		protected override void OnEndHide()
		{
			if (!String.IsNullOrEmpty(tutorialKey))
			{
				ITutorialManagementService service = Amplitude.Unity.Framework.Services.GetService<ITutorialManagementService>();
				if (service != null)
				{
					service.RemoveKey(tutorialKey);
				}
			}
			this.NotificationIcon.Image = null;
			this.NotificationImage.Image = null;
			base.OnEndHide();
		}

		protected virtual void OnDismissCb(GameObject obj = null)
		{
			Gui.GuiNotificationService.DismissGuiNotification(this.GuiNotification, true);
		}

		/// <summary>
		/// Does nothing without a location, matching the hidden button set in OnBeginShow.
		/// </summary>
		protected virtual void OnShowLocationCb(GameObject obj = null)
		{
			if (this.GuiNotification.HasLocation)
			{
				this.GuiNotification.ShowLocation();
				Gui.GuiNotificationService.ToggleGuiNotification(this.GuiNotification, false);
			}
		}

		/// <summary>
		/// The window is hidden when the game is released.
		/// </summary>
		protected override void OnGameReleasing()
		{
			base.OnGameReleasing();
			Gui.GuiService.HideWindow(this, false);
		}

		protected virtual void OnMinimizeCb(GameObject obj = null)
		{
			Gui.GuiNotificationService.ToggleGuiNotification(this.GuiNotification, true);
		}

		protected virtual void OnNextNotificationCb(GameObject obj = null)
		{
			Gui.GuiNotificationService.NavigateToNextNotification(this.GuiNotification);
		}

		protected virtual void OnPreviousNotificationCb(GameObject obj = null)
		{
			Gui.GuiNotificationService.NavigateToPreviousNotification(this.GuiNotification);
		}

		protected virtual void OnSwitchAutoPopupCb(GameObject obj = null)
		{
			this.GuiNotification.AutoPopUp = this.AutoPopupToggle.State;
		}

		/// <summary>
		/// Image and description are reloaded only while visible, so subclasses that hide them or
		/// set their own keep their content; navigation buttons are refreshed too.
		/// </summary>
		protected override void Refresh()
		{
			base.Refresh();
			this.NotificationIcon.Image = this.GuiNotification.GetIcon(Gui.ImageSize.Medium);
			if (this.NotificationImage.AgeTransform.Visible)
			{
				this.NotificationImage.Image = this.GuiNotification.GetImage();
			}
			this.NotificationTitle.Text = this.GuiNotification.GetTitle();
			if (this.NotificationDescription.AgeTransform.Visible)
			{
				this.NotificationDescription.Text = this.GuiNotification.GetDescription();
			}
			this.AutoPopupToggle.State = this.GuiNotification.AutoPopUp;
			this.RefreshNavigation();
		}

		/// <summary>
		/// Keeps the navigation buttons current as notifications are added or removed while shown.
		/// </summary>
		private void GuiNotificationService_PlayerEmpireNotificationsCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			this.RefreshNavigation();
		}

		private void RefreshNavigation()
		{
			this.NextNotificationButton.AgeTransform.Enable = Gui.GuiNotificationService.CanNavigateToNextNotification(this.GuiNotification);
			this.PreviousNotificationButton.AgeTransform.Enable = Gui.GuiNotificationService.CanNavigateToPreviousNotification(this.GuiNotification);
		}
	}
