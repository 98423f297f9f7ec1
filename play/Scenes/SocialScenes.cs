// Scenes of the social job: a comic panel whose tap slides in the share button, the Twitter and Tumblr
// follow buttons with their jewel popup, a social media button (Facebook), the push reward, the one-time news panel and the feedback form.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Play.SceneKit;

namespace Play
{
	public static class SocialScenes
	{
		/// <summary>
		/// Scene name under which Register hooks BuildSocial into SceneKit.
		/// </summary>
		public const string Scene = "Social";
		/// <summary>
		/// The same constant is used to register the prefab and, in BuildSocial, to load it with
		/// Resources.Load, so the two names stay in step.
		/// </summary>
		public const string JewelPopupPrefab = "JewelPopup";
		/// <summary>
		/// Registered here and loaded again by PushReward through this same constant, so the key
		/// and the load path cannot drift apart.
		/// </summary>
		public const string WrapPartPrefab = "PushWrapPart";

		public static void Register()
		{
			// Register only stores the builders; BuildSocial and the two prefab factories run
			// later, when the scene or prefab is asked for.
			SceneKit.Register(Scene, BuildSocial);
			EngineHost.RegisterPrefab(JewelPopupPrefab, () =>
			{
				var popup = new GameObject("JewelPopup");
				// Alpha 0 makes the NGUI panel start invisible, so the popup shows nothing until
				// its owner fades it in.
				popup.AddComponent<UIPanel>().alpha = 0f;
				popup.AddComponent<UILabel>().text = "Thanks for following us!";
				return popup;
			});
			EngineHost.RegisterPrefab(WrapPartPrefab, () =>
			{
				// Passing RectTransform to the constructor makes the part a uGUI object from the
				// start, before Image is added.
				var part = new GameObject("WrapPart", typeof(RectTransform));
				part.AddComponent<Image>();
				part.AddComponent<Rigidbody2D>();
				part.AddComponent<PushFlickerPart>();
				return part;
			});
		}

		public static void BuildSocial()
		{
			// The NGUI UIButtons that Follow builds only get touches through a UICamera on the
			// scene camera.
			Add<UICamera>(Camera().gameObject);
			Add<ShareManager>(Root("ShareManager"));
			SharePanel();
			// One shared parent is created first so both follow buttons put their jewel popups
			// under the same object.
			var popupParent = Root("PopupParent");
			// Each lambda runs once T is added; it receives the "Jewel" child that Follow made and
			// captures popupParent from this method.
			Follow<TwitterFeatures>("Twitter", new Vector3(-2, -2, 0), popupParent, (t, jewel) => { t.URL = "https://twitter.com/examplegame"; t.Jewel = jewel; t.Parent = popupParent; t.JewelPopup = Resources.Load<GameObject>(JewelPopupPrefab); });
			Follow<TumblrFeatures>("Tumblr", new Vector3(-2, -3.5f, 0), popupParent, (t, jewel) => { t.URL = "http://examplegame.tumblr.com/"; t.Jewel = jewel; t.Parent = popupParent; t.JewelPopup = Resources.Load<GameObject>(JewelPopupPrefab); });
			var facebook = Root("Facebook", new Vector3(-2, -0.5f, 0));
			Box(facebook);
			// _mediaNameTag is private, so it is written through Set by reflection rather than by
			// assignment.
			Add<SocialMediaButton>(facebook, b => Set(b, "_mediaNameTag", "Facebook"));
			Add<PushNotifier>(Root("PushNotifier"));
			PushReward();
			News();
			FeedbackForm();
		}

		/// <summary>A uGUI object under a canvas-scaled parent (100 units a world unit).</summary>
		static GameObject Ui(GameObject parent, string name, Vector3 localPosition)
		{
			var go = new GameObject(name, typeof(RectTransform));
			// worldPositionStays is false, so the next line's position is read in the parent's
			// scaled units: (-150, -300) under a 0.01 canvas lands 1.5 left and 3 down in world
			// units.
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = localPosition;
			return go;
		}

		static GameObject Canvas(string name)
		{
			var go = Root(name);
			go.transform.localScale = Vector3.one * 0.01f;
			return go;
		}

