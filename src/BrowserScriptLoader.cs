using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace EvvaLix.ASPMenu 
{
	/// <summary>
	/// Loads the embedded client script for the current browser type
	/// </summary>
	internal class BrowserScriptLoader 
    {
        /// <summary>
        /// Filled once by the constructor. Javascript builds a new string on every call.
        /// </summary>
        private StringBuilder m_cJavascript;
        private WebBrowser m_cBrowserType;

        /// <param name="agent">The Enum value for the browser being used (IE/NN)</param>
        /// <param name="control">The current instance of the control being rendered</param>
		public BrowserScriptLoader(WebBrowser agent, ASPMenu control) 
        {
            m_cJavascript = new StringBuilder();
            m_cBrowserType =agent;            
            SetupScript(agent);
		}

        /// <summary>
        /// Returns the Javascript script as a String object
        /// </summary>
        public string Javascript 
        {
            get { return m_cJavascript.ToString(); }
        }

        /// <summary>
        /// Returns a the Enum value for the browser type being used
        /// </summary>
        public WebBrowser BrowserType 
        {
            get { return m_cBrowserType; }
        }
        
        /// <summary>
        /// Sets up the correct Javascript script based on the current browser type
        /// </summary>
        /// <param name="agent">The Enum value for the browser being used (IE/NN)</param>
        private void SetupScript(WebBrowser agent) 
        {
            string s = string.Empty;
            string resourceName = string.Empty;

            switch (agent) 
            {    
                case WebBrowser.IE:
                    resourceName = "EvvaLix.ASPMenu.jscript.iescript.js";
                    break;
                case WebBrowser.NN:
                    resourceName = "EvvaLix.ASPMenu.jscript.nnscript.js";
                    break;
            }
            
            // The scripts are embedded in the same assembly that defines ASPMenu, so the resource
            // names above must match the namespace and folder path used when the files were
            // embedded.
            Assembly assem = Assembly.GetAssembly(typeof(EvvaLix.ASPMenu.ASPMenu));
            Stream stream  = assem.GetManifestResourceStream(resourceName);
            StreamReader sr = new StreamReader(stream);
            
            // ReadLine strips each line ending and "\n" is added back, so CRLF files come out with
            // LF only, and the last line always ends with a newline.
            while ((s=sr.ReadLine())!=null) 
            {
                m_cJavascript.Append(s);
                m_cJavascript.Append("\n");
            }
            sr.Close();            
        }
    }
}
