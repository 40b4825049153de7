// Stand-in for the framework's Amplitude.WeakReference<T>: a reference that does not keep its
// target alive. The class in the global namespace lets the files that import both System and
// Amplitude name it without clashing with System.WeakReference<T>.
public class WeakReference<T> where T : class {
	private readonly System.WeakReference<T> reference;

	public WeakReference(T target) {
		this.reference = new System.WeakReference<T>(target);
	}

	public T Target {
		get {
			T target;
			return this.reference.TryGetTarget(out target) ? target : null;
		}
	}

	public bool IsAlive {
		get { return this.Target != null; }
	}
}

namespace Amplitude {
	public class WeakReference<T> : global::WeakReference<T> where T : class {
		public WeakReference(T target) : base(target) {
		}
	}
}
