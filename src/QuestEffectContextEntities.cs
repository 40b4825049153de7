/*
 * Holds the target entity guids and resolves them through the entity repository each time
 * GetTargets is enumerated. It yields, in stored order, only the entities that the repository
 * still holds. The guids are saved as an element of ulongs and converted back when read.
 */
using System.Collections.Generic;
using System.Linq;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// The context of a quest effect that applies to entities of the game, by their ids.
/// </summary>
public class QuestEffectContextEntities : QuestEffectContext {
	public QuestEffectContextEntities(GameEntityGUID[] entityGUIDs) {
		this.EntityGUIDs = entityGUIDs;
	}

	private QuestEffectContextEntities() {
	}

	public GameEntityGUID[] EntityGUIDs { get; private set; }

	public override IEnumerable<IGameEntity> GetTargets() {
		IGameEntityRepositoryService gameEntityRepositoryService = Services.GetService<IGameEntityRepositoryService>();
		foreach (GameEntityGUID guid in this.EntityGUIDs) {
			IGameEntity entity;
			if (gameEntityRepositoryService.TryGetValue(guid, out entity)) {
				yield return entity;
			}
		}
	}

	public override void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
		// Passes null when there are no guids; the array that comes back replaces EntityGUIDs when
		// saving and when loading.
		ulong[] guids = serializer.SerializeElement<ulong[]>("EntityGUIDs", this.EntityGUIDs != null ? this.EntityGUIDs.Select(guid => (ulong)guid).ToArray() : null);
		this.EntityGUIDs = guids.Select(guid => (GameEntityGUID)guid).ToArray();
	}
}
