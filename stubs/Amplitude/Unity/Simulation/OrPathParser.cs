// Stand-in for the framework's OrPathParser: the evaluations of modifier paths that a description
// of effects may be given; the GUI gives none.
namespace Amplitude.Unity.Simulation {
	public static class OrPathParser {
		public class ModifierPathEvaluation {
		}
	}
}
