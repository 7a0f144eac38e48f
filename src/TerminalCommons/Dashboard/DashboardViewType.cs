/*
 * Lists the display styles a dashboard item can take.
 */
namespace TerminalCommons.Dashboard
{
	public enum DashboardViewType
	{
		Gauge = 0,
		DigitalValue = 1,
		Bulb = 2,
		Graph = 3,
		Histogram = 4,
	}
}
