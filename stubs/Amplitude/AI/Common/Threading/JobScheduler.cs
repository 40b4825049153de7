// Stand-in for the framework's JobScheduler: each frame it runs the registered jobs that wait, and
// tells each job that is done that it has finished.
using System.Collections;
using System.Collections.Generic;
using Amplitude.Unity.Framework;

namespace Amplitude.AI.Common.Threading {
	public class JobScheduler : Manager, IJobSchedulerService {
		private readonly List<IJob> jobs = new List<IJob>();

		public enum JobState {
			Waiting,
			Done,
		}

		public override IEnumerator BindServices() {
			yield return base.BindServices();
			Services.AddService<IJobSchedulerService>(this);
		}

		public void RegisterJob(IJob job) {
			this.jobs.Add(job);
		}

		public void UnregisterJob(IJob job) {
			this.jobs.Remove(job);
		}

		protected void Update() {
			foreach (IJob job in this.jobs.ToArray()) {
				if (job.CurrentJobState == JobState.Waiting) {
					job.Run();
				}
				if (job.CurrentJobState == JobState.Done) {
					job.OnJobFinished();
				}
			}
		}

		protected override void Releasing() {
			Services.RemoveService<IJobSchedulerService>();
			base.Releasing();
		}
	}
}
