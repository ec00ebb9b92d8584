/*
 * Runs a shop of 15 car slots, each a button on a child of UIController.shopGrid. loadShop
 * attaches a Goods to each child, gives it an index and price, and restores its owned and selected
 * flags from PlayerPrefs keys "canUse"+index and "isInUse"+index. Clicking a slot buys it if there
 * is enough gold, then selects it. Selecting a slot clears every other slot and swaps the "Car"
 * child under Player.instance for that slot's prefab. loadShop therefore needs the grid's children
 * and Player.instance to exist first.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Goods : MonoBehaviour
{
	/// <summary>
	/// Fixed at 15 slots to match the 15 prefabs and icons in ResManager; index i is the car
	/// number.
	/// </summary>
	internal static Goods[] goodsArray = new Goods[15];

	internal int myNum;
	internal int myPrice;
	bool _canUse;
	bool _isInUse;

	internal bool canUse
	{
		set
		{
			// The icon is refreshed on both branches. Only true is saved to PlayerPrefs, so an
			// owned car stays owned across runs.
			transform.FindChild("Icon").GetComponent<Image>().sprite = ResManager.playerIcon[myNum];
			if (value)
			{
				transform.FindChild("Icon").GetComponent<Image>().color = Color.white;
				transform.FindChild("Price").gameObject.SetActive(false);
				PlayerPrefs.SetInt("canUse" + myNum, 1);
			}
			else
			{
				transform.FindChild("Icon").GetComponent<Image>().color = new Color(0, 0, 0, 0.6156863f);
				transform.FindChild("Price").FindChild("Text").GetComponent<Text>().text = myPrice.ToString();
			}
			_canUse = value;
		}
		get
		{
			return _canUse;
		}
	}

	internal bool isInUse
	{
		set
		{

			if (value)
			{
				// Clears every other slot through its own setter, so each one also hides its
				// marker and saves 0. This keeps at most one slot selected.
				for (int i = 0; i < goodsArray.Length; i++)
				{
					if (i != myNum)
					{
						goodsArray[i].isInUse = false;
					}
				}
				transform.FindChild("IsInUse").gameObject.SetActive(true);
				GameController.playerNum = myNum;
				Destroy(Player.instance.transform.FindChild("Car").gameObject);

				
				GameObject car = Instantiate(ResManager.player[myNum]);
				car.transform.parent = Player.instance.transform;
				car.transform.localPosition = Vector3.zero;
				car.transform.localEulerAngles = Vector3.zero;
				car.transform.localScale = Vector3.one * 0.1f;//缩放
				car.transform.name = "Car";

				PlayerPrefs.SetInt("isInUse" + myNum, 1);
			}
			else
			{
				transform.FindChild("IsInUse").gameObject.SetActive(false);
				PlayerPrefs.SetInt("isInUse" + myNum, 0);
			}
			_isInUse = value;
		}
		get { return _isInUse; }
	}


	private void Awake()
	{
		//添加点击事件
		GetComponent<Button>().onClick.AddListener(() =>
		{
			ChangePlayer();
		});
	}
	void Start()
	{

	}

	internal static void loadShop()
	{
		for (int i = 0; i < goodsArray.Length; i++)
		{
			// Every slot is created before any flag is set, because setting isInUse to true walks
			// the whole array.
			goodsArray[i] = UIController.instance.shopGrid.GetChild(i).gameObject.AddComponent<Goods>();
			goodsArray[i].name = i.ToString();
		}
		for (int i = 0; i < goodsArray.Length; i++)
		{
			goodsArray[i].myNum = i;
			// Integer division groups slots in threes: slots 0–2 cost 100, 3–5 cost 200, up to 500
			// for slots 12–14.
			goodsArray[i].myPrice = (i / 3 +1) * 100;

			if (PlayerPrefs.GetInt("canUse" + i) == 1)
			{
				goodsArray[i].canUse = true;
			}
			else
			{
				goodsArray[i].canUse = false;
			}

			if (PlayerPrefs.GetInt("isInUse" + i) == 1)
			{
				goodsArray[i].isInUse = true;
			}
			else
			{
				goodsArray[i].isInUse = false;
			}
		}

		for (int i = 0; i < goodsArray.Length; i++)
		{
			if (goodsArray[i].canUse)
				GameController.instance.carNum++;
		}

		// No owned car means a fresh save, so slot 0 is granted and selected for free.
		if (GameController.instance.carNum == 0)
		{
			goodsArray[0].canUse = true;
			goodsArray[0].isInUse = true;
		}

	}

	void ChangePlayer()
	{
		if (canUse)
		{
			isInUse = true;
		}
		else
		{
			// With too little gold the click does nothing.
			if (GameController.instance.goldNum >= myPrice)
			{
				GameController.instance.goldNum -= myPrice;
				GameController.instance.TidyGold();
				canUse = true;
				GameController.instance.carNum++;
				isInUse = true;
			}
		}
	}
}
