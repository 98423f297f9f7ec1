/*
 * Drives the quest selection menu: it handles clicks on quest boxes, star icons, page arrows and
 * the start, store and back buttons, and plays the reward and star animations. Update raycasts
 * each mouse click and sends it to a handler such as SelectQuest, SelectStar or SwitchQuestPage.
 * Those handlers change the selection or page and then call UpdateVisuals, which redraws padlocks,
 * colours, stars and the selection frame from saved progress. The selected chapter and quest are
 * kept in P31Prefs, and the page index and tutorial flag in PlayerPrefs, so they survive scene
 * loads. Static flags such as FromQuestScene, RewardGiven and QuestCompleted carry the outcome of
 * a quest back into Start, which then jumps straight to the quest menu and plays the reward
 * sequence.
 */
using com.ootii.Messages;
using P31RestKit;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Quest
{
    public class QuestSelectionScreen : MonoBehaviour
    {
		/// <summary>
		/// Preference keys under which the current selection is stored, so the menu reopens on the
		/// same quest after a quest scene reloads it.
		/// </summary>
		private const string SELECTED_CHAPTER_KEY = "QuestMenuSelectedChapter";
		private const string SELECTED_QUEST_KEY = "QuestMenuSelectedQuest";

        [SerializeField]
        private GameObject[] _storeObjects;
        public AudioClip soundToPlay;
        public Color QuestBoxUnselectColor = new Color(1f, 1f, 1f);
        public Color QuestNumberUnselectColor = new Color(1f, 0.89f, 0.42f);
        public Color QuestBoxSelectColor = new Color(0.98f, 1f, 0f);
        public Color QuestNumberSelectColor = new Color(1f, 0.89f, 0f);
        public Color StarEmptyColor = new Color(0.15f, 0.05f, 0.03f);
        public Color StarGetFadeToColor = new Color(0.94f, 1f, 0.18f);
        public Color QuestMenuButtonLockedColor = new Color(0.5f, 0.5f, 0.5f);
        public Collider ButtonToChapterMenu;
        public Collider QuestStartButton;
        public Collider QuestStoreButton;
        public GameObject QuestStartButtonPressed;
        public UISprite QuestSelection;
        public UISprite StarSelection;
        public UISprite StarGetEffect;
        public UICustomLocalizeOnFixed StarDescription;
        public UISprite[] Stars = new UISprite[3];
        public UISprite QuestMenuButtonGlow;
        public UISprite QuestMenuButton;
        public GameObject QuestMenuLockedLabelToDisplay;
        public float RewardBoxMoveAnimationTime = 1f;
        public float RewardBoxMoveAnimationSpeed = 3f;
        public float RewardBoxScaleSpeedSpeedlines = 3f;
        public float RewardBoxScaleSpeedStars = 2f;
        public float StarGetFadeSpeed = 3f;
        /// <summary>
        /// Index into Stars of the star whose description is shown; -1 means no star is picked, and
        /// UpdateVisuals then hides StarSelection.
        /// </summary>
        private int _selectedStar = -1;

        public UIPanel PanelToHideOnQuestScreen;
        public UIPanel[] QuestPages;
        public UISprite QuestPageForward;
        public UISprite QuestPageBack;
        public GameObject RewardBox;
        public UISprite RewardBoxSpeedlines;
        public UISprite RewardBoxStars;
        public AnimationCurve RewardBoxCurve;
        public AnimationCurve RewardBoxStarSparkleCurve;
        public AnimationCurve RewardBoxSpeedlinesCurve;
        public AudioClip RewardBoxSoundGetItem;
		public GameObject QuestSuccessObject;
		public GameObject QuestFailedObject;
		/// <summary>
		/// Read by Start when returning from a quest scene: true shows QuestSuccessObject and is
		/// reset, false shows QuestFailedObject.
		/// </summary>
		public static bool QuestCompleted = false;

        /// <summary>
        /// Filled in Start: the end scales are the authored scales and the start scales are 20% of
        /// them, so the sparkle sprites grow from a fifth of their size.
        /// </summary>
        private Vector3 startScaleSpeedlines;
        private Vector3 startScaleStars;
        private Vector3 EndScaleSpeedlines;
        private Vector3 EndScaleStars;
        /// <summary>
        /// Filled in Start: the end position is where the reward box sits in the scene, and the
        /// start position is 4 units below it, where the box waits off view between animations.
        /// </summary>
        private Vector3 _rewardBoxStartLocalPos;
        private Vector3 _rewardBoxEndLocalPos;
        /// <summary>
        /// Which element of QuestPages is visible; it is saved to PlayerPrefs when a quest starts
        /// and restored in Start.
        /// </summary>
        private int _currentQuestPageIndex;
        /// <summary>
        /// Set while a page cross-fade runs so that SwitchQuestPage ignores further clicks until
        /// the new page has fully faded in.
        /// </summary>
        private bool _isSwitchingPages;
        /// <summary>
        /// When set before this scene starts, Start clears it, skips the camera transition to the
        /// quest menu and shows the quest result.
        /// </summary>
        public static bool FromQuestScene;
		public static bool FromDefeatScreen;
        public AudioClip StarSound;
        /// <summary>
        /// Reward to animate the next time Start runs after a quest scene; Start clears it once
        /// DisplayQuestReward has been called.
        /// </summary>
        public static QuestReward RewardGiven;
        public UISprite RewardBoxItem;
        public UILabel ItemRewardNameLabel;
        public UILabel GemsRewardedCountLabel;

		/// <summary>
		/// Stored as an int preference with -1 when nothing is saved; together with SelectedQuest
		/// it identifies the quest passed to QuestDefinition.Get.
		/// </summary>
		public static int SelectedChapter
		{
			get
			{
				return P31Prefs.getInt(SELECTED_CHAPTER_KEY, -1);
			}
			set
			{
				P31Prefs.setInt(SELECTED_CHAPTER_KEY, value);
			}
		}

		public static int SelectedQuest
		{
			get
			{
				return P31Prefs.getInt(SELECTED_QUEST_KEY, -1);
			}
			set
			{
				P31Prefs.setInt(SELECTED_QUEST_KEY, value);
			}
		}

		/// <summary>
		/// Reading it looks the quest up from the two stored indices. Writing null stores -1 for
		/// both, and any other value stores its Chapter and QuestIndex.
		/// </summary>
		public static QuestDefinition.Definition SelectedQuestDefinition
		{
			get
			{
				return QuestDefinition.Get(SelectedChapter, SelectedQuest);
			}
			set
			{
				if (value == null)
				{
					SelectedChapter = -1;
					SelectedQuest = -1;
				}
				else
				{
					SelectedChapter = value.Chapter;
					SelectedQuest = value.QuestIndex;
				}
			}
		}

        /// <summary>
        /// Fills the gem count and the item label, and sizes the item sprite by reward type: 190
        /// wide for item rewards, 266 for equipment, whose name comes from the item database. A
        /// null reward shows nothing.
        /// </summary>
        private void DisplayQuestReward(QuestReward reward)
        {
            if (reward != null)
            {
                GemsRewardedCountLabel.text = reward.GemsAwarded + " Gems";

				if (reward is QuestRewardItem)
				{
					ItemRewardNameLabel.text = "Potion";
					RewardBoxItem.width = 190;
				}

				else if (reward is QuestRewardEquipment) 
				{
					string equipItemName = (reward as QuestRewardEquipment).RewardedItem;
					ItemDatabase.ItemData target = LevelScript.ItemDatabase.Get (equipItemName);
					ItemRewardNameLabel.text = target.Name;
					RewardBoxItem.width = 266;
				}

                // Star effects run first, and the reward box only starts once all gained stars
                // have been animated, through the callback.
                StartCoroutine(AnimateStarGetEffect(reward, () => {
                    StartCoroutine(AnimateQuestRewardBox(reward.IconName));
                }));
            }
        }

        /// <summary>
        /// Moves the main camera in a straight line from where it stands at the start to the target
        /// over transitionTime seconds, using elapsed time over total time as the lerp fraction.
        /// </summary>
        private IEnumerator MoveCameraTo(Vector3 to, float transitionTime)
        {
            Vector3 currentPosition = Camera.main.transform.position;
            
            float timer = 0;
            
            while (timer < transitionTime)
            {
                Camera.main.transform.position = Vector3.Lerp(currentPosition, to, timer / transitionTime);
                
                timer += Time.deltaTime;
                
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        /// <summary>
        /// Moves the camera at a fixed speed along the direction fixed at the start, stopping once
        /// all three axes are within one unit of the target.
        /// </summary>
        private IEnumerator PanCamera(Vector3 to, float transitionSpeed)
        {
            float buffer = 1f;

            Vector3 currentPosition = Camera.main.transform.position;
            Vector3 direction = (to - currentPosition).normalized;

            // Loop through the coroutine in Update until the movement is complete.
            while (true)
            {
                // Move towards the destination. Exit the loop when the camera is close enough.
                Camera.main.transform.Translate(direction * Time.deltaTime * transitionSpeed);
                // Each axis must be within the buffer on its own, so the camera stops inside a 2
                // by 2 by 2 cube around the target rather than a sphere.
                if (Mathf.Abs(Camera.main.transform.position.x - to.x) < buffer)
                    if (Mathf.Abs(Camera.main.transform.position.y - to.y) < buffer)
                        if (Mathf.Abs(Camera.main.transform.position.z - to.z) < buffer)
                            break;
                
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
        
        private IEnumerator FadePanelToAlpha(UIPanel panelToChangeAlpha, float newAlpha)
        {
            return FadePanelToAlpha(panelToChangeAlpha, newAlpha, null);
        }

        /// <summary>
        /// Fades a panel to newAlpha over about a quarter of a second, since t grows by four per
        /// second; at 60 fps that is about 15 frames. It then invokes the callback, which
        /// SwitchQuestPage uses to chain two fades.
        /// </summary>
        private IEnumerator FadePanelToAlpha(UIPanel panelToChangeAlpha, float newAlpha, Action callback)
        {
            float origAlpha = panelToChangeAlpha.alpha;
            // if target is invisible, enable colliders first so that it can be hovered. 
            if (origAlpha == 0f) {
                Collider[] childColliders = panelToChangeAlpha.GetComponentsInChildren<Collider>();
                foreach (Collider col in childColliders)
                    col.enabled = true;

            }
            float t = 0f;
            while (t < 1f)
            {
                // Yielding before the first step means the fade starts on the next frame.
                // Mathf.Lerp clamps t, so the last step lands exactly on newAlpha even when t
                // passes 1.
                yield return null;
                t += Time.deltaTime * 4f;
                panelToChangeAlpha.alpha = Mathf.Clamp01(Mathf.Lerp(origAlpha, newAlpha, t));
            }
            // if target is invisible when done, disable colliders after so that it can't be hovered. 
            if (panelToChangeAlpha.alpha == 0f) {
                Collider[] childColliders = panelToChangeAlpha.GetComponentsInChildren<Collider>();
                foreach (Collider col in childColliders)
                    col.enabled = false;
            }
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Plays the effect for each gained star one after another in the order Star2, Star0,
        /// Star1, waiting for each to finish, then runs the callback even when no star was gained.
        /// </summary>
        private IEnumerator AnimateStarGetEffect(QuestReward reward, Action callback)
        {
            if (reward.StarsGained.Contains(QuestProgress.Star2))
            {
                yield return StartCoroutine(StarGetFadeEffect(2));
            }
            if (reward.StarsGained.Contains(QuestProgress.Star0))
            {
                yield return StartCoroutine(StarGetFadeEffect(0));
            }
            if (reward.StarsGained.Contains(QuestProgress.Star1))
            {
                yield return StartCoroutine(StarGetFadeEffect(1));
            }
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Moves the glow sprite onto the star, then fades the glow in while tinting the star
        /// toward StarGetFadeToColor, and fades it out while tinting toward white. Each phase takes
        /// about 1/StarGetFadeSpeed seconds, which is about 0.33 s at the default of 3.
        /// </summary>
        private IEnumerator StarGetFadeEffect(int index)
        {
            RewardBox.GetComponent<AudioSource>().PlayOneShot(StarSound);
            StarGetEffect.transform.position = Stars[index].transform.position;
            float t = 0f;
            while (t < 1f)
            {
                StarGetEffect.color = new Color(StarGetEffect.color.r, StarGetEffect.color.g, StarGetEffect.color.b, t);
                // Lerping from the star's current colour, not its original one, makes the tint
                // speed up as t grows.
                Stars[index].color = Color.Lerp(Stars[index].color, StarGetFadeToColor, t);
                yield return null;
                t += Time.deltaTime * StarGetFadeSpeed;
            }
            t = 0f;
            while (t < 1f)
            {
                StarGetEffect.color = new Color(StarGetEffect.color.r, StarGetEffect.color.g, StarGetEffect.color.b, (1f - t));
                Stars[index].color = Color.Lerp(Stars[index].color, Color.white, (1f - t));
                yield return null;
                t += Time.deltaTime * StarGetFadeSpeed;
            }
        }

        /// <summary>
        /// Animates the reward icon in four stages: it rises from the start to the end position
        /// along RewardBoxCurve, the speedlines and stars grow and fade in over one second, they
        /// fade out over about a third of a second, and after a half-second pause the box drops
        /// back along the same curve.
        /// </summary>
        private IEnumerator AnimateQuestRewardBox(string itemName)
        {
            // An empty icon name means the reward has no item to show, so none of the box
            // animation runs.
            if (itemName == string.Empty)
            {
                yield break;
            }
            RewardBoxItem.spriteName = itemName;
            RewardBoxItem.MakePixelPerfect();
            RewardBoxStars.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, 0f);
            RewardBoxSpeedlines.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, 0f);
            float t = 0f;
            while (t < RewardBoxMoveAnimationTime)
            {
                // With the defaults, t runs to a RewardBoxMoveAnimationTime of 1 at a speed of 3
                // per second, so the rise takes about a third of a second.
                RewardBox.transform.localPosition = _rewardBoxStartLocalPos + (_rewardBoxEndLocalPos - _rewardBoxStartLocalPos) * RewardBoxCurve.Evaluate(t);
                yield return null;
                t += Time.deltaTime * RewardBoxMoveAnimationSpeed;
            }

            RewardBox.GetComponent<AudioSource>().PlayOneShot(RewardBoxSoundGetItem);
            t = 0f;
            while (t < 1f)
            {
                RewardBoxSpeedlines.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, t);
                RewardBoxStars.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, t);
                // The curve inputs are t scaled by the per-sprite speeds, 3 and 2 by default, so
                // each sprite reaches the end of its curve before the one-second phase is over.
                RewardBoxSpeedlines.transform.localScale = startScaleSpeedlines + (EndScaleSpeedlines - startScaleSpeedlines) * RewardBoxSpeedlinesCurve.Evaluate(t * RewardBoxScaleSpeedSpeedlines);
                RewardBoxStars.transform.localScale = startScaleStars + (EndScaleStars - startScaleStars) * RewardBoxStarSparkleCurve.Evaluate(t * RewardBoxScaleSpeedStars);
                yield return null;
                t += Time.deltaTime * 1f;
            }
            t = 1f;
            // Counts alpha down from 1 at three units per second, and the two lines after the loop
            // force alpha to exactly 0 because t can stop below zero.
            while (t > 0f)
            {
                RewardBoxSpeedlines.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, t);
                RewardBoxStars.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, t);
                yield return null;
                t -= 3f * Time.deltaTime;
            }
            RewardBoxSpeedlines.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, 0f);
            RewardBoxStars.color = new Color(RewardBoxStars.color.r, RewardBoxStars.color.g, RewardBoxStars.color.b, 0f);
            yield return new WaitForSeconds(0.5f);
            t = 0f;
            while (t < 1f)
            {
                RewardBox.transform.localPosition = _rewardBoxEndLocalPos + (_rewardBoxStartLocalPos - _rewardBoxEndLocalPos) * RewardBoxCurve.Evaluate(t);
                yield return null;
                t += Time.deltaTime * 1f;
            }
        }

        /// <summary>
        /// Static so that EnableQuestMenuBlink can set it without an instance; clearing it makes
        /// BlinkQuestMenuButton leave its loop and fade the glow out.
        /// </summary>
        private static bool _blinkQuestMenu = false;
        /// <summary>
        /// While the flag is set, the glow alpha follows sin(t)/4 + 0.25. Because t wraps into the
        /// range from 0 to π, the sine stays non-negative, so alpha cycles between 0.25 and 0.5
        /// about every 1.57 s. The glow then fades at one unit per second.
        /// </summary>
        private IEnumerator BlinkQuestMenuButton()
        {
            float t = Mathf.PI;
            while (_blinkQuestMenu)
            {
                yield return null;
                t += Time.deltaTime * 2;
                QuestMenuButtonGlow.alpha = (Mathf.Sin(t) / 4) + 0.25f;
                // The phase starts at π, so the first frame lands just past π and gives slightly
                // under 0.25; the wrap then brings t near 0 and the upper half-wave repeats.
                t %= Mathf.PI;
            }
            while (QuestMenuButtonGlow.alpha > 0)
            {
                yield return null;
                QuestMenuButtonGlow.alpha -= Time.deltaTime;
            }
        }

        public AudioClip AudioQuestButtonClicked;
        public AudioClip AudioQuestPageButtonClicked;
        public AudioClip AudioQuestStarClicked;
        public AudioClip AudioQuestButtonOrBackClicked;
        /// <summary>
        /// Only sets the flag; the blink starts the next time UpdateVisuals runs.
        /// </summary>
        public static void EnableQuestMenuBlink()
        {
            _blinkQuestMenu = true;
        }

        public void ToQuestScreenClicked()
        {
			// In the editor, holding left shift while clicking marks chapter 1 as completed before
			// the unlock check.
			if (Application.isEditor && Input.GetKey(KeyCode.LeftShift))
			{
				ChainProgress.ChapterCompleted(1);
			}
            if (!ChainProgress.IsUnlocked(1, 0))
            {
                // The label is shown only if it is hidden, so repeated clicks while it is visible
                // do not queue extra timers; it hides itself after 3 seconds.
                if (!QuestMenuLockedLabelToDisplay.activeSelf)
                {
                    // if quest menu is locked, display text when clicked on QuestMenuButton.
                    QuestMenuLockedLabelToDisplay.SetActive(true);
                    LAHelpers.ExecuteIn(3f, () => QuestMenuLockedLabelToDisplay.SetActive(false));
                }
                
                return;
            }
            
            // Fades out the chapter panel, tells the camera animator to move to the quest menu and
            // stops the quest menu button blinking.
            NGUITools.PlaySound(AudioQuestButtonOrBackClicked, 0.25f);
            StartCoroutine(FadePanelToAlpha(PanelToHideOnQuestScreen, 0f));
            Camera.main.GetComponent<Animator>().SetBool("ToQuestMenu", true);
			_blinkQuestMenu = false;

            NGUITools.PlaySound(AudioQuestButtonOrBackClicked, 0.25f);
        }

        /// <summary>
        /// Reverses ToQuestScreenClicked: it fades the chapter panel back in and clears the
        /// animator flag so the camera returns.
        /// </summary>
        public void ToChapterScreenClicked()
        {
            NGUITools.PlaySound(AudioQuestButtonOrBackClicked, 0.25f);
            StartCoroutine(FadePanelToAlpha(PanelToHideOnQuestScreen, 1f));
            Camera.main.GetComponent<Animator>().SetBool("ToQuestMenu", false);
        }

        /// <summary>
        /// Grows the pressed-button sprite from its current z scale to newScale, fades it to
        /// transparent, and resets and hides it. It then re-enables the start button's collider and
        /// loads the selected quest's scene after 0.2 s. With the arguments StartQuestClicked
        /// passes, that is about 0.3 + 0.8 + 0.2 = 1.3 s.
        /// </summary>
        public static IEnumerator QuestStartVisualEffect(GameObject buttonPressed, Collider oldButton, float newScale, float timeForScaling, float timeForFading)
        {
            float timerScale = 0;
            float timerFade = 0;

            // Only the z component is read, and it is then applied to all three axes, so the
            // sprite is assumed to be scaled uniformly.
            float oldScale = buttonPressed.GetComponent<Transform>().localScale.z;
            float oldAlpha = buttonPressed.GetComponent<UISprite>().alpha;

            while (timerScale < timeForScaling)
            {
                buttonPressed.GetComponent<Transform>().localScale = Vector3.one * Mathf.Lerp(oldScale, newScale, timerScale / timeForScaling);
                timerScale += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            while (timerFade < timeForFading)
            {
                buttonPressed.GetComponent<UISprite>().alpha = Mathf.Lerp(oldAlpha, 0.0f, timerFade / timeForFading);
                timerFade += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
            // Restoring alpha and scale after hiding the sprite leaves it ready to be shown again
            // on the next press.
            buttonPressed.SetActive(false);
            buttonPressed.GetComponent<Transform>().localScale = Vector3.one * newScale;
            buttonPressed.GetComponent<UISprite>().alpha = 1.0f;

            // Undoes the collider disable done in StartQuestClicked, which blocks repeated clicks
            // while the effect plays.
            oldButton.GetComponent<BoxCollider>().enabled = true;


            yield return new WaitForSeconds(0.2f);
            // The level script is cast to the chapter selection type; the scene name is read from
            // the saved selection when the effect ends, not when the button is pressed.
            ChapterSelectionMenuLevelScript levelScript = InstancedMonoBehaviour<LevelScript>.Instance as ChapterSelectionMenuLevelScript;
            levelScript.LoadLevel(SelectedQuestDefinition.QuestScene);
        }
        
        /// <summary>
        /// Needs a quest scene on the current selection. It saves level data through the player
        /// inventory, then disables the button and starts the press effect, which later loads the
        /// scene. Without a pressed-button object, only the save happens.
        /// </summary>
        public void StartQuestClicked()
        {
            if (SelectedQuestDefinition.QuestScene != null)
            {
				InstancedMonoBehaviour<PlayerInventory>.Instance.SaveLevelData();
                if (QuestStartButtonPressed != null)
                {

                    QuestStartButton.GetComponent<BoxCollider>().enabled = false;
                    QuestStartButtonPressed.SetActive(true);

                    if (soundToPlay != null)
                    {
                        NGUITools.PlaySound(soundToPlay, 0.25f);
                    }
                    StartCoroutine(QuestStartVisualEffect(QuestStartButtonPressed, QuestStartButton, 1.2f, 0.3f, 0.8f));

                    // continued in function QuestStartVisualEffect();
                }
            }
            else
            {
                Debug.LogError("Quest not found");
            }
        }

        /// <summary>
        /// Changes the page by deltaPage only when the result stays within QuestPages. From page 0,
        /// +1 fades page 0 out and then page 1 in, while -1 gives -1 and is ignored.
        /// </summary>
        private void SwitchQuestPage(int deltaPage)
        {
            if (_isSwitchingPages)
            {
                return;
            }
            int targetPage = deltaPage + _currentQuestPageIndex;
            if (targetPage >= 0 && targetPage <QuestPages.Length)
            {
                _isSwitchingPages = true;
                NGUITools.PlaySound(AudioQuestPageButtonClicked, 0.25f);
                StartCoroutine(FadePanelToAlpha(QuestPages[_currentQuestPageIndex], 0f,
                    () => StartCoroutine(FadePanelToAlpha(QuestPages[targetPage], 1f,
                    () => _isSwitchingPages = false))));
                // The index is updated at once, before the fades finish; the lambda holds
                // targetPage, so it still fades in the right page.
                _currentQuestPageIndex = targetPage;
            }
        }

        /// <summary>
        /// Ignores quests that ChainProgress reports as locked; an unlocked quest becomes the
        /// stored selection and the whole screen is redrawn.
        /// </summary>
        private void SelectQuest(QuestDefinition quest)
        {
            if (quest == null)
            {
                return;
            }
            else if (!ChainProgress.IsUnlocked(quest.Quest.Chapter, quest.Quest.QuestIndex))
            {
                return;
            }
			// This writes both indices to P31Prefs through the SelectedQuestDefinition setter.
			SelectedQuestDefinition = quest.Quest;
            UpdateVisuals();
            NGUITools.PlaySound(AudioQuestButtonClicked, 0.25f);
        }

        /// <summary>
        /// Records the clicked star index; UpdateVisuals moves the selection marker to it and shows
        /// its description.
        /// </summary>
        private void SelectStar(int star)
        {
            _selectedStar = star;
            NGUITools.PlaySound(AudioQuestStarClicked, 0.25f);
            UpdateVisuals();
        }

        /// <summary>
        /// Rebuilds the screen state from the stored selection and ChainProgress, so it can be
        /// called again after any change. It handles the selection frame and start button, the
        /// party membership of two characters, the padlock and colours of every quest box, the
        /// earned stars and the star description.
        /// </summary>
        private void UpdateVisuals()
        {
            if (_blinkQuestMenu)
            {
                StartCoroutine(BlinkQuestMenuButton());
            }

			if (SelectedQuestDefinition != null)
			{
				// The selection frame is re-parented under the quest box's first child sprite and
				// centred on it. If no sprite is found, the method logs an error and stops, which
				// leaves the rest of the screen unchanged.
				UISprite rect = SelectedQuestDefinition.ScriptObject.GetComponentInChildren<UISprite>();
				if (rect == null)
                {
					Debug.LogError("Tried to put quest selection box on quest box, but no box sprite was found!");
                    return;
                }
                QuestSelection.transform.SetParent(rect.gameObject.transform);
                // Informs NGUI that the sprite has a new parent; changing the transform alone does
                // not do this.
                QuestSelection.ParentHasChanged();
                QuestSelection.transform.localPosition = Vector3.zero;
                QuestSelection.enabled = true;
				QuestStartButton.gameObject.SetActive(true);
            }
            else
            {
				QuestStartButton.gameObject.SetActive(false);
                QuestSelection.enabled = false;
            }
            

            // Mya joins the party once chapter 3 is unlocked and is removed again while it is
            // locked; Ixvanix follows the same rule for chapter 4.
            if (ChainProgress.IsUnlocked(3, 0) && InstancedMonoBehaviour<PlayerTeam>.Instance.Mya != null)
            {
                // show the Mya char
                if (InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.IsNotInParty)
                {
                    InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.IsNotInParty = false;
                }
            }
            else if(!ChainProgress.IsUnlocked(3, 0) && InstancedMonoBehaviour<PlayerTeam>.Instance.Mya != null)
            {
                // hide the Mya char
                if (!InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.IsNotInParty)
                {
                    InstancedMonoBehaviour<PlayerTeam>.Instance.Mya.IsNotInParty = true;
                }
            }

            if (ChainProgress.IsUnlocked(4, 0) && InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix != null)
            {
                // show the Ixvanix char
                if (InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.IsNotInParty)
                {
                    InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.IsNotInParty = false;
                }
            }
            else if(!ChainProgress.IsUnlocked(4, 0) && InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix != null)
            {
                // hide the Ixvanix char
                if(!InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.IsNotInParty)
                {
                    InstancedMonoBehaviour<PlayerTeam>.Instance.Ixvanix.IsNotInParty = true;
                }
            }

            // Finds each quest box by its QuestDefinition component among this object's children,
            // and looks up the Padlock, Label and Sprite children by name.
            foreach (QuestDefinition quest in gameObject.GetComponentsInChildren<QuestDefinition>())
			{
				if (ChainProgress.IsUnlocked(quest.Quest.Chapter, quest.Quest.QuestIndex))
				{
					quest.transform.FindChild("Padlock").GetComponent<UISprite>().enabled = false;
					if (SelectedQuestDefinition == quest.Quest)
					{
						quest.transform.FindChild("Label").GetComponent<UILabel>().color = QuestNumberSelectColor;
						quest.transform.FindChild("Sprite").GetComponent<UISprite>().color = QuestBoxSelectColor;
					}
					else
					{
						quest.transform.FindChild("Label").GetComponent<UILabel>().color = QuestNumberUnselectColor;
						quest.transform.FindChild("Sprite").GetComponent<UISprite>().color = QuestBoxUnselectColor;
					}
				}
				else
				{
					
					quest.transform.FindChild("Padlock").GetComponent<UISprite>().enabled = true;
					// Locked boxes use the unselected colours scaled by 0.63, which darkens them.
					// For example, the number colour (1, 0.89, 0.42) becomes about (0.63, 0.56,
					// 0.26).
					quest.transform.FindChild("Label").GetComponent<UILabel>().color = QuestNumberUnselectColor*0.63f;
					quest.transform.FindChild("Sprite").GetComponent<UISprite>().color = QuestBoxUnselectColor*0.63f;
				}
            }

            // Star slot i shows white when saved progress for the selected quest contains the star
            // ChainProgress maps to i; otherwise it shows StarEmptyColor, and all slots show it
            // when nothing is selected.
            for (int i = 0; i < Stars.Length; i++)
            {
                bool show = false;
                if (SelectedQuestDefinition != null)
                {
                    QuestProgress starType = ChainProgress.GetStarFromInt(i);
                    show = ChainProgress.GetProgress(SelectedQuestDefinition.Chapter, SelectedQuestDefinition.QuestIndex).Contains(starType);
                }
                Stars[i].color = show ? Color.white : StarEmptyColor;
            }
            if (_selectedStar < 0 || SelectedQuestDefinition == null)
            {
                StarSelection.enabled = false;
            }
            else
            {
                StarSelection.enabled = true;
                StarSelection.transform.position = Stars[_selectedStar].transform.position;
                // The description localisation key is built from the selected quest's condition
                // for that star slot.
                StarDescription.ChangeKey("QuestStarDescription_" + SelectedQuestDefinition.StarConditions[_selectedStar]);
                StarDescription.Index = 0;
            }
            
        }

        private bool _alreadyChecked;
        /// <summary>
        /// Restores saved state and sets up the screen. The quest menu button is greyed out when
        /// chapter 1 is locked, and all pages except the saved one start hidden with their
        /// colliders off. The reward box is moved off view and the animation endpoints are
        /// recorded. When returning from a quest or from the defeat screen, it jumps straight to
        /// the quest menu.
        /// </summary>
        void Start()
        {
			_alreadyChecked = false;
            UpdateVisuals();
            // PlayerPrefs.GetInt returns 0 when the key is missing, which counts as the tutorial
            // not yet shown.
            HasDisplayedTutorial = PlayerPrefs.GetInt("TutoQuest");
            if (!ChainProgress.IsUnlocked(1, 0))
            {
                QuestMenuButton.GetComponent<UISprite>().color = QuestMenuButtonLockedColor;
                QuestMenuButton.GetComponent<UIButton>().hover = QuestMenuButtonLockedColor;
                QuestMenuButton.GetComponent<UIButton>().pressed = QuestMenuButtonLockedColor;
                QuestMenuButton.GetComponent<UIButton>().defaultColor = QuestMenuButtonLockedColor;

            }
            _currentQuestPageIndex = PlayerPrefs.GetInt("currentQuestPageIndex");
            Debug.Log("test load current page : " + _currentQuestPageIndex);
            // Hidden pages also lose their colliders, matching what FadePanelToAlpha does at alpha
            // 0, so their buttons cannot be hit.
            for (int i = 0; i < QuestPages.Length; i++)
            {
                if (i != _currentQuestPageIndex)
                {
                    QuestPages[i].alpha = 0f;
                    Collider[] childColliders = QuestPages[i].GetComponentsInChildren<Collider>();
                    foreach (Collider col in childColliders) { 
                        col.enabled = false;
                    }
                            
                }
            }
            // Must run before any reward animation, since AnimateQuestRewardBox moves between
            // these two positions.
            _rewardBoxEndLocalPos = RewardBox.transform.localPosition;
            RewardBox.transform.localPosition += Vector3.down * 4f;
            _rewardBoxStartLocalPos = RewardBox.transform.localPosition;
            startScaleSpeedlines = RewardBoxSpeedlines.transform.localScale * .2f;
            startScaleStars = RewardBoxStars.transform.localScale * .2f;
            EndScaleSpeedlines = RewardBoxSpeedlines.transform.localScale;
            EndScaleStars = RewardBoxStars.transform.localScale;
            if (FromQuestScene)
            {
                FromQuestScene = false;
                PanelToHideOnQuestScreen.alpha = 0f;
                // InstantTransition lets the animator reach the quest menu at once instead of
                // playing the camera move.
                Camera.main.GetComponent<Animator>().SetBool("InstantTransition", true);
                Camera.main.GetComponent<Animator>().SetBool("ToQuestMenu", true);
                if (RewardGiven != null)
                {
                    DisplayQuestReward(RewardGiven);
                    RewardGiven = null;
                }
				// A false QuestCompleted shows the failure object, so the flag must be set to true
				// before this scene loads for a success to be shown.
				if (QuestCompleted) {
					QuestSuccessObject.SetActive (true);
					QuestCompleted = false;
				} else {
					QuestFailedObject.SetActive (true);
				}
            }
			// Returning from the defeat screen goes straight to the quest menu the same way, but
			// shows no reward or result object.
			if (FromDefeatScreen)
			{
				FromDefeatScreen = false;
				PanelToHideOnQuestScreen.alpha = 0f;
				Camera.main.GetComponent<Animator>().SetBool("InstantTransition", true);
				Camera.main.GetComponent<Animator>().SetBool("ToQuestMenu", true);
			}
        }

        private int HasDisplayedTutorial = 0;

        /// <summary>
        /// Starts the quest tutorial once, then turns each left click into a single screen action.
        /// The hit collider is compared in turn with the back, start, store and page buttons, then
        /// with any object tagged as a quest button, and last with the star sprites.
        /// </summary>
        void Update()
        {
            // _alreadyChecked stops a new tutorial starting on every frame during the 3 seconds
            // before RunQuestTutorial saves the flag.
            if(ChainProgress.IsUnlocked(1, 0) && HasDisplayedTutorial == 0 && !_alreadyChecked)
            {
                _alreadyChecked = true;
                StartCoroutine(RunQuestTutorial());
            }
            

            //Test
            if (Input.GetKeyDown(KeyCode.Q))
            {
                StartCoroutine(AnimateQuestRewardBox("potion_green"));
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                StartCoroutine(AnimateQuestRewardBox("portrait_small_potion_green_all"));
            }

			if (GameMenu.Instance.AnyMenuDisplayed)
			{
				// To prevent pushing buttons while menu is open.
				return;
			}

            Camera cam = Camera.main;
            RaycastHit hit;
            // The ray from the mouse position is cast only 100 units; colliders beyond that
            // distance are not hit.
            if (Input.GetMouseButtonDown(0))
            {
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 100f))
                {
                    if (hit.collider == ButtonToChapterMenu)
                    {
                        ToChapterScreenClicked();
                    }
                    else if (hit.collider == QuestStartButton)
                    {
						// The current page is saved before the quest starts, so that Start can
						// show the same page when the menu scene loads again.
						if (SelectedQuestDefinition != null) {
							PlayerPrefs.SetInt ("currentQuestPageIndex", _currentQuestPageIndex);
							PlayerPrefs.Save ();
							StartQuestClicked ();

						}
                    }
                    else if (hit.collider == QuestStoreButton)
					{
						InstancedMonoBehaviour<StoreUIState>.Instance.OpenStoreUI();

						foreach (var go in _storeObjects)
						{
						}
                    }
                    else if (hit.collider == QuestPageForward.GetComponent<Collider>())
                    {
                        SwitchQuestPage(1);
                    }
                    else if (hit.collider == QuestPageBack.GetComponent<Collider>())
                    {
                        SwitchQuestPage(-1);
                    }
                    else if (hit.collider.tag == "QuestUIButton")
                    {
                        // get name of quest
                        QuestDefinition quest = hit.collider.transform.parent.GetComponent<QuestDefinition>();
                        // A quest button collider sits on a child of the quest box, so the
                        // QuestDefinition is read from its parent.
                        if (quest != null)
                        {
                            SelectQuest(quest);

                        }
                        
                    }
                    else
                    {
                        // When none of the named buttons is hit, the collider's sprite is compared
                        // with each star. A collider without a UISprite matches none, and the
                        // click does nothing.
                        for (int i = 0; i < Stars.Length; i++)
                        { 
                            if (hit.collider.GetComponent<UISprite>() == Stars[i])
                            {
                                SelectStar(i);
                            }
                        }
                            
                    }
                }
            }
        }

        /// <summary>
        /// Waits 1 s, opens the quest menu as if the button had been clicked, waits 2 s more and
        /// starts the tutorial entry. It then stores 1 under TutoQuest so that the tutorial does
        /// not run again in later sessions.
        /// </summary>
        private IEnumerator RunQuestTutorial()
        {
            yield return new WaitForSeconds(1f);
            ToQuestScreenClicked();
            yield return new WaitForSeconds(2f);
            InstancedMonoBehaviour<TutorialBox>.Instance.StartTutorialEntry("StoreAndQuest");
            HasDisplayedTutorial = 1;
            PlayerPrefs.SetInt("TutoQuest", HasDisplayedTutorial);
            PlayerPrefs.Save();
        }
    }
}
