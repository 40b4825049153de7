using Amplitude;
using Amplitude.Unity.Framework;
using System.Xml.Serialization;

/// <summary>A Game statistic definition. Used by an ActiveGameStatisticsRecording snapshot in order to write a value.</summary>
public abstract class GameStatisticDefinition : DatatableElement {
	public GameStatisticDefinition() {
		this.Tags = new Tags();
	}

	/// <summary>Gets or sets the tags.</summary>
	/// <value>The tags.</value>
	[XmlIgnore]
	public Tags Tags { get; private set; }

	/// <summary>Gets or sets the XML serializable tags.</summary>
	/// <value>The XML serializable tags.</value>
	[XmlAttribute("Tags")]
	public string XmlSerializableTags {
		get { return this.Tags.ToString(); }
		// Assigning the attribute string replaces the whole tag set.
		set { this.Tags = (Tags)value; }
	}

	/// <summary>Tries to get value for the current game state ~ based on a static expression and an InterpreterContext.</summary>
	/// <param name="value">The value.</param>
	/// <returns><c>true</c> if value could be calculated and retrieved, <c>false</c> otherwise.</returns>
	public abstract bool TryGetValue(InterpreterContext context, out float value);
}
