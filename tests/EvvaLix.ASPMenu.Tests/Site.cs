using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace EvvaLix.ASPMenu.Tests
{
	/// <summary>
	/// A temporary web site that the real ASP.NET runtime serves in process: bin/ holds the built assemblies
	/// </summary>
	public class Site : IDisposable
	{
		public const string IE6 = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
		public const string TrialNotice = "Please purchase the full version.";
		public readonly string Folder;
		private readonly Host host;

		public Site()
		{
			// A fresh folder per fixture, so runs never see each other's files.
			Folder = Path.Combine(Path.GetTempPath(), "aspmenu-test-" + Guid.NewGuid().ToString("N"));
			string bin = Path.Combine(Folder, "bin");
			Directory.CreateDirectory(bin);
			// ApplicationHost loads the Host type in the new domain from bin, so the test assembly
			// and the control both have to be there.
			foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
			{
				File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)));
			}
			// The returned object lives in the site's application domain. Calls on it cross
			// domains.
			host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Folder);
		}

		/// <summary>
		/// Writes a file of the site
		/// </summary>
		public void Write(string name, string text)
		{
			File.WriteAllText(Path.Combine(Folder, name), text);
		}

		/// <summary>
		/// Writes a page that registers the control and places it with the given attributes, beside the page code
		/// </summary>
		public void WritePage(string name, string menuAttributes, string code = "")
		{
			Write(name, "<%@ Page Language=\"C#\" %>\n" +
				"<%@ Register TagPrefix=\"evx\" Namespace=\"EvvaLix.ASPMenu\" Assembly=\"EvvaLix.ASPMenu\" %>\n" +
				"<script runat=\"server\">" + code + "</script>\n" +
				"<html><body><form runat=\"server\"><evx:ASPMenu id=\"Menu1\" runat=\"server\" " + menuAttributes + " /></form></body></html>");
		}

		/// <summary>
		/// Requests a page as IE 6, with a form body for a POST
		/// </summary>
		public string Request(string page, string form = null)
		{
			return host.Process(page, form);
		}

		/// <summary>
		/// Requests a page again while the trial notice comes back in place of the menu
		/// </summary>
		public string Menu(string page, string form = null)
		{
			// The trial notice replaces the menu on some renders, so a page is asked for up to 30
			// times before giving up.
			for (int i = 0; i < 30; i++)
			{
				string html = Request(page, form);
				if (!html.Contains(TrialNotice))
				{
					return html;
				}
			}
			throw new Exception("The trial notice showed on 30 renders in a row");
		}

		/// <summary>
		/// The captions of the items in the group div of that id, in order
		/// </summary>
		public static List<string> Captions(string html, string groupId)
		{
			List<string> captions = new List<string>();
			// Captions come back as they stand in the HTML, still entity-encoded.
			foreach (Match m in Regex.Matches(Group(html, groupId), "valign=\"middle\">(.*?)</td>"))
			{
				captions.Add(m.Groups[1].Value);
			}
			return captions;
		}

		/// <summary>
		/// The group div of that id
		/// </summary>
		public static string Group(string html, string groupId)
		{
			int start = html.IndexOf("<div id=\"" + groupId + "\"");
			Assert.True(start >= 0, "no group " + groupId);
			// The group ends at the first </div> after its start.
			return html.Substring(start, html.IndexOf("</div>", start) - start);
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// Runs requests inside the site's application domain
	/// </summary>
	public class Host : MarshalByRefObject
	{
		public string Process(string page, string form)
		{
			StringWriter output = new StringWriter();
			// Only the text between the first and a second '?' is used as the query.
			string[] pageAndQuery = page.Split('?');
			HttpRuntime.ProcessRequest(new Request(pageAndQuery[0], pageAndQuery.Length > 1 ? pageAndQuery[1] : null, form, output));
			return output.ToString();
		}

		public override object InitializeLifetimeService()
		{
			// A null lease keeps the host reachable for as long as the fixture lives, instead of
			// expiring between tests.
			return null;
		}
	}

	/// <summary>
	/// A GET, or a POST of a url-encoded form, from Internet Explorer 6
	/// </summary>
	public class Request : SimpleWorkerRequest
	{
		private readonly byte[] body;

		public Request(string page, string query, string form, TextWriter output) : base(page, query, output)
		{
			// A null form makes a GET. Any other form, even an empty one, makes a POST.
			body = form == null ? null : Encoding.UTF8.GetBytes(form);
		}

		public override string GetHttpVerbName()
		{
			return body == null ? "GET" : "POST";
		}

		public override string GetKnownRequestHeader(int index)
		{
			switch (index)
			{
				// Every request claims to come from IE 6.
				case HeaderUserAgent:
					return Site.IE6;
				case HeaderContentType:
					return body == null ? null : "application/x-www-form-urlencoded";
				case HeaderContentLength:
					// The length counts UTF-8 bytes, not characters.
					return body == null ? null : body.Length.ToString();
			}
			return base.GetKnownRequestHeader(index);
		}

		public override byte[] GetPreloadedEntityBody()
		{
			return body;
		}

		public override bool IsEntireEntityBodyIsPreloaded()
		{
			// The whole body is handed over up front, so the runtime has nothing more to read.
			return body != null;
		}
	}
}

namespace EvvaLix.ASPMenu.Tests
{
	/// <summary>
	/// The test classes share one site, and run one after another
	/// </summary>
	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<Site>
	{
	}
}
