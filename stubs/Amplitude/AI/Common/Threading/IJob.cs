// Stand-in for the framework's IJob: work that the job scheduler runs until it is done.
namespace Amplitude.AI.Common.Threading {
	public interface IJob {
		JobScheduler.JobState CurrentJobState { get; set; }

		JobScheduler.JobState Run();

		void OnJobFinished();
	}
}
