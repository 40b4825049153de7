using System.Collections;
using System.Linq;

/// <summary>
/// A named value of a quest, such as the empire that the quest is for, that its steps and filters
/// read.
/// </summary>
public class QuestVariable {
	public QuestVariable() {
	}

	public QuestVariable(string name, object value) {
		this.Name = name;
		this.Object = value;
	}

	public string Name { get; set; }

	public object Object { get; set; }

	public bool TryGetValue<T>(out T value) {
		if (this.Object is T) {
			value = (T)this.Object;
			return true;
		}
		value = default(T);
		return false;
	}

	/// <summary>
	/// Two collections (but strings) have the same value when they hold the same items in the same
	/// order, whatever their types; other values when they are equal.
	/// </summary>
	public bool HasSameValue(QuestVariable other) {
		IEnumerable items = this.Object is string ? null : this.Object as IEnumerable;
		IEnumerable otherItems = other.Object is string ? null : other.Object as IEnumerable;
		if (items != null && otherItems != null) {
			return items.Cast<object>().SequenceEqual(otherItems.Cast<object>());
		}
		return object.Equals(this.Object, other.Object);
	}

	/// <summary>The type under which a variable without value is saved.</summary>
	public class NullValue {
	}
}
