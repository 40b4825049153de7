using Amplitude.Unity.Framework;

using System.Xml.Serialization;

/// <summary>An interpreter based game statistic definition. Makes use of the Interpreter (static class) to return a value</summary>
public class InterpreterBasedGameStatisticDefinition : GameStatisticDefinition {
	public InterpreterBasedGameStatisticDefinition() {
	}

	/// <summary>Gets or sets the XML serializable interpreter expression.</summary>
	[XmlAttribute("Expression")]
	public string XmlSerializableInterperterExpression {
		get { return this.expression; }
		set {
			this.expression = value;
			// A null expression compiles to an empty token array instead of null.
			this.compiledExpression = value != null ? Interpreter.TokenizeToReversePolishNotation(value) : new object[0];
		}
	}

	/// <summary>Tries the value of the game state for the current snapshot.</summary>
	/// <param name="value">The value.</param>
	public override bool TryGetValue(InterpreterContext context, out float value) {
		if (context != null) {
			object result = Interpreter.Execute(this.compiledExpression, context);
			// Only a float result counts; results of any other type report failure with value 0.
			if (result is float) {
				value = (float)System.Convert.ChangeType(result, typeof(float));
				return true;
			}
		}
		value = 0f;
		return false;
	}

	private object[] compiledExpression;

	private string expression = string.Empty;
}
