// Stand-in for the test automation framework's HighPerformanceCounter: it measures the time from
// its start to its stop; stopping a counter that was not started is a fault.
using System;
using System.Diagnostics;

namespace Cyrotor {
	public class HighPerformanceCounter {
		private readonly Stopwatch stopwatch = new Stopwatch();

		public HighPerformanceCounter(float sampleSeconds) {
		}

		public void Start() {
			this.stopwatch.Restart();
		}

		public void Stop() {
			if (!this.stopwatch.IsRunning) {
				throw new InvalidOperationException("The counter is stopped without having started.");
			}
			this.stopwatch.Stop();
		}
	}
}
