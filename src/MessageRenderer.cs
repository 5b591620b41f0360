using System;

namespace EvvaLix.ASPMenu
{
	/// <summary>
	/// This is a sigleton pattern that renders<br/>
	/// the control's messages.
	/// </summary>
	internal class MessageRenderer
	{
		//Singleton requirements
		private static MessageRenderer instance = null;
		private MessageRenderer()//Private Constructor
		{
		}

		/// <summary>
		/// Created on first access and reused afterwards; the renderer holds no state, so one
		/// instance serves every caller.
		/// </summary>
		public static MessageRenderer Instance 
		{
			get
			{
				if(instance == null)
					instance = new MessageRenderer();
				return instance;//Return Singleton Instance
			}
		}

		#region WriteMsg
		/// <summary>
		/// Renders a styled message
		/// </summary>
		/// <param name="message">Error/Warning/Info Message to Write</param>
		/// <param name="height">Height of the message box</param>
		/// <param name="width">Width of the message box</param>
		/// <returns>The rendered HTML of the message.</returns>
		public string WriteMsg(string message, string height, string width)
		{
			// The markup is built into a string rather than the page, so the caller decides where
			// it is written.
			System.IO.StringWriter sw = new System.IO.StringWriter();
			System.Web.UI.HtmlTextWriter writer = new System.Web.UI.HtmlTextWriter(sw);
			// Style attributes queue up until the next RenderBeginTag, so all of these land on the
			// span opened below.
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontFamily,"Verdana, Arial, Helvetica, sans-serif");
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontSize	,"11px");
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontStyle	,"normal");
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.FontWeight,"normal");
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Color,"#FFFFFF");
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor,"#0066CC");
			writer.AddStyleAttribute("text-decoration","#6633FF");
			writer.AddStyleAttribute("margin", "1px");			
			writer.AddStyleAttribute("padding", "1px");			
			// Height and width go in verbatim as CSS values, such as "20px" or "100%".
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, height);
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, width);
			writer.AddStyleAttribute("border", "thin solid #000000");
			writer.AddStyleAttribute("vertical-align", "middle");
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);//Span Begin
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.B);//Bold Tag
			writer.Write("EvvaLix ASPMenu : ");
			// The bold tag closes before the message, so only the prefix is bold: "EvvaLix ASPMenu
			// : " followed by the text.
			writer.RenderEndTag();//BoldEnd
			writer.Write (message);
			writer.RenderEndTag();//Span End
			return sw.ToString();
		}
		#endregion
	}//end MessageRenderer
}//end NameSpace
