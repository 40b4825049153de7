// Stand-in for the framework's InterpreterPrerequisite: a condition read from a datatable as the
// text of its element, an expression of the interpreter, alone (it holds when its value is not
// zero) or compared with another by >=, <=, ==, !=, > or <.
using System.Xml.Serialization;
using Amplitude.Unity.Framework;

namespace Amplitude.Unity.Simulation {
	public class InterpreterPrerequisite {
		private static readonly string[] Comparisons = new string[] { ">=", "<=", "==", "!=", ">", "<" };

		[XmlText]
		public string Expression { get; set; }

		public bool Check(InterpreterContext context) {
			foreach (string comparison in InterpreterPrerequisite.Comparisons) {
				int index = this.Expression.IndexOf(comparison);
				if (index >= 0) {
					object left = InterpreterPrerequisite.Execute(this.Expression.Substring(0, index), context);
					object right = InterpreterPrerequisite.Execute(this.Expression.Substring(index + comparison.Length), context);
					if (!(left is float) || !(right is float)) {
						return false;
					}
					switch (comparison) {
						case ">=":
							return (float)left >= (float)right;
						case "<=":
							return (float)left <= (float)right;
						case "==":
							return (float)left == (float)right;
						case "!=":
							return (float)left != (float)right;
						case ">":
							return (float)left > (float)right;
						default:
							return (float)left < (float)right;
					}
				}
			}
			object value = InterpreterPrerequisite.Execute(this.Expression, context);
			return value is float && (float)value != 0f;
		}

		private static object Execute(string expression, InterpreterContext context) {
			return Interpreter.Execute(Interpreter.TokenizeToReversePolishNotation(expression), context);
		}
	}
}