		static Button UiButton(GameObject parent, string name, Vector3 localPosition)
		{
			var go = Ui(parent, name, localPosition);
			Box(go, 100f);
			Add<Image>(go);
			// The Button is returned so callers can hook its onClick or toggle its GameObject.
			return Add<Button>(go);
		}

		/// <summary>A private inspector field, as the scene file sets it.</summary>
		static void Set(object target, string field, object value) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

		/// <summary>Chapter one's panel P1: a tap runs its share event, whose button slides 150 left into view.</summary>
		static void SharePanel()
		{
			var canvas = Canvas("ShareCanvas");
			var button = UiButton(canvas, "ShareButton", new Vector3(-150, -300, 0));
			// The share button starts inactive, so it stays hidden until the share event brings it
			// in.
			button.gameObject.SetActive(false);
			var panel = Root("ComicPanel1", new Vector3(-3.5f, 2, 0));
			Box(panel, 2f);
			// The event lives on a child of the panel; the lambda fills in its fields as it is
			// added, before the button below is wired to it.
			var share = Add<ShareComicEvent>(Child(panel, "ShareComicEvent"), s =>
			{
				s.shareButton = button.gameObject;
				s.ChapterIndex = 1;
				s.SharePanelName = "P1";
				s.message = "Nate found the horn!";
				s.url = "http://play.example/share";
				s.buttonAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
			});
			// A click on the slid-in button goes back to the same event object that showed it.
			button.onClick.AddListener(share.ButtonClicked);
			// The panel's tap handler gets a list holding only this share event.
			Add<ExecuteComicEventOnClick>(panel, e => e.Events = new System.Collections.Generic.List<ComicPanelEvent> { share });
		}

		static void Follow<T>(string name, Vector3 position, GameObject popupParent, System.Action<T, GameObject> set) where T : MonoBehaviour
		{
			var go = Root(name, position);
			Box(go);
			var jewel = Child(go, "Jewel");
			var follow = Add<T>(go, t => set(t, jewel));
			var button = Add<UIButton>(go);
			// SendMessage calls OnTouch on every component of the follow object; T is expected to
			// define OnTouch, since Unity logs an error when no receiver exists.
			EventDelegate.Add(button.onClick, () => follow.SendMessage("OnTouch"));
		}

		static void PushReward()
		{
			var canvas = Canvas("PushRewardCanvas");
			var gui = Ui(canvas, "PushRewardGUI", Vector3.zero);
			Image Img(string n) => Add<Image>(Ui(gui, n, Vector3.zero));
			Text Txt(string n) => Add<Text>(Ui(gui, n, Vector3.zero));
			// A single 1x1 sprite serves as the only part sprite of the push reward.
			var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
			// Every field below is private and set through Set; a misspelt name makes GetField
			// return null and SetValue throw.
			Add<PushRewardGUI>(gui, p =>
			{
				Set(p, "_animCurveBackground", AnimationCurve.Linear(0, 0, 1, 1));
				Set(p, "_partSprites", new[] { sprite });
				Set(p, "_wrapPartPrefab", Resources.Load<GameObject>(WrapPartPrefab));
				Set(p, "_darkPanel", Img("DarkPanel"));
				Set(p, "_ribbonImage", Img("Ribbon"));
				Set(p, "_gemImage", Img("Gem"));
				Set(p, "_backgroundImage", Img("Background"));
				Set(p, "_shineSparkle", Img("ShineSparkle"));
				Set(p, "_gemText", Txt("GemText"));
				Set(p, "_gemTextShadow", Txt("GemTextShadow"));
				Set(p, "_rewardAudio", new AudioClip("gem_reward", 1f));
				// An empty array rather than null, so code looping over the particle systems has
				// nothing to run.
				Set(p, "_pushParticles", new PushGUIParticleSystem[0]);
			});
		}

		static void News()
		{
			var canvas = Canvas("NewsCanvas");
			var news = Ui(canvas, "NewsPanel", Vector3.zero);
			Add<Text>(Ui(news, "Headline", new Vector3(0, 200, 0)), t => t.text = "News: chapter four is out!");
			var portrait = Add<Image>(Ui(news, "Portrait", new Vector3(-300, -400, 0)));
			var gotIt = UiButton(news, "GotIt", new Vector3(0, -200, 0));
			Add<NewsPanel>(news, n =>
			{
				Set(n, "_gotItButton", gotIt);
				Set(n, "_charPortrait", portrait);
				// A linear 0-to-1 curve, so the portrait's spawn runs at an even pace.
				Set(n, "_charSpawnCurve", AnimationCurve.Linear(0, 0, 1, 1));
			});
		}

