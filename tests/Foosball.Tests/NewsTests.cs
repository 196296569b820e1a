/*
 * Serves news replies from a local HttpListener and checks how the game shows, stores and reports
 * them. NewsFor starts a server with a fixed reply, launches the game with the news switch on and
 * its URL pointing at that server, waits two seconds and returns the text shown; the server is
 * stopped before the text is read, so the download must finish within those two seconds.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The news reply is shown, kept and opened; each kind of failed reply gives its own text; the News
// switch downloads or clears it. The news server is a loopback listener of the test's own.
public class NewsTests
{
	/// <summary>
	/// Binding to port 0 makes the system choose an unused port; the probe is stopped at once so
	/// the HttpListener can take the port, or, in the offline case, nothing listens on it.
	/// </summary>
	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// A news server that answers every request with `reply`, on a free loopback port.
	sealed class NewsServer : System.IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";

		public string Reply;

		public NewsServer(string reply)
		{
			Reply = reply;
			listener.Prefixes.Add(Url);
			listener.Start();
			// The thread answers one request at a time with Reply as it is then, so a test can
			// change it between downloads; Stop in Dispose makes GetContext throw, which ends the
			// loop.
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						byte[] body = Encoding.UTF8.GetBytes(Reply);
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
				}
				catch (HttpListenerException) { }
				catch (System.ObjectDisposedException) { }
			}).Start();
		}

		public void Dispose() { listener.Stop(); }
	}

	static string NewsFor(string reply)
	{
		using (var server = new NewsServer(reply))
		{
			// Toggle1 saved as 1 has the news switch on at launch.
			Game.StartWithSaved("Toggle1", 1, server.Url + "news.txt");
			Game.Run("wait 2");
		}
		return FoosballGUI.instance.newsText;
	}

	[Fact]
	public void TheNewsIsShownKeptAndItsLinkOpenedFromThePopup()
	{
		Assert.Equal("Cup final tonight", NewsFor("Cup final tonight|http://news.test/cup"));
		Assert.Equal("Cup final tonight", PlayerPrefs.GetString("News"));
		Assert.Equal("http://news.test/cup", PlayerPrefs.GetString("NewsLink"));
		string log = Game.Run("show", "click NewsBox", "wait 0.02", "show");
		Assert.Contains("Button NewsBox \"Cup final tonight\"", log);
		Assert.Contains("DrawTexture Popup_Open", log);
		Assert.Contains("Button StartButton \" \" at 89,90 size 256x50 alpha 1 disabled", log);
		Assert.Contains("open: http://news.test/cup", Game.Run("click yesButton"));
	}

	[Fact]
	public void EachFailedReplyGivesItsOwnText()
	{
		// A first part other than Error gives the generic failure with trailing newlines, Error
		// gives the text after the bar, and a reply with no bar gives the try-again text.
		Assert.Equal("Downloading News Failed.\n\n\n\n\n", NewsFor("x|nothing today"));
		Assert.Equal("Server under repair", NewsFor("Error|Server under repair"));
		Assert.Equal("Downloading News Failed\nPlease try again later!", NewsFor("<html><body>Not here</body></html>"));
		// A port with no listener makes the connection fail, which must give the offline text.
		Game.StartWithSaved("Toggle1", 1, "http://127.0.0.1:" + FreePort() + "/news.txt");
		Game.Run("wait 0.5");
		Assert.Equal("No News, you're offline...\n\n\n\n\n", FoosballGUI.instance.newsText);
	}

	[Fact]
	public void TheNewsSwitchClearsAndDownloadsTheNews()
	{
		using (var server = new NewsServer("Cup final tonight|http://news.test/cup"))
		{
			Game.Start(news: server.Url + "news.txt");
			Game.Run("wait 2");
			Assert.Equal(FoosballGUI.instance.newsTextIfOffline, FoosballGUI.instance.newsText);
			// onOffSlider#0 is the News switch: 1 saves Toggle1 and downloads, 0 deletes the key
			// and shows newsTextIfOffline again.
			Game.Run("click SettingsButton", "wait 1", "set onOffSlider#0 1");
			Game.RunUntil(() => PlayerPrefs.HasKey("Toggle1"));
			Game.Run("set onOffSlider#0 0");
			Game.RunUntil(() => !PlayerPrefs.HasKey("Toggle1"));
			Assert.Equal(FoosballGUI.instance.newsTextIfOffline, FoosballGUI.instance.newsText);
			// The new reply proves the switch downloads anew rather than reusing the earlier text.
			server.Reply = "Cup final won|http://news.test/won";
			Game.Run("set onOffSlider#0 1");
			Game.RunUntil(() => PlayerPrefs.HasKey("Toggle1"));
			Assert.Equal("Cup final won", FoosballGUI.instance.newsText);
		}
	}
}
