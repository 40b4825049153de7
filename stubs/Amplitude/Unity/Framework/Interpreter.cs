// Stand-in for the framework's Interpreter: compiles an expression to reverse Polish notation and
// executes it. An expression holds numbers, the operators + - * / with parentheses, and reads of the
// form Key.Property, the value of a property of the simulation object registered under the key in
// the context, or of the form Key, a number registered under the key. Execute returns the value as
// a float, or null when a read finds no simulation object.
using System;
using System.Collections.Generic;
using System.Globalization;
using Amplitude.Unity.Simulation;

namespace Amplitude.Unity.Framework {
	public static class Interpreter {
		private const string Operators = "+-*/";

		public static object[] TokenizeToReversePolishNotation(string expression) {
			List<object> output = new List<object>();
			Stack<char> operators = new Stack<char>();
			int index = 0;
			while (index < expression.Length) {
				char character = expression[index];
				if (char.IsWhiteSpace(character)) {
					index++;
				} else if (char.IsDigit(character) || character == '.') {
					int start = index;
					while (index < expression.Length && (char.IsDigit(expression[index]) || expression[index] == '.')) {
						index++;
					}
					output.Add(float.Parse(expression.Substring(start, index - start), CultureInfo.InvariantCulture));
				} else if (char.IsLetter(character) || character == '_') {
					int start = index;
					while (index < expression.Length && (char.IsLetterOrDigit(expression[index]) || expression[index] == '_' || expression[index] == '.')) {
						index++;
					}
					output.Add(expression.Substring(start, index - start));
				} else if (character == '(') {
					operators.Push(character);
					index++;
				} else if (character == ')') {
					while (operators.Peek() != '(') {
						output.Add(operators.Pop());
					}
					operators.Pop();
					index++;
				} else if (Interpreter.Operators.IndexOf(character) >= 0) {
					// Operators of the same or a higher precedence already on the stack go first,
					// so that operators of equal precedence run from left to right.
					while (operators.Count > 0 && operators.Peek() != '(' && Interpreter.Precedence(operators.Peek()) >= Interpreter.Precedence(character)) {
						output.Add(operators.Pop());
					}
					operators.Push(character);
					index++;
				} else {
					throw new FormatException(string.Format("Unexpected '{0}' in the expression '{1}'.", character, expression));
				}
			}
			while (operators.Count > 0) {
				output.Add(operators.Pop());
			}
			return output.ToArray();
		}

		public static object Execute(object[] tokens, InterpreterContext context) {
			Stack<float> stack = new Stack<float>();
			foreach (object token in tokens) {
				if (token is float) {
					stack.Push((float)token);
				} else if (token is string) {
					string path = (string)token;
					int dot = path.IndexOf('.');
					object registered;
					if (dot < 0 && context.TryGetValue(path, out registered) && registered is float) {
						stack.Push((float)registered);
						continue;
					}
					if (dot < 0 || !context.TryGetValue(path.Substring(0, dot), out registered) || !(registered is SimulationObject)) {
						return null;
					}
					stack.Push(((SimulationObject)registered).GetPropertyValue(path.Substring(dot + 1)));
				} else {
					float right = stack.Pop();
					float left = stack.Pop();
					switch ((char)token) {
						case '+':
							stack.Push(left + right);
							break;
						case '-':
							stack.Push(left - right);
							break;
						case '*':
							stack.Push(left * right);
							break;
						default:
							stack.Push(left / right);
							break;
					}
				}
			}
			return stack.Count == 1 ? (object)stack.Pop() : null;
		}

		private static int Precedence(char operation) {
			return operation == '+' || operation == '-' ? 1 : 2;
		}
	}
}