		/// <summary>The survey: five stars, check boxes writing slots 6 (desktop), 8 (Steam yes/no) and 10 (price), and
		/// "SubmitButton", which the stars and boxes find by name.</summary>
		static void FeedbackForm()
		{
			var form = Root("FeedbackForm", new Vector3(2.5f, 0, 0));
			UILabel Label(string n, string text, Vector3 at)
			{
				var l = Add<UILabel>(Child(form, n, at));
				l.text = text;
				return l;
			}
			// Built before the labels and check boxes, which the SendEmailScript lambda then
			// creates under the form.
			var submit = Child(form, "SubmitButton", new Vector3(0, -3, 0));
			Box(submit, 0.8f);
			var animation = Add<Animation>(submit);
			animation.AddClip(Clip("Submit", 0.5f), "Submit");
			Add<SendEmailScript>(submit, s =>
			{
				s.Comment = Label("Comment", "Love the comic panels", new Vector3(0, -4, 0));
				s.TabletModels = Label("TabletModels", "iPad Air", new Vector3(-1, -4.5f, 0));
				s.PhoneModels = Label("PhoneModels", "Pixel 7", new Vector3(1, -4.5f, 0));
				s.Price = new bool[5];
				// Eleven entries, indices 0 to 10, so the slots 6, 8 and 10 that the check boxes
				// write all exist.
				s.SelectedFormats = new string[11];
				// Every slot starts as an empty string instead of null.
				for (int i = 0; i < s.SelectedFormats.Length; i++) s.SelectedFormats[i] = "";
			});
			for (int i = 1; i <= 5; i++)
			{
				// Stars sit 0.8 apart from x = -2: star 1 at -2, star 5 at 1.2.
				var star = Child(form, "Star" + i, new Vector3(-2 + 0.8f * (i - 1), 2.5f, 0));
				Box(star, 0.7f);
				Add<UISprite>(star);
				// The copy gives each lambda its own rating; capturing i would share one variable
				// across all iterations.
				int rating = i;
				Add<StarScript>(star, s => s.Rating = rating);
			}
			CheckBox(form, "Windows", new Vector3(-2, 1.2f, 0), c => { c.Format = "Windows"; c.None = ""; c.Number = 6; });
			// SteamYes and SteamNo both write slot 8 with OnlyOne and YesNo set; only the Yes or
			// No flag tells them apart.
			CheckBox(form, "SteamYes", new Vector3(-2, 0.2f, 0), c => { c.Format = "Yes"; c.Number = 8; c.OnlyOne = true; c.YesNo = true; c.Yes = true; });
			CheckBox(form, "SteamNo", new Vector3(-1, 0.2f, 0), c => { c.Format = "No"; c.Number = 8; c.OnlyOne = true; c.YesNo = true; c.No = true; });
			for (int i = 0; i < 5; i++)
			{
				int slot = i;
				// Slot 0 gives "$0.99" at x = -2, slot 4 gives "$4.99" at x = 1.2; each box marks
				// its own index in its own Price array.
				CheckBox(form, "Price" + i, new Vector3(-2 + 0.8f * i, -1.2f, 0), c => { c.Format = "$" + slot + ".99"; c.Number = 10; c.OnlyOne = true; c.Price[slot] = true; });
			}
		}

		static void CheckBox(GameObject form, string name, Vector3 at, System.Action<CheckBoxScript> set)
		{
			var go = Child(form, name, at);
			Box(go, 0.7f);
			// "(-)" is the label text every check box starts with.
			Add<UILabel>(go).text = "(-)";
			Add<CheckBoxScript>(go, c =>
			{
				// Both arrays are allocated before set runs, so the price lambda's c.Price[slot]
				// write has a five-entry array to land in.
				c.Price = new bool[5];
				c.PriceChosen = new bool[5];
				set(c);
			});
		}
	}
}
