// Stand-in for the engine's UnityEngine.Object: Destroy takes a GameObject, with its components
// and their coroutines, and its children, out of the engine loop; FindObjectsOfType finds the
// components of a type of the objects in it.
using System.Linq;

namespace UnityEngine {
	public class Object {
		public static void Destroy(Object target) {
			GameObject gameObject = target as GameObject;
			if (gameObject != null) {
				GameObject.All.Remove(gameObject);
				EngineLoop.Coroutines.RemoveAll(coroutine => coroutine.Owner.gameObject == gameObject);
				for (int index = 0; index < gameObject.transform.childCount; index++) {
					Object.Destroy(gameObject.transform.GetChild(index).gameObject);
				}
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.All.SelectMany(gameObject => gameObject.Components).OfType<T>().ToArray();
		}
	}
}
