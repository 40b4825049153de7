using System.Collections.Generic;
using Amplitude;
using Amplitude.Unity.Gui;

/// <summary>
/// A card of the galaxy view over a thing of a battle (its holder), bound to it: its positionning
/// places it by the holder, facing the galaxy screen's camera; it keeps the sum of the changes of
/// each property of the holder that its controller records, and shows them again when shown.
/// </summary>
public abstract class BattleEntityCard : GuiPanel {
	private readonly Dictionary<StaticString, float> recordedValues = new Dictionary<StaticString, float>();

	public IGuiBattleCardHolder GuiBattleCardHolder { get; private set; }

	public GuiGalaxyScreen GuiGalaxyScreen { get; private set; }

	public BattleEntityCardPositionning Positionning {
		get { return this.GetComponent<BattleEntityCardPositionning>(); }
	}

	public void Bind(IGuiBattleCardHolder battleCardHolder, GalaxyEncounter galaxyEncounter, List<IGuiBattleCardHolder> visibilityObstacles) {
		this.GuiBattleCardHolder = battleCardHolder;
		this.GuiGalaxyScreen = galaxyEncounter.GuiGalaxyScreen;
		this.Positionning.Setup(this, battleCardHolder);
	}

	public void Unbind() {
		this.Positionning.Release();
		this.GuiBattleCardHolder = null;
		this.recordedValues.Clear();
	}

	public void RecordPropertyValueChange(StaticString propertyName, float deltaValue) {
		this.recordedValues[propertyName] = this.GetRecordedValue(propertyName) + deltaValue;
		if (this.AgeTransform.Visible) {
			this.RefreshNow();
		}
	}

	protected float GetRecordedValue(StaticString propertyName) {
		float value;
		this.recordedValues.TryGetValue(propertyName, out value);
		return value;
	}
}
