// Stand-in for the engine's frame loop, which the host program runs: each frame starts the new
// script components (running a Start that returns IEnumerator as a coroutine), calls Update,
// steps the coroutines, then calls OnPreRender on the scripts of enabled cameras. Run plays frames
// until the game calls Application.Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class EngineLoop {
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

		internal static bool QuitRequested { get; set; }

		internal static int FrameCount { get; private set; }

		public static void Run(Action afterFrame) {
			EngineLoop.QuitRequested = false;
			while (!EngineLoop.QuitRequested) {
				EngineLoop.Frame();
				afterFrame();
			}
		}

		public static void Frame() {
			EngineLoop.FrameCount++;
			// A coroutine started during this frame waits for the next one to resume.
			Coroutine[] coroutines = EngineLoop.Coroutines.ToArray();
			foreach (MonoBehaviour behaviour in EngineLoop.Behaviours()) {
				if (!behaviour.Started) {
					behaviour.Started = true;
					IEnumerator routine = EngineLoop.SendMessage(behaviour, "Start") as IEnumerator;
					if (routine != null) {
						behaviour.StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour behaviour in EngineLoop.Behaviours()) {
				if (behaviour.enabled && behaviour.Started) {
					EngineLoop.SendMessage(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in coroutines) {
				coroutine.Step();
			}
			EngineLoop.Coroutines.RemoveAll(coroutine => coroutine.IsDone);
			foreach (MonoBehaviour behaviour in EngineLoop.Behaviours()) {
				Camera camera = behaviour.gameObject.GetComponent<Camera>();
				if (camera != null && camera.enabled) {
					EngineLoop.SendMessage(behaviour, "OnPreRender");
				}
			}
		}

		internal static object SendMessage(object target, string message) {
			for (Type type = target.GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					return EngineLoop.Invoke(method, target, null);
				}
			}
			return null;
		}

		/// <summary>Calls the named method that takes one argument, or none.</summary>
		internal static void SendMessage(object target, string message, object value) {
			for (Type type = target.GetType(); type != null; type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name == message && parameters.Length <= 1) {
						EngineLoop.Invoke(method, target, parameters.Length == 0 ? null : new object[] { value });
						return;
					}
				}
			}
		}

		private static object Invoke(MethodInfo method, object target, object[] arguments) {
			try {
				return method.Invoke(target, arguments);
			} catch (TargetInvocationException exception) {
				ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
				return null;
			}
		}

		private static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in GameObject.All.ToArray()) {
				foreach (Component component in gameObject.Components.ToArray()) {
					if (component is MonoBehaviour) {
						behaviours.Add((MonoBehaviour)component);
					}
				}
			}
			return behaviours;
		}
	}
}
