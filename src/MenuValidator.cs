/*
 * Checks the menu's configured resources on disk and in the database before rendering. The two
 * Verify methods that return nothing add text to a shared message, so Success stays true only
 * while none of them has failed. The CSS and script checks return their result directly and leave
 * the message unchanged. Message formats the collected text for display at the menu's size, and
 * its setter can replace or clear that text.
 */
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Web.UI;

namespace EvvaLix.ASPMenu
{	
	#region Configuration Validation
	/// <summary>
	/// Validates configuration essential for rendering
	/// </summary>
	internal class MenuValidator
	{		
		private ASPMenu menu;
		private string message;
					
		public MenuValidator(ASPMenu control)
		{
			menu = control;			
			message = string.Empty;
		}

		public void VerifyXmlFile()
		{	
			if (!File.Exists(menu.Page.Server.MapPath(menu.XmlFile)))
			{
				message = message + "  Cant Find: XML file";
			}
		}

		public void VerifyDatabaseConnectionString()
		{									
			try
			{
				// Any exception, from a malformed string or a failed open, is caught and recorded.
				// The connection is closed at once on success.
				using (OleDbConnection conn = new OleDbConnection(menu.DatabaseConnectionString))
				{
					conn.Open();
				}
			}
			catch
			{
				message += "  Cant Open Database";
			}
		}

		public bool VerifyCssFile()
		{
			string cssFile = menu.Page.Server.MapPath(menu.CssFile);
			return File.Exists(cssFile);
		}

		/// <summary>
		/// Browsers other than IE and NN always fail this check.
		/// </summary>
		public bool VerifyJavaScriptFile(WebBrowser agent)
		{						
			if (agent == WebBrowser.IE)
			{
				return File.Exists(menu.Page.Server.MapPath(menu.IEJavaScriptFile));
			}
			else if (agent == WebBrowser.NN)
			{
				return File.Exists(menu.Page.Server.MapPath(menu.NNJavaScriptFile));
			}
			else
			{
				return false; 
			}
		}

		public bool Success
		{			
			get { return message == string.Empty; }
		}

		public string Message
		{
			get 
			{					
				return MessageRenderer.Instance.WriteMsg(message, menu.Height.ToString(), menu.Width.ToString()); 					
			}
			set { message = value;}
		}
	}
	#endregion
}
