/// <summary>
/// Platform kinds, numbered from 0 in declaration order.
/// </summary>
public enum PlatformType {
	GPlay,
	IOS,
	Amazon,
	WP8
}
