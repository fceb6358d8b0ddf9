namespace Garverio.LaserSol {
	/// <summary>
	/// Application core that the calling program keeps in a device's Tag
	/// </summary>
	public class AppCore
	{
	}
}
