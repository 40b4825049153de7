/*
 * Records a timed diplomatic effect between two empires, with its text localized once when it is
 * created. Empires are saved only as indices, and LoadGame must run after deserialization to turn
 * those indices back into Empire references; Release drops the references again. For the two
 * system-targeting effect types, GetLocalizedContent adds the names of the affected colonies to
 * the stored text.
 */
using System.Collections.Generic;
using System.Text;
using Amplitude.Serialization;

public class ActiveContextualDiplomacyEffect : ISerializable
{
	/// <summary>
	/// Content is localized here, so SerializeAttributes writes the localized text rather than the
	/// key it came from.
	/// </summary>
	public ActiveContextualDiplomacyEffect(Empire empire, Empire otherEmpire, ActiveContextualDiplomacyEffectType type, string content, int duration)
	{
		this._empireIndex = empire.Index;
		this._otherEmpireIndex = otherEmpire.Index;
		this.Empire = empire;
		this.OtherEmpire = otherEmpire;
		this.EffectType = type;
		this.Content = AgeLocalizer.Instance.LocalizeString(content);
		this.Duration = duration;
	}

	/// <summary>
	/// Used by the serializer; Empire and OtherEmpire stay null until LoadGame resolves the saved
	/// indices.
	/// </summary>
	public ActiveContextualDiplomacyEffect()
	{
	}

	// empireIndex and otherEmpireIndex should be initialized by the serializer
	private int _empireIndex;
	private int _otherEmpireIndex;

	public Empire Empire { get; private set; }
	public Empire OtherEmpire { get; private set; }
	public ActiveContextualDiplomacyEffectType EffectType { get; private set; }
	public string Content { get; private set; }
	public int Duration { get; set; }

	public string GetLocalizedContent()
	{
		// special case for those complicated content
		if (this.EffectType == ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystems
		    || this.EffectType == ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystemsInverted)
		{
			List<ColonizedStarSystem> affectedSystems = new List<ColonizedStarSystem>();
			// The inverted type passes the two empires to FillSystems in the opposite order.
			if (this.EffectType == ActiveContextualDiplomacyEffectType.DiplomaticTemporaryEffectOnSystems)
			{
				DiplomaticPressureEffectDefinition_Systems.FillSystems(this.Empire, this.OtherEmpire, affectedSystems);
			}
			else
			{
				DiplomaticPressureEffectDefinition_Systems.FillSystems(this.OtherEmpire, this.Empire, affectedSystems);
			}

			string colonyList = string.Empty;
			// With affected systems A and B and Content "Trade penalty", the result is "Trade
			// penalty (A, B)"; with no systems, Content is returned unchanged.
			if (affectedSystems.Count > 0)
			{
				StringBuilder colonyListBuilder = new StringBuilder();
				colonyListBuilder.Append(" (");
				for (int i = 0; i < affectedSystems.Count; i++)
				{
					ColonizedStarSystem colony = affectedSystems[i];
					colonyListBuilder.Append(colony.LocalizedName);
					if (i < affectedSystems.Count - 1)
					{
						colonyListBuilder.Append(", ");
					}
				}
				colonyListBuilder.Append(")");

				colonyList = colonyListBuilder.ToString();
			}

			return this.Content + colonyList;
		}

		return this.Content;
	}

	public void LoadGame(Game game)
	{
		// Both saved indices must be valid positions in game.Empires, or the lookup fails.
		this.Empire = game.Empires[this._empireIndex];
		this.OtherEmpire = game.Empires[this._otherEmpireIndex];
	}

	public void Release()
	{
		this.Empire = null;
		this.OtherEmpire = null;
	}

	public void SerializeAttributes(IAttributesSerializer serializer, IVersionProvider versionProvider)
	{
		this._empireIndex = serializer.SerializeAttribute("EmpireIndex", this._empireIndex);
		this._otherEmpireIndex = serializer.SerializeAttribute("OtherEmpireIndex", this._otherEmpireIndex);
		this.EffectType = serializer.SerializeAttribute<ActiveContextualDiplomacyEffectType>("EffectType", this.EffectType);
		this.Content = serializer.SerializeAttribute("Content", this.Content);
		this.Duration = serializer.SerializeAttribute("Duration", this.Duration);
	}

	public void SerializeElements(IElementsSerializer serializer, IVersionProvider versionProvider)
	{
	}
}
