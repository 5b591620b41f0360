/*
 * Covers behaviour that spans requests. A clicked item posts back with its id, caption and custom
 * id, and the posted arguments must raise the page's Click handler and highlight that item. Access
 * control shows only the items whose user list holds the user stored in session. Each request is a
 * fresh GET, or a POST built from hidden fields scraped from an earlier response.
 */
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace EvvaLix.ASPMenu.Tests
{
	[Collection("Site")]
	public class PostBackTests
	{
		private readonly Site site;

		public PostBackTests(Site site)
		{
			this.site = site;
			// The href "postback" on Widgets is what makes its click a __doPostBack.
			site.Write("postback.xml", "<ASPMenu postback=\"true\" highlightclickeditem=\"true\"><MenuGroup><MenuItem caption=\"Home\"/><MenuItem caption=\"Products\">" +
				"<MenuGroup><MenuItem caption=\"Widgets\" href=\"postback\" customid=\"w1\"/></MenuGroup></MenuItem></MenuGroup></ASPMenu>");
		}

		[Fact]
		public void ClickPostsBackAndRaisesClickWithTheItemThenHighlightsIt()
		{
			site.WritePage("click.aspx", "XmlFile=\"postback.xml\" OnClick=\"Menu1_Click\"",
				"void Menu1_Click(object sender, EvvaLix.ASPMenu.ASPMenuEventArgs e) { Response.Write(\"[\" + e.ClickedItemID + \"|\" + e.ClickedItemCaption + \"|\" + e.CustomID + \"]\"); }");
			string page = site.Menu("click.aspx");
			// The event argument is "itemId;caption;customId", here Menu1_0001_00, Widgets and w1.
			Assert.Contains("__doPostBack(&#39;Menu1&#39;,&#39;Menu1_0001_00;Widgets;w1&#39;)", page);
			// The view state and event validation values come from the GET just made, so this POST
			// is accepted as a postback of that page. The form ends with the Menu1:xmlfile field,
			// and its value is appended below.
			string form = "__VIEWSTATE=" + HttpUtility.UrlEncode(Regex.Match(page, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value) +
				"&__EVENTVALIDATION=" + HttpUtility.UrlEncode(Regex.Match(page, "id=\"__EVENTVALIDATION\" value=\"([^\"]*)\"").Groups[1].Value) +
				"&__EVENTTARGET=Menu1&__EVENTARGUMENT=" + HttpUtility.UrlEncode("Menu1_0001_00;Widgets;w1") + "&Menu1%3Axmlfile=";
			site.Write("payroll.xml", "<ASPMenu><MenuGroup><MenuItem caption=\"Payroll\"/></MenuGroup></ASPMenu>");

			string html = site.Menu("click.aspx", form + "postback.xml");
			// Posting payroll.xml in the xmlfile field must not change the menu: the page still
			// renders postback.xml, so Payroll never shows.
			string otherFile = site.Menu("click.aspx", form + "payroll.xml");

			Assert.Contains("[Menu1_0001_00|Widgets|w1]", html);
			Assert.Contains("<table id=\"Menu1_0001_00\" class=\"MenuHighlightedItem\"", html);
			Assert.Contains("<table id=\"Menu1_00_00\" class=\"MenuItem\"", html);
			Assert.DoesNotContain("Payroll", otherFile);
		}

		[Fact]
		public void AccessControlShowsTheItemsOfTheSessionUser()
		{
			site.Write("acl.xml", "<ASPMenu enableaccesscontrollist=\"true\"><MenuGroup><MenuItem caption=\"Everyone\"/>" +
				"<MenuItem caption=\"Admin\" userlist=\"admin;root\"/><MenuItem caption=\"Guest\" userlist=\"guest\"/></MenuGroup></ASPMenu>");
			// Page_Load copies the user query value into Session["ASPMenuUser"]. The second
			// request passes none, so only the item without a userlist remains.
			site.WritePage("acl.aspx", "XmlFile=\"acl.xml\"",
				"void Page_Load(object sender, EventArgs e) { if (Request.QueryString[\"user\"] != null) Session[\"ASPMenuUser\"] = Request.QueryString[\"user\"]; }");

			Assert.Equal(new[] { "Everyone", "Admin" }, Site.Captions(site.Menu("acl.aspx?user=admin"), "Menu1_00"));
			Assert.Equal(new[] { "Everyone" }, Site.Captions(site.Menu("acl.aspx"), "Menu1_00"));
		}
	}
}
