/*
 * After deserialization, each element registers itself in the UnlockDatatableElement database: it
 * is added when its name is absent and touched otherwise, and a warning is logged when there is no
 * database.
 */
using Amplitude.Unity.Framework;
public class UnlockDatatableElement : DatatableElement {
	public UnlockDatatableElement() {
	}

	public override void PostDeserialization() {
		base.PostDeserialization();
		IDatabase<UnlockDatatableElement> database = Databases.GetDatabase<UnlockDatatableElement>(true);
		if (database == null) {
			Data.LogWarning("No UnlockDatatableElement database", new object[0]);
		} else {
			if (!database.ContainsKey(this.Name)) {
				database.Add(this);
			} else {
				database.Touch(this);
			}
		}
	}
}
