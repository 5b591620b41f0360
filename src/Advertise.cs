using System;
using System.Web.UI;

namespace EvvaLix.ASPMenu
{	
	#region Advertisment
	/// <summary>
	/// When trail version is deployed will display an advertisment
	/// </summary>
	internal class AdvertisementSelector
	{		
		private Random random;		
		private double current;
		private ASPMenu menu;

		public AdvertisementSelector(ASPMenu control)
		{
			random = new Random();			
			menu = control;
		}

		/// <summary>
		/// Randomly determines if an advertisment should be displayed
		/// </summary>
		/// <returns>true when the last drawn value is above 0.8</returns>
		public bool DisplayAdvertisment()
		{
			// NextDouble yields values in [0, 1), so about one draw in five shows the
			// advertisement. Before the first Refresh, current is 0 and this returns false.
			return (current > 0.80);
		}

		public string GetAdvertisment()
		{
			return MessageRenderer.Instance.WriteMsg("Please purchase the full version.", menu.Height.ToString(), menu.Width.ToString());
		}

		/// <summary>
		/// Draws the value DisplayAdvertisment tests.
		/// </summary>
		public void Refresh()
		{
			current = random.NextDouble();
		}
	}
	#endregion
}
