/// <summary>
/// Hands every game event to the analytics service, with a value or with a label.
/// </summary>
public static class AnalyticsManager {

	public static void LogEvent_GA (string Category, string Action, int Value) {
		Analytics.LogEvent (Category, Action, string.Empty, Value);
	}

	public static void LogEvent_GA (string Category, string Action, string Label) {
		Analytics.LogEvent (Category, Action, Label, 0);
	}
}
