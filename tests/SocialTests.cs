// The social job: share a panel, follow rewards, a push reward, the one-time news panel and the feedback form.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SocialTests : GameTest
	{
		[Fact]
		public void SharingFollowingAPushRewardTheNewsAndTheFeedbackFormWork()
		{
			// FreePort asks the OS for a free loopback port, so the listener below does not clash
			// with a fixed port that is already in use.
			int port = FreePort();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// The continuation closes the response so the game's web request can finish, then
			// returns only the query string of the first request, which the assertion below
			// compares.
			var received = listener.GetContextAsync().ContinueWith(t => { t.Result.Response.Close(); return t.Result.Request.Url.Query; });
			// The host map sends the feedback form's request to the local listener instead of the
			// survey host; finally clears it again so later tests are not redirected.
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST_MAP", "survey.example=127.0.0.1:" + port);
			try
			{
				// Twitter is clicked twice on purpose: the checks after the try block expect two
				// Twitter OpenURL lines but only one gem popup.
				Play(SocialScenes.Scene, "pref isFirstLoad 1", "wait 2", "click NewsPanel/GotIt", "wait 1",
					"click ComicPanel1", "wait 0.5", "click ShareCanvas/ShareButton", "click Twitter", "click Twitter", "click Facebook");
				// The push payload's inner JSON string carries 25 gems, and that is the whole gem
				// balance the test expects at the end.
				Pushwoosh.Instance.ReceivePushForHost("{\"aps\":{\"alert\":\"Gems!\"},\"u\":\"{\\\"gs\\\":25}\"}");
				InputScript.Parse(new[] { "wait 1.5", "tap", "wait 1.5", "tap", "wait 1",
					"click FeedbackForm/Star4", "click FeedbackForm/Windows", "click FeedbackForm/SteamYes",
					"click FeedbackForm/Price2", "click FeedbackForm/SubmitButton" }).Play();
				// Wait gives up after five seconds and returns false, so a form that never submits
				// fails the test instead of blocking it.
				Assert.True(received.Wait(5000));
				// The query is compared as one string, so the order of its fields and their
				// escaping must match exactly.
				Assert.Equal("?&rating=4&tablet=iPad%20Air&phone=Pixel%207&desktop=Windows,&steam=Yes&price=$2.99&comment=Love%20the%20comic%20panels", received.Result);
			}
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_WWW_HOST_MAP", null);
				listener.Close();
			}
			Assert.StartsWith("Nate found the horn! #lapp #lightapprentice Play for free: http://play.example | ", NativeShare.LastShareForHost);
			Assert.EndsWith("shareImage.png | http://play.example/share", NativeShare.LastShareForHost);
			Assert.Equal(2, Log.Count(l => l == "[engine] OpenURL https://twitter.com/examplegame"));
			Assert.True(Logged("[engine] OpenURL https://www.facebook.com/examplegame"));
			// Exactly one gem popup despite two Twitter clicks shows that the follow reward is
			// paid once.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<UIPanel>(), p => p.name == "JewelPopup(Clone)");
			Assert.Equal(1, PlayerPrefs.GetInt("TwitterFollow"));
			Assert.Equal(25, Soomla.Store.StoreInventory.GetItemBalance("currency_gem"));
			Assert.False(GameObject.Find("PushRewardGUI"));
			Assert.False(GameObject.Find("NewsPanel"));

			// A second run of the scene without the first-load pref checks that the news panel
			// stays closed.
			Play(SocialScenes.Scene, "wait 2");
			Assert.False(GameObject.Find("NewsPanel"));
		}

		[Fact]
		public void AMissingShareImageSharesNothing()
		{
			EngineHost.LoadScene(SocialScenes.Scene);
			// Pointing the share event at a panel name with no image makes the lookup under
			// SharePanels/Chapter 1 fail.
			UnityEngine.Object.FindObjectOfType<ShareComicEvent>().SharePanelName = "P9";
			// Clearing the last share first means a null afterwards can only come from this click.
			NativeShare.LastShareForHost = null;
			InputScript.Parse(new[] { "click ComicPanel1", "wait 0.5", "click ShareCanvas/ShareButton" }).Play();
			Assert.True(Logged("Share panel not found: SharePanels/Chapter 1/P9"));
			Assert.Null(NativeShare.LastShareForHost);
		}

		[Fact]
		public void TheDevelopersTestKeyGivesNoGemsInAReleaseBuild()
		{
			// Key M is the developers' test key; in a release build it must leave the gem balance
			// at 0.
			Play(SocialScenes.Scene, "key M", "wait 0.5");
			Assert.Equal(0, Soomla.Store.StoreInventory.GetItemBalance("currency_gem"));
		}

		static int FreePort()
		{
			// Port 0 lets the OS choose the port; it is read from LocalEndpoint and then released
			// for the HttpListener to bind.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
