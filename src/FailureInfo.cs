using System.Collections.Generic;
using Amplitude;

/// <summary>
/// A reason why something cannot be done, by its flag.
/// </summary>
public class FailureInfo {
	public FailureInfo(StaticString flag) {
		this.Flag = flag;
	}

	/// <summary>A reason with a value that it tells, such as the turns left before it is gone.</summary>
	public FailureInfo(StaticString flag, float value) : this(flag) {
		this.Value = value;
	}

	/// <summary>A reason about a thing, such as the technology that is missing.</summary>
	public FailureInfo(StaticString flag, StaticString subject) : this(flag) {
		this.Subject = subject;
	}

	public StaticString Flag { get; private set; }

	public StaticString Subject { get; private set; }

	public float Value { get; private set; }

	public static bool ContainsFlag(StaticString flag, List<FailureInfo> failureInfos) {
		return failureInfos.Exists(failureInfo => failureInfo.Flag == flag);
	}

	/// <summary>Adds the reason to the list, when there is a list to add it to.</summary>
	public static void Add(StaticString flag, List<FailureInfo> failureInfos) {
		if (failureInfos != null) {
			failureInfos.Add(new FailureInfo(flag));
		}
	}
}
