using System.Collections;
using Amplitude.Unity.Framework;

/// <summary>
/// A game ancillary that publishes itself as one service of the game while it is bound.
/// </summary>
public abstract class ServiceGameAncillary<TService> : GameAncillary where TService : class {
	public override IEnumerator BindServices(IServiceContainer serviceContainer) {
		yield return base.BindServices(serviceContainer);
		serviceContainer.AddService<TService>(this as TService);
	}

	public override void UnbindServices(IServiceContainer serviceContainer) {
		serviceContainer.RemoveService<TService>();
		base.UnbindServices(serviceContainer);
	}
}
