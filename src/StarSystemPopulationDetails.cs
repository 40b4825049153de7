/*
 * Fills a GUI table with one labelled line for each population of a colonized star system, showing
 * the population's affinity title and its count. Bind stores the system and the table, and Refresh
 * reads both of them, so Bind must run before any Refresh. Unbind clears the two fields again.
 */
using System.Linq;
using Amplitude.Unity.Gui;
using UnityEngine;

/// <summary>
/// The populations of a colony, a line each in its table: the population and its count.
/// </summary>
public class StarSystemPopulationDetails : GuiBehaviour {
	public Transform PopulationLinePrefab;

	private ColonizedStarSystem colonizedStarSystem;
	private AgeTransform populationsTable;

	public void Bind(ColonizedStarSystem colonizedStarSystem, AgeTransform populationsTable) {
		this.colonizedStarSystem = colonizedStarSystem;
		this.populationsTable = populationsTable;
	}

	public void Unbind() {
		this.colonizedStarSystem = null;
		this.populationsTable = null;
	}

	public void Refresh() {
		Population[] populations = this.colonizedStarSystem.PopulationsByAffinity.Values.ToArray();
		this.populationsTable.ReserveChildren(populations.Length, this.PopulationLinePrefab, "PopulationLine");
		// Lines are filled in array order, so line i shows populations[i] as the affinity's title,
		// a colon, then the count, as in "X: 3".
		this.populationsTable.RefreshChildrenArray(populations, (line, population, index) => line.GetComponent<AgePrimitiveLabel>().Text = string.Format("{0}: {1}", Gui.GetTitle(population.Affinity), population.Count));
	}
}
