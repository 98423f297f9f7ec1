/*
 * Holds the gem store and item store panels, sizes the canvas to the screen, and reports whether
 * either panel is showing. Opening shows only the item store, and closing also saves the equipment
 * inventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUIState : InstancedMonoBehaviour<StoreUIState>
{
	public GemStoreUI GemStoreUI;

	public ItemStoreUI ItemStoreUI;

	private CanvasScaler _scaler;

	private RectTransform _canvasRectTransform;

	public float _baseHeight = 280f;

	public bool IsStoreShowing
	{
		get
		{
			return GemStoreUI.gameObject.activeSelf || ItemStoreUI.gameObject.activeSelf;
		}
	}

	private void Start()
	{
		Soomla.CoreSettings.DebugUnityMessages = false;
		_scaler = GetComponent<CanvasScaler>();
		// An 800-pixel-tall screen gives 800 / 280 * 0.7 = 2.0.
		_scaler.scaleFactor = (float)Screen.height / _baseHeight * 0.7f;
		_canvasRectTransform = GetComponent<RectTransform>();
	}

	public void OpenStoreUI()
	{
		GemStoreUI.Close();
		ItemStoreUI.Open();
	}

	public void CloseStoreUI()
	{
		GemStoreUI.Close();
		ItemStoreUI.Close();
		InstancedMonoBehaviour<PlayerInventory>.Instance.EquipmentInventory.Save();
	}
}
