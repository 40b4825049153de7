// Stand-in for the framework's Services: the registry of the services, by the type they are
// published under.
using System;
using System.Collections.Generic;

namespace Amplitude.Unity.Framework {
	public static class Services {
		private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		public static void AddService<T>(T service) where T : class {
			Services.services[typeof(T)] = service;
		}

		public static void RemoveService<T>() where T : class {
			Services.services.Remove(typeof(T));
		}

		public static T GetService<T>() where T : class {
			object service;
			return Services.services.TryGetValue(typeof(T), out service) ? (T)service : null;
		}

		public static Amplitude.WeakReference<T> GetServiceWeakRef<T>() where T : class {
			T service = Services.GetService<T>();
			return service != null ? new Amplitude.WeakReference<T>(service) : null;
		}
	}
}
