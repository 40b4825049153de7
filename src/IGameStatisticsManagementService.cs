public interface IGameStatisticsManagementService {
}
