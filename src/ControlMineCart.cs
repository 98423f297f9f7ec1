/*
 * Runs a fisherman-and-cart figure as a state machine driven by the Animation component: Fish
 * plays the fishing clip a set number of times, then the figure walks out, waits off screen until
 * the manager reports game over, and walks back in. While not IDLE, Update checks how far the
 * walk-out and walk-in clips have played, scaled by clip speed, and from that swaps the static
 * cart, hook, manager.hookStatic and the two cart objects on or off.
 */
using UnityEngine;

public class ControlMineCart : MonoBehaviour
{
	public GameObject minecartOut;

	public GameObject minecartIn;

	private AnimatorClipInfo animInfo;

	private AnimationClip animClip;

	private bool hideOut = true;

	private bool hideIn = true;

	public int fishingCount = 2;

	private Animation anim;

	public bool IsOutOfRangeOfHook()
	{
		// True once the walk-out clip has played past the time manager.getFrameTime gives for
		// frame 40, multiplied by the clip speed.
		return (this.anim["Cartguy walking out"].time > manager.getFrameTime(anim, 40, "Cartguy walking out") * this.anim["Cartguy walking out"].speed);
	}

	private void OnEnable()
	{
		// Caches the Animation that Update, Fish and WalkBackIn use, then resets to the in-screen
		// pose: static cart and hook shown, both moving carts and the static hook hidden.
		this.anim = base.GetComponent<Animation>();
		this.state = ControlMineCart.FishermanState.WAITINGINSCREEN;
		if (this.staticCart != null)
		{
			this.staticCart.gameObject.SetActive(true);
		}
		this.hook.SetActive(true);
		this.manager.hookStatic.gameObject.SetActive(false);
		this.minecartOut.SetActive(false);
		this.hideOut = true;
		this.minecartIn.SetActive(false);
		this.hideIn = true;
	}

	private void Update()
	{
		if (this.state == ControlMineCart.FishermanState.FISHING)
		{
			if (this.fishingCount > 0)
			{
				if (!this.anim.isPlaying)
				{
					// Each time a clip ends the count drops, and a replay happens only while it
					// stays positive: Fish(3) plays the clip three times.
					this.fishingCount--;
					if (this.fishingCount > 0)
					{
						this.anim.Play("Cartguy fishing");
					}
				}
			}
			else if (!this.manager.isGameOver())
			{
				// Reached on a later frame once the count is zero; during game over the figure
				// stays in FISHING.
				this.state = ControlMineCart.FishermanState.WALKINGOUT;
				this.anim.Play("Cartguy walking out");
			}
		}
		// Idle loops its clip each time it ends and restores the hook, and it skips all the
		// visibility checks below.
		if (this.state == ControlMineCart.FishermanState.IDLE && !this.anim.isPlaying)
		{
			this.manager.hookStatic.gameObject.SetActive(false);
			this.hook.SetActive(true);
			this.anim.Play("fishing idle");
		}
		if (this.state == ControlMineCart.FishermanState.WAITINGOUTSIDESCREEN && this.manager.isGameOver())
		{
			this.WalkBackIn();
		}
		if (this.state != ControlMineCart.FishermanState.IDLE)
		{
			// Past frame 45 of the walk-out, the static cart is hidden and the moving out-cart is
			// shown through the hideOut flag.
			if (this.hideOut && this.anim["Cartguy walking out"].time > manager.getFrameTime(anim, 45, "Cartguy walking out") * this.anim["Cartguy walking out"].speed)
			{
				this.hideOut = false;
				if (this.staticCart != null)
				{
					this.staticCart.gameObject.SetActive(false);
				}
			}
			if (this.hook.activeSelf && this.anim["Cartguy walking out"].time > manager.getFrameTime(anim, 15, "Cartguy walking out") * this.anim["Cartguy walking out"].speed)
			{
				this.manager.hookStatic.gameObject.SetActive(true);
				this.hook.SetActive(false);
			}
			if (this.state == ControlMineCart.FishermanState.WALKINGOUT && !this.anim.isPlaying)
			{
				this.state = ControlMineCart.FishermanState.WAITINGOUTSIDESCREEN;
			}
			if (this.state == ControlMineCart.FishermanState.WALKINGIN && !this.anim.isPlaying)
			{
				this.state = ControlMineCart.FishermanState.WAITINGINSCREEN;
			}
			// Early in the walk-in, the out-cart is hidden and the in-cart shown; clearing hideIn
			// keeps this from running again.
			if (this.hideIn && this.anim.IsPlaying("Cartguy walking in") && this.anim["Cartguy walking in"].time <= 12f * this.anim["Cartguy walking in"].speed)
			{
				this.hideOut = true;
				this.hideIn = false;
			}
			// Past frame 316 the in-cart is hidden and the static cart returns; past frame 331 the
			// hook comes back.
			if (!this.hideIn && this.anim["Cartguy walking in"].time > manager.getFrameTime(anim, 316, "Cartguy walking in") * this.anim["Cartguy walking in"].speed)
			{
				this.hideIn = true;
				if (this.staticCart != null)
				{
					this.staticCart.gameObject.SetActive(true);
				}
			}
			if (!this.hook.activeSelf && this.anim["Cartguy walking in"].time > manager.getFrameTime(anim, 331, "Cartguy walking in") * this.anim["Cartguy walking in"].speed)
			{
				this.manager.hookStatic.gameObject.SetActive(false);
				this.hook.SetActive(true);
			}
			// Each cart object follows the inverse of its flag, and SetActive is called only when
			// the two differ.
			if (this.hideOut)
			{
				if (this.minecartOut.activeSelf)
				{
					this.minecartOut.SetActive(false);
				}
			}
			else if (!this.minecartOut.activeSelf)
			{
				this.minecartOut.SetActive(true);
			}
			if (this.hideIn)
			{
				if (this.minecartIn.activeSelf)
				{
					this.minecartIn.SetActive(false);
				}
			}
			else if (!this.minecartIn.activeSelf)
			{
				this.minecartIn.SetActive(true);
			}
		}
	}

	/// <summary>
	/// During game over no fishing starts and the figure idles.
	/// </summary>
	public void Fish(int numberOfTimes)
	{
		if (!this.manager.isGameOver())
		{
			this.fishingCount = numberOfTimes;
			this.state = ControlMineCart.FishermanState.FISHING;
			this.anim.Play("Cartguy fishing");
		}
		else
		{
			this.state = ControlMineCart.FishermanState.IDLE;
		}
	}

	public void WalkBackIn()
	{
		// Ignored unless the figure is waiting off screen.
		if (this.state == ControlMineCart.FishermanState.WAITINGOUTSIDESCREEN)
		{
			this.anim.Play("Cartguy walking in");
			this.state = ControlMineCart.FishermanState.WALKINGIN;
		}
	}

	public MinigamePikeGameManager manager;

	public Transform staticCart;

	public GameObject hook;

	public ControlMineCart.FishermanState state;

	public enum FishermanState
	{
		FISHING,
		WALKINGOUT,
		WALKINGIN,
		WAITINGINSCREEN,
		WAITINGOUTSIDESCREEN,
		IDLE
	}
}
