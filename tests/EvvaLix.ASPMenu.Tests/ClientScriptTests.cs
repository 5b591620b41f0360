/*
 * Checks the JavaScript that the menu sends to each browser by rendering one shared scrollable
 * menu file. CallsDefinedByTheScript pulls the function names that the markup calls out of a
 * rendered page and asserts that the registered script block defines each one. The Internet
 * Explorer test pins that set of names exactly. The Netscape test swaps in Netscape 7 browser
 * capabilities and checks that the simpler layout drops scrolling.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace EvvaLix.ASPMenu.Tests
{
	[Collection("Site")]
	public class ClientScriptTests
	{
		private readonly Site site;

		public ClientScriptTests(Site site)
		{
			this.site = site;
			// xUnit builds a new instance for each test, so script.xml is rewritten before each
			// one. Its nested group has three items and a visibleheight of 50, which is what would
			// call for scroll markup.
			site.Write("script.xml", "<ASPMenu scrollable=\"true\" openonclick=\"true\" orientation=\"horizontal\"><MenuGroup>" +
				"<MenuItem caption=\"Home\" href=\"home.aspx\"/><MenuItem caption=\"Shop\"><MenuGroup visibleheight=\"50\">" +
				"<MenuItem caption=\"Cart\" href=\"cart.aspx\" target=\"_blank\"/><MenuItem caption=\"Orders\"/><MenuItem caption=\"Returns\"/></MenuGroup></MenuItem></MenuGroup></ASPMenu>");
		}

		/// <summary>
		/// The names of the functions that the page's markup calls, each of them defined by the script that the page registers
		/// </summary>
		private static SortedSet<string> CallsDefinedByTheScript(string html)
		{
			// Singleline lets the lazy group span line breaks, so this takes the first javascript
			// block whole.
			Match block = Regex.Match(html, "<script language=\"javascript\">(.*?)</script>", RegexOptions.Singleline);
			SortedSet<string> calls = new SortedSet<string>();
			// The block is cut out first, so only calls from on... attributes or from the inline
			// startup script are counted, not calls inside the function bodies.
			foreach (Match m in Regex.Matches(html.Replace(block.Value, ""), "(?:on\\w+=\"|<script language=\"javascript\" type=\"text/javascript\"> )(\\w+)\\("))
			{
				calls.Add(m.Groups[1].Value);
				Assert.Contains("function " + m.Groups[1].Value + "(", block.Groups[1].Value);
			}
			return calls;
		}

		[Fact]
		public void InternetExplorerScriptDefinesEveryFunctionThatTheMarkupCalls()
		{
			site.WritePage("ie.aspx", "XmlFile=\"script.xml\"");

			SortedSet<string> calls = CallsDefinedByTheScript(site.Menu("ie.aspx"));

			// Set equality fails on an extra name as well as on a missing one, so a new handler in
			// the markup must be added here.
			Assert.Equal(new SortedSet<string> { "cancelHideAllMenus", "displayMouseOut", "displayMouseOver", "displayRootMouseOver", "displayScrollOut",
				"openLink", "openMenu", "scroll", "setHideMenuTimeout", "setupSpan" }, calls);
		}

		[Fact]
		public void NetscapeGetsTheSimpleMarkupWithoutScrollingAndTheNetscapeScript()
		{
			// Page_Load replaces Request.Browser before the control renders, overriding the IE 6
			// user agent that every request sends.
			site.WritePage("netscape.aspx", "XmlFile=\"script.xml\"",
				"void Page_Load(object sender, EventArgs e) { HttpBrowserCapabilities browser = new HttpBrowserCapabilities(); " +
				"browser.Capabilities = new System.Collections.Hashtable { { \"type\", \"Netscape7\" }, { \"browser\", \"Netscape\" }, " +
				"{ \"majorversion\", \"7\" }, { \"ecmascriptversion\", \"1.5\" } }; Request.Browser = browser; }");

			string html = site.Menu("netscape.aspx");
			SortedSet<string> calls = CallsDefinedByTheScript(html);

			// Even with visibleheight 50, the submenu keeps all three items, with no Up div and no
			// scroll call.
			Assert.Contains("POSITION: flow", Site.Group(html, "Menu1_00"));
			Assert.Equal(new[] { "Cart", "Orders", "Returns" }, Site.Captions(html, "Menu1_0001"));
			Assert.DoesNotContain("<div id=\"Menu1_0001_Up\"", html);
			Assert.DoesNotContain("scroll", calls);
			Assert.Contains("openMenu", calls);
		}
	}
}
