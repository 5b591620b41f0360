/*
 * Builds a menu in Page_Load with the DataSource set to Programmatic, then checks the rendered
 * groups. The Admin item, made with false as its third argument, renders as a disabled item. The
 * Secret item, with false as its fourth argument, leaves neither its caption nor its link in the
 * page.
 */
using Xunit;

namespace EvvaLix.ASPMenu.Tests
{
	[Collection("Site")]
	public class ProgrammaticTests
	{
		private readonly Site site;

		public ProgrammaticTests(Site site)
		{
			this.site = site;
		}

		[Fact]
		public void MenuBuiltInPageCodeRendersWithoutItsInvisibleItem()
		{
			// MakeGroup on the Tools item gives the group rendered as Menu1_0001, since Tools is
			// item 01 of the root.
			site.WritePage("code.aspx", "DataSource=\"Programmatic\"",
				"void Page_Load(object sender, EventArgs e) { Menu1.RootGroup = new EvvaLix.ASPMenu.MenuGroup(Menu1); " +
				"Menu1.RootGroup.MakeItem(\"Home\", \"home.aspx\"); EvvaLix.ASPMenu.MenuGroup tools = Menu1.RootGroup.MakeItem(\"Tools\").MakeGroup(); " +
				"tools.MakeItem(\"Search\", \"search.aspx\"); tools.MakeItem(\"Admin\", \"admin.aspx\", false); tools.MakeItem(\"Secret\", \"secret.aspx\", true, false); }");

			string html = site.Menu("code.aspx");

			Assert.Equal(new[] { "Home", "Tools" }, Site.Captions(html, "Menu1_00"));
			Assert.Equal(new[] { "Search", "Admin" }, Site.Captions(html, "Menu1_0001"));
			Assert.Contains("<table id=\"Menu1_0001_01\" class=\"MenuDisabledItem\"", html);
			Assert.DoesNotContain("Secret", html);
			Assert.DoesNotContain("secret.aspx", html);
		}
	}
}
