// The journal job: an entry unlocked in the level data is opened from the drop-down and saved as read.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test writes JournalEntries through a pref line before the scene loads, then OpenPeople
	/// opens the journal and its category list.
	/// </summary>
	public class JournalTests : GameTest
	{
		/// <summary>
		/// The waits let the drop-down and then the category list open before the next click.
		/// </summary>
		static readonly string[] OpenPeople = { "wait 0.5", "click JournalDropDownMenu/JournalButton", "wait 1", "click Buttons/CategoryButton(Clone)", "wait 1.5" };
		const string EntryButton = "click EntryList/EntryButton(Clone)/Button";

		/// <summary>
		/// Buttons that are inactive in the hierarchy are left out, so only the buttons on screen
		/// are counted.
		/// </summary>
		static JournalEntryButton[] ShownButtons() =>
			Object.FindObjectsOfType<JournalEntryButton>().Where(b => b.gameObject.activeInHierarchy).ToArray();

		[Fact]
		public void TappingAnUnlockedEntryShowsItAndTheLevelSavesItRead()
		{
			// Prepend puts the pref line first so it is applied before the load, and Append adds
			// the tap on the entry.
			Play("Journal", OpenPeople.Prepend("pref JournalEntries [\"nate01\"]").Append(EntryButton).Append("wait 0.5").ToArray());
			var shown = ShownButtons();
			Assert.Single(shown);
			Assert.Equal("nate01", shown[0].entry.entryID);
			// ReadSPrite marks an unread entry, so it is off once the entry has been opened.
			Assert.False(shown[0].ReadSPrite.enabled);
			Assert.Equal("Nate", Journal.Instance.entryTitle.text);
			Assert.Equal("A boy with a big imagination.", Journal.Instance.blurbText.text);

			// Closing the journal and going on to the next part is expected to save the entry with
			// a trailing "!", which marks it as read.
			InputScript.Parse(new[] { "click JournalGUI/Close", "wait 1", "click LevelScript/NextPart" }).Play();
			Assert.Equal(new[] { "nate01!" }, PlayerPrefsX.GetStringArray("JournalEntries"));
		}

		[Fact]
		public void ADragOnAnEntryButtonDoesNotOpenIt()
		{
			// A drag from the button to the title must not open the entry: the marker stays on,
			// the entry stays unread and the title stays empty.
			Play("Journal", OpenPeople.Prepend("pref JournalEntries [\"nate01\"]").Append("drag EntryList/EntryButton(Clone)/Button JournalGUI/Title").ToArray());
			var button = ShownButtons().Single();
			Assert.True(button.ReadSPrite.enabled);
			Assert.False(button.entry.Read);
			Assert.Equal("", Journal.Instance.entryTitle.text);
		}

		[Fact]
		public void SavedEntriesLoadUnlockedAndAMarkedOneAsRead()
		{
			// "nate01!" loads as already read, so its marker is off, while "tlob01" loads unread
			// with its marker on.
			Play("Journal", OpenPeople.Prepend("pref JournalEntries [\"nate01!\",\"tlob01\"]").ToArray());
			var markers = ShownButtons().ToDictionary(b => b.entry.entryID, b => b.ReadSPrite.enabled);
			Assert.Equal(2, markers.Count);
			Assert.False(markers["nate01"]);
			Assert.True(markers["tlob01"]);
			Assert.Contains(ShownButtons(), b => b.buttonLabel.text == "Tlob");
		}
	}
}
