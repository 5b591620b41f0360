/*
 * Renders menus from XML files and checks their groups, escaping, scroll frames, error messages,
 * external style and script files, and the trial notice. Most tests write an XML file and a page,
 * then read the page through Site.Menu, which retries while the trial notice replaces the menu.
 * Group ids nest by item index, so each group under an item is found by its parent's id plus that
 * index.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace EvvaLix.ASPMenu.Tests
{
	[Collection("Site")]
	public class XmlMenuTests
	{
		private readonly Site site;

		public XmlMenuTests(Site site)
		{
			this.site = site;
		}

		[Fact]
		public void XmlMenuRendersItsGroupsWithTheScriptAndTheStartupCall()
		{
			site.Write("xml.xml", "<ASPMenu><MenuGroup><MenuItem caption=\"Home\" href=\"faq.aspx?q=what's+new\" statusbartip=\"Today's news\"/><MenuItem caption=\"Products\">" +
				"<MenuGroup><MenuItem caption=\"Widgets &amp; &lt;Gizmos&gt;\"/><MenuItem caption=\"Gadgets\"/></MenuGroup></MenuItem></MenuGroup></ASPMenu>");
			site.WritePage("xml.aspx", "XmlFile=\"xml.xml\"");

			string html = site.Menu("xml.aspx");

			Assert.Equal(new[] { "Home", "Products" }, Site.Captions(html, "Menu1_00"));
			Assert.Equal(new[] { "Widgets &amp; &lt;Gizmos&gt;", "Gadgets" }, Site.Captions(html, "Menu1_0001"));
			Assert.Contains("&#39;Today\\u0027s news&#39;", html);
			Assert.Contains("openLink( &#39;faq.aspx?q=what\\u0027s+new&#39;", html);
			Assert.Contains("function displayRootMouseOver(", html);
			Assert.Contains("setupSpan('Menu1')", html);
			Assert.Contains("</div></span>", html);
		}

		[Fact]
		public void DeclarationCommentsAndEndTagsKeepEveryItemInItsGroupInOrder()
		{
			// The XML declaration, comments, indentation and end tags must not move any item into
			// the wrong group or change the order.
			site.Write("levels.xml", @"<?xml version=""1.0"" encoding=""utf-8""?>
<!-- the site's menu -->
<ASPMenu>
	<MenuGroup>
		<MenuItem caption=""Home"" />
		<MenuItem caption=""Products"">
			<MenuGroup>
				<MenuItem caption=""Widgets"" />
				<MenuItem caption=""Gadgets"">
					<!-- sizes -->
					<MenuGroup>
						<MenuItem caption=""Small"" />
						<MenuItem caption=""Large"" />
					</MenuGroup>
				</MenuItem>
				<MenuItem caption=""Tools"" />
			</MenuGroup>
		</MenuItem>
		<MenuItem caption=""About"" />
	</MenuGroup>
</ASPMenu>
");
			site.WritePage("levels.aspx", "XmlFile=\"levels.xml\"");

			string html = site.Menu("levels.aspx");

			Assert.Equal(new[] { "Home", "Products", "About" }, Site.Captions(html, "Menu1_00"));
			Assert.Equal(new[] { "Widgets", "Gadgets", "Tools" }, Site.Captions(html, "Menu1_0001"));
			// Gadgets is item 01 of Menu1_0001, so its group id is Menu1_0001 plus 01.
			Assert.Equal(new[] { "Small", "Large" }, Site.Captions(html, "Menu1_000101"));
		}

		[Fact]
		public void NestedGroupVisibleHeightSetsTheHeightOfItsScrollingFrame()
		{
			site.Write("height.xml", "<ASPMenu scrollable=\"true\"><MenuGroup><MenuItem caption=\"Sizes\"><MenuGroup visibleheight=\"45\">" +
				"<MenuItem caption=\"S\"/><MenuItem caption=\"M\"/><MenuItem caption=\"L\"/></MenuGroup></MenuItem></MenuGroup></ASPMenu>");
			site.WritePage("height.aspx", "XmlFile=\"height.xml\"");

			string html = site.Menu("height.aspx");

			// Sizes is item 00 of the root, so its group is Menu1_0000. The frame takes the nested
			// group's 45px height, and the Down div shows the scroll markup is present.
			Assert.Contains("HEIGHT: 45px; OVERFLOW-Y: hidden", Site.Group(html, "Menu1_0000"));
			Assert.Contains("<div id=\"Menu1_0000_Down\"", html);
		}

		[Theory]
		[InlineData("<ASPMenu/>", "missing.xml", "Cant Find: XML file")]
		[InlineData("<ASPMenu><MenuGroup><MenuItem caption=\"A\" colour=\"red\"/></MenuGroup></ASPMenu>", "colour.xml",
			"XML MenuItem Attribute Error: Line 1, Position 43, Attribute Name: colour")]
		[InlineData("<ASPMenu><MenuGroup><MenuItem caption=\"A\" height=\"900\"/></MenuGroup></ASPMenu>", "height900.xml",
			"height: Value must be between 0 - 500.")]
		public void ConfigurationErrorsShowInTheMessageBoxInPlaceOfTheMenu(string xml, string file, string message)
		{
			// missing.xml is never written, so the control reports that it cannot find the file.
			// The other two files fail on an unknown attribute and on a height of 900, outside 0
			// to 500.
			if (file != "missing.xml")
			{
				site.Write(file, xml);
			}
			string page = "error-" + file.Replace(".xml", ".aspx");
			site.WritePage(page, "XmlFile=\"" + file + "\"");

			string html = site.Menu(page);

			Assert.Contains("<b>EvvaLix ASPMenu : </b>", html);
			Assert.Contains(message, html);
			// The message replaces the menu, so no root group div is rendered.
			Assert.DoesNotContain("<div id=\"Menu1_00\"", html);
		}

		[Fact]
		public void StyleSheetAndScriptFilesThatExistReplaceTheBuiltInOnes()
		{
			site.Write("options.xml", "<ASPMenu><MenuGroup><MenuItem caption=\"Home\"/></MenuGroup></ASPMenu>");
			site.Write("menu.css", ".MenuItem { color: red; }");
			site.Write("menu.js", "function setupSpan(name) {}");
			site.WritePage("builtin.aspx", "XmlFile=\"options.xml\"");
			// The same menu is rendered twice: once with the built-in style and script inline,
			// once with CssFile and IEJavaScriptFile naming files that exist. In the second case
			// it links them and inlines neither, but still emits the setupSpan startup call.
			site.WritePage("files.aspx", "XmlFile=\"options.xml\" CssFile=\"menu.css\" IEJavaScriptFile=\"menu.js\"");

			string builtIn = site.Menu("builtin.aspx");
			string files = site.Menu("files.aspx");

			Assert.Contains("<style type='text/css'>.MenuGroup{", builtIn);
			Assert.Contains(".MenuItemOver{", builtIn);
			Assert.Contains("function setupSpan(", builtIn);
			Assert.Contains("<link rel=\"stylesheet\" type=\"text/css\" href=\"menu.css\">", files);
			Assert.DoesNotContain("<style", files);
			Assert.Contains("src=\"menu.js\"", files);
			Assert.DoesNotContain("function displayRootMouseOver(", files);
			Assert.Contains("setupSpan('Menu1')", files);
		}

		[Fact]
		public void TrialNoticeShowsInPlaceOfTheMenuOnSomeRenders()
		{
			site.Write("trial.xml", "<ASPMenu><MenuGroup><MenuItem caption=\"Home\"/></MenuGroup></ASPMenu>");
			site.WritePage("trial.aspx", "XmlFile=\"trial.xml\"");

			string notice = null;
			// Site.Request is used directly, because Site.Menu would retry past the notice. The
			// notice appears only on some renders, so up to 60 requests are made until one shows
			// it.
			for (int i = 0; i < 60 && notice == null; i++)
			{
				string html = site.Request("trial.aspx");
				notice = html.Contains(Site.TrialNotice) ? html : null;
			}

			Assert.NotNull(notice);
			Assert.DoesNotContain("<div id=\"Menu1_00\"", notice);
		}
	}
}
