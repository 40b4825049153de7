namespace Quest {
	/// <summary>
	/// A quest of an empire.
	/// </summary>
	public class Quest {
		/// <summary>
		/// Finds the state of the empire's metaplot quest line. The quests come with the quest
		/// manager, which is not in the build yet: until then no empire has a metaplot quest.
		/// </summary>
		public static void FindMetaplotState(MajorEmpire empire, out MetaplotState metaplotState, out bool metaplotSuccess) {
			metaplotState = MetaplotState.None;
			metaplotSuccess = false;
		}
	}
}
