using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Event;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;

/// <summary>
/// The application's downloadable content service: it holds one entry of each DownloadableContent
/// class of the build, in catalog order, ignites them, and keeps the ship skins that they register
/// per affinity mapping; it tells the player of the contents and unlocks new to them. Ownership
/// comes from the store, which is not running here.
/// </summary>
public class DownloadableContentManager : Manager, IDownloadableContentService {
	private readonly Dictionary<StaticString, List<StaticString>> shipCustomSkins = new Dictionary<StaticString, List<StaticString>>();
	private readonly HashSet<StaticString> announcedContents = new HashSet<StaticString>();

	public DownloadableContent[] DownloadableContents { get; private set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
		this.StartCoroutine(this.BindService<IGameService>(service => service.GameChange += this.GameService_GameChange));
		this.DownloadableContents = typeof(DownloadableContent).Assembly.GetTypes()
			.Where(type => type.IsSubclassOf(typeof(DownloadableContent)) && !type.IsAbstract)
			.Select(type => (DownloadableContent)Activator.CreateInstance(type))
			.OrderBy(downloadableContent => downloadableContent.Number)
			.ToArray();
		foreach (DownloadableContent downloadableContent in this.DownloadableContents) {
			downloadableContent.Ignite(this);
		}
		Services.AddService<IDownloadableContentService>(this);
	}

	public void RegisterShipCustomSkin(StaticString affinityMapping, StaticString skin) {
		List<StaticString> skins;
		if (!this.shipCustomSkins.TryGetValue(affinityMapping, out skins)) {
			skins = new List<StaticString>();
			this.shipCustomSkins.Add(affinityMapping, skins);
		}
		if (!skins.Contains(skin)) {
			skins.Add(skin);
		}
	}

	public IEnumerable<StaticString> GetShipCustomSkins(StaticString affinityMapping) {
		List<StaticString> skins;
		return this.shipCustomSkins.TryGetValue(affinityMapping, out skins) ? skins : Enumerable.Empty<StaticString>();
	}

	/// <summary>
	/// When a game has loaded, the player is told of each content of the catalog, and each unlock
	/// that the GUI shows, that this application has not told of yet.
	/// </summary>
	private void GameService_GameChange(object sender, GameChangeEventArgs e) {
		IEventService eventService = Services.GetService<IEventService>();
		if (e.Action != GameChangeAction.Load || eventService == null) {
			return;
		}
		foreach (DownloadableContent downloadableContent in this.DownloadableContents) {
			if (this.announcedContents.Add(downloadableContent.Name)) {
				eventService.Notify(new EventNewDownloadableContent(Gui.PlayerEmpire, downloadableContent.Name));
			}
		}
		IDatabase<UnlockDatatableElement> unlocks = Databases.GetDatabase<UnlockDatatableElement>(false);
		foreach (UnlockDatatableElement unlock in unlocks != null ? unlocks.GetValues() : new UnlockDatatableElement[0]) {
			if (Gui.GetGuiElement(unlock.Name) is ContentGuiElement && this.announcedContents.Add(unlock.Name)) {
				eventService.Notify(new EventNewUnlockedContent(Gui.PlayerEmpire, unlock.Name));
			}
		}
	}

	protected override void Releasing() {
		Services.RemoveService<IDownloadableContentService>();
		base.Releasing();
	}
}
