// Stand-in for the test automation framework's ITestAutomationService: the steps that a functional
// test yields, each a coroutine that ends when its step is done, or fails the test.
using System.Collections;
using Amplitude.Unity.Session;

namespace Cyrotor.Test {
	public interface ITestAutomationService {
		IEnumerator WaitUntilReady();

		IEnumerator WaitForWindow(string windowName);

		IEnumerator WaitForWindowHide(string windowName);

		IEnumerator OpenWindow(string windowName);

		IEnumerator HideWindow(string windowName);

		IEnumerator SetDefaultGameSettings();

		IEnumerator SetGameSetting(string path, string value);

		IEnumerator SetGameOption(string path, string value);

		IEnumerator SetSlotFaction(int slot, string factionName);

		IEnumerator OpenLobbyAndWatchSessionOpening(SessionMode sessionMode);

		IEnumerator StartSession();

		IEnumerator CloseSession();

		IEnumerator WaitForMainTurn();

		IEnumerator WaitForMainTurnAndSkipCutscene();

		IEnumerator ActivateAllAIs();

		IEnumerator ActivateAIOnSlot(int slot, bool active);

		IEnumerator SwitchToEmpire(int empireIndex);

		IEnumerator LaunchAutoTurn(int turns, float turnDuration);

		bool IsGameEnded();

		IEnumerator QuickSave();

		IEnumerator LoadLastSave();
	}
}
