// Stand-in for the engine's UnityEngine.Object: Destroy takes a GameObject, with its components
// and their coroutines, out of the engine loop.
namespace UnityEngine {
	public class Object {
		public static void Destroy(Object target) {
			GameObject gameObject = target as GameObject;
			if (gameObject != null) {
				GameObject.All.Remove(gameObject);
				EngineLoop.Coroutines.RemoveAll(coroutine => coroutine.Owner.gameObject == gameObject);
			}
		}
	}
}
