/*
 * Registers a custom ship skin under an affinity mapping name.
 */
using Amplitude;

public interface IDownloadableContentService {
	void RegisterShipCustomSkin(StaticString affinityMapping, StaticString skin);
}
