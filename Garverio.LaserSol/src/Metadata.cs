namespace Garverio.LaserSol.Metadata {
	using System.Collections.Generic;
	
	/// <summary>
	/// Table of the restaurant
	/// </summary>
	public class Table
	{
		/// <summary>
		/// Table name printed on the bill
		/// </summary>
		public string Description { get; set; }
		
		/// <summary>
		/// Reference of the bill open on the table, empty for the main bill
		/// </summary>
		public string CurrentBillRef { get; set; }
	}
	
	/// <summary>
	/// One ordered article
	/// </summary>
	public class Order
	{
		/// <summary>
		/// Article description
		/// </summary>
		public string Description { get; set; }
		
		/// <summary>
		/// Price of one article
		/// </summary>
		public decimal Price { get; set; }
		
		/// <summary>
		/// Number of articles ordered
		/// </summary>
		public int Amount { get; set; }
	}
	
	/// <summary>
	/// List of orders
	/// </summary>
	public class OrdersList : List<Order>
	{
	}
	
	/// <summary>
	/// Waiter serving the table
	/// </summary>
	public class Waiter
	{
		/// <summary>
		/// Waiter name printed on the bill
		/// </summary>
		public string Name { get; set; }
	}
}
