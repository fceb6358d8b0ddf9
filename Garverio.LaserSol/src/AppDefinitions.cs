namespace Garverio.LaserSol {
	/// <summary>
	/// Application constants
	/// </summary>
	public static class AppDefinitions
	{
		/// <summary>
		/// Reference of a table's main bill
		/// </summary>
		public const string DEF_MAIN_BILL_REF = "1";
	}
}
