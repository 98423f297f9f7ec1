/*
 * Shows Nate's hit points in a panel while ShowBars is set. Each shown frame it copies the current
 * and maximum hit points and the name into labels. It also eases the bar width toward the
 * hit-point fraction of 165 and eases the color by threshold. When hidden, it only fades the panel
 * out, five times faster than it fades in.
 */
using UnityEngine;

public class MiniGameHealthBar : MonoBehaviour
{
	public UISprite HealthBar;
	public UILabel Name;
	public UILabel CurHealth;
	public UILabel MaxHealth;
	public UIPanel Panel;
	public bool ShowBars = false;
	
	private static readonly Color HealthyColor = new Color(0f/255f, 171f/255f, 29f/255f);
	private static readonly Color MedColor = new Color(171f/255f, 171f/255f, 0f/255f);
	private static Color HurtColor = new Color(171f/255f, 0f/255f, 0f/255f);
	
	private PlayerCharacter NatePlayer;
	
	// Use this for initialization
	void Start () {
		NatePlayer = FindObjectOfType<PlayerTeam>().Nate;
	}
	
	// Update is called once per frame
	void Update () {
		if(!ShowBars){
			Panel.alpha = Mathf.Lerp(Panel.alpha, 0f, Time.deltaTime * 10f);
		}else{
			Panel.alpha = Mathf.Lerp(Panel.alpha, 1f, Time.deltaTime * 2f);
			CurHealth.text = NatePlayer.Hitpoints.ToString();
			MaxHealth.text = NatePlayer.MaxHitpoints.ToString();
			Name.text = NatePlayer.Name;
			// Example: 30 of 100 hit points give 0.3, a target width of 49.5, and yellow, since
			// 0.3 is above 0.15 but at most 0.4.
			float percentage = (float)NatePlayer.Hitpoints / (float)NatePlayer.MaxHitpoints;
			// The int cast truncates the eased width each frame.
			HealthBar.width = (int)Mathf.Lerp(HealthBar.width, percentage * 165f, Time.deltaTime * 10f);
			if(percentage <= 0.15f){
				HealthBar.color = Color.Lerp(HealthBar.color, HurtColor, Time.deltaTime * 2f);
			}else if(percentage <= 0.4f){
				HealthBar.color = Color.Lerp(HealthBar.color, MedColor, Time.deltaTime * 2f);
			}else{
				HealthBar.color = Color.Lerp(HealthBar.color, HealthyColor, Time.deltaTime * 2f);
			}
		}
	}
	
	public void Initialize(){
		HealthBar.color = HealthyColor;
	}
}
