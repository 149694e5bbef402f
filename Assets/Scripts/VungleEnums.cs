/// <summary>
/// Value enums for log severity from 0 to 6, ad orientation, and gender, where None is -1.
/// </summary>
public enum LogSeverity
{
	Log = 0,
	LogDebug = 1,
	LogInfo = 2,
	LogWarning = 3,
	LogAssert = 4,
	LogError = 5,
	LogException = 6,
}

public enum VungleAdOrientation
{
	AutoRotate = 0,
	MatchVideo = 1,
}

public enum VungleGender
{
	None = -1,
	Male = 0,
	Female = 1,
}
