/*
 * Repeats a tap hint over one player character during one challenge. The challenge start and end
 * events turn the hint on and off. While the hint is on, the timer advances on each frame in which
 * the character has actions left, the action wheel is closed, a challenge camera exists and no
 * tutorial box is showing. Every 4 seconds the shared second tap finger is placed at the
 * character's feet and played. Any frame that fails those checks fades the finger and restarts the
 * wait.
 */
using UnityEngine;

public class TapPCHint : MonoBehaviour
{
	public Challenge ChallengeToShowHint;

	public UpdatedCombatChallengeEntity PCToShowHint;

	private float _timer;

	private float _timeBetweenHint = 4f;

	private RectTransform _fingerRect;

	private bool _showHint;

	private void Start()
	{
		InstancedMonoBehaviour<ChallengeObserver>.Instance.Started += delegate(Challenge challenge, bool arg)
		{
			if (challenge == this.ChallengeToShowHint)
			{
				this._showHint = true;
			}
		};
		InstancedMonoBehaviour<ChallengeObserver>.Instance.Ended += delegate(Challenge challenge, ChallengeOutcome arg)
		{
			if (challenge == this.ChallengeToShowHint)
			{
				this._showHint = false;
				InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger2.gameObject.SetActive(false);
			}
		};
	}

	private void Update()
	{
		if (this._showHint)
		{
			if (this.PCToShowHint.ActionsLeft > 0 && InstancedMonoBehaviour<ActionWheel>.Instance.MenuState == "CLOSED" && InstancedMonoBehaviour<ChallengeGUI>.Instance.ChallengeCamera != null && !InstancedMonoBehaviour<TutorialBox>.Instance.Displaying)
			{
				this._timer += Time.deltaTime;
				if (this._timer >= this._timeBetweenHint)
				{
					if (this._fingerRect == null)
					{
						this._fingerRect = InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger2.GetComponent<RectTransform>();
					}
					Vector3 worldPosition = (this.PCToShowHint.FeetSocket == null) ? this.PCToShowHint.transform.position : this.PCToShowHint.FeetSocket.transform.position;
					UIHelper.CenterUIAtWorldPosition(worldPosition, this._fingerRect);
					// Shifts the finger down by half its height, so it sits below the feet point.
					this._fingerRect.anchoredPosition -= new Vector2(0f, UIHelper.GetHeight(this._fingerRect) / 2f);
					base.StartCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger2.ShowTapCoroutine());
					this._timer = 0f;
				}
			}
			else
			{
				InstancedMonoBehaviour<QTEHandler>.Instance.TapFinger2.FadeOut();
				this._timer = 0f;
			}
		}
	}
}
