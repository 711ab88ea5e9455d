namespace OBNOREX {

	/// <summary>
	/// Set by DailyData.WeatherType, where Snow outranks Rain when both occur.
	/// </summary>
	public enum WeatherType {
		Clear, Snow, Rain
	}
}
