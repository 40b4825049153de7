// Stand-in for the framework's game object extensions: a message sent to a game object's
// components with a value that may be null.
using UnityEngine;

namespace Amplitude.Extensions {
	public static class GameObjectExtensions {
		public static void SendMessageNullable<T>(this GameObject gameObject, string methodName, T value) {
			gameObject.SendMessage(methodName, value);
		}
	}
}
