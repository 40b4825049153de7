// Stand-in for the test automation framework's runner: it finds the functional tests of an
// assembly (its static methods that carry FunctionalTestMethodAttribute) and plays each one's
// coroutine in the engine's frames, one after the other. A test that throws fails with what it
// threw; the runner then closes the session that it left open, so that the next one starts from
// the main menu. It prints each test's result.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Session;

namespace Cyrotor.Test {
	public static class FunctionalTestRunner {
		public static MethodInfo[] FindEntries(Assembly assembly) {
			return assembly.GetTypes()
				.SelectMany(type => type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				.Where(method => method.IsDefined(typeof(FunctionalTestMethodAttribute), false))
				.ToArray();
		}

		/// <summary>Plays the tests; each one's failure, or null when it passed, goes to the results.</summary>
		public static IEnumerator Run(IEnumerable<MethodInfo> entries, IDictionary<string, Exception> results) {
			foreach (MethodInfo entry in entries) {
				Exception failure = null;
				Console.WriteLine("[FunctionalTest] {0}: started", entry.Name);
				yield return FunctionalTestRunner.Play((IEnumerator)entry.Invoke(null, null), exception => failure = exception);
				if (Services.GetService<ISessionService>().Session != null) {
					yield return FunctionalTestRunner.Play(Services.GetService<ITestAutomationService>().CloseSession(), exception => failure = failure ?? exception);
				}
				results[entry.Name] = failure;
				Console.WriteLine("[FunctionalTest] {0}: {1}", entry.Name, failure == null ? "passed" : "failed: " + failure.GetType().Name + ": " + failure.Message);
			}
			Console.WriteLine("[FunctionalTest] {0} passed, {1} failed", results.Values.Count(failure => failure == null), results.Values.Count(failure => failure != null));
		}

		/// <summary>Plays the coroutine, a step a frame, handing what it throws to the handler.</summary>
		private static IEnumerator Play(IEnumerator routine, Action<Exception> failed) {
			Amplitude.Coroutine coroutine = Amplitude.Coroutine.StartCoroutine(routine, failed);
			while (coroutine.Step()) {
				yield return coroutine.Current;
			}
		}
	}
}
