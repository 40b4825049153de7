// Stand-in for the framework's IJobSchedulerService.
namespace Amplitude.AI.Common.Threading {
	public interface IJobSchedulerService {
		void RegisterJob(IJob job);

		void UnregisterJob(IJob job);
	}
}
