using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Amplitude;
using Amplitude.Unity.Framework;

/// <summary>
/// The application's downloadable content service: it holds one entry of each DownloadableContent
/// class of the build, in catalog order, ignites them, and keeps the ship skins that they register
/// per affinity mapping. Ownership comes from the store, which is not running here.
/// </summary>
public class DownloadableContentManager : Manager, IDownloadableContentService {
	private readonly Dictionary<StaticString, List<StaticString>> shipCustomSkins = new Dictionary<StaticString, List<StaticString>>();

	public DownloadableContent[] DownloadableContents { get; private set; }

	public override IEnumerator BindServices() {
		yield return base.BindServices();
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

	protected override void Releasing() {
		Services.RemoveService<IDownloadableContentService>();
		base.Releasing();
	}
}
