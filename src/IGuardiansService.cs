/// <summary>
/// The guardians of the galaxy: the count of guardian populations that every major empire keeps,
/// and the peace or war descriptors of the guardian populations.
/// </summary>
public interface IGuardiansService {
	void UpdateGlobalGuardianCount(int change);

	bool IsAtWarWithGuardians(MajorEmpire empire);

	void UpdatePopulationDiplomacyDescriptor(Population population, bool isAtWar);
}
