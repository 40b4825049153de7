using System;
using System.Collections;
using Amplitude.Serialization;
using Amplitude.Unity.Framework;

/// <summary>
/// The base of the game's ancillaries. The game creates one of each ancillary class, then takes
/// them through Ignite, BindServices, OnGalaxyLoaded and LoadGame; PreRelease, UnbindServices and
/// Release end them. Each is saved with the game through its serialization methods.
/// </summary>
public abstract class GameAncillary : ISerializable {
	public Game Game { get; internal set; }

	public virtual IEnumerator Ignite(IServiceContainer serviceContainer) {
		yield break;
	}

	public virtual IEnumerator BindServices(IServiceContainer serviceContainer) {
		return this.BindServices();
	}

	public virtual void UnbindServices(IServiceContainer serviceContainer) {
	}

	public virtual IEnumerator OnGalaxyLoaded(Galaxy galaxy) {
		yield break;
	}

	public virtual IEnumerator LoadGame(Game game) {
		yield break;
	}

	public virtual void PreRelease() {
	}

	public void Release() {
		this.Releasing();
	}

	public virtual void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider) {
	}

	public virtual void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider) {
	}

	protected IEnumerator BindServices() {
		yield break;
	}

	/// <summary>Waits for a service to be published, then hands it to the action.</summary>
	protected IEnumerator BindService<T>(Action<T> action) where T : class {
		while (Services.GetService<T>() == null) {
			yield return null;
		}
		action(Services.GetService<T>());
	}

	/// <summary>Waits for a service to be published, then hands a weak reference to it to the action.</summary>
	protected IEnumerator BindService<T>(Action<Amplitude.WeakReference<T>> action) where T : class {
		return this.BindService<T>(service => action(new Amplitude.WeakReference<T>(service)));
	}

	protected virtual void Releasing() {
	}
}
