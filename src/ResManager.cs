/*
 * Lazily loads game assets from Resources and caches them in static fields. Each getter loads on
 * first access and returns the same array afterwards. Array sizes fix the counts: 15 car prefabs
 * and 15 shop icons (matching Goods.goodsArray), 5 road materials, 2 award prefabs and 2 mute
 * sprites. Paths are a folder plus the index, so the asset named "3" is entry 3. An index with no
 * asset at its path holds null, because Resources.Load returns null for a missing asset.
 */
using UnityEngine;

public class ResManager
{
	static GameObject[] _player ;
	internal static GameObject[] player
	{
		get
		{
			// The null check doubles as a "not loaded yet" flag, so the folder is read only once.
			if (_player == null)
			{
				_player = new GameObject[15];
				for (int i = 0; i < _player.Length; i++)
				{
					_player[i] = Resources.Load<GameObject>("Simple Vehicle Pack/Prefabs/"+i);
				}
			}
			return _player;
		}
	}
	static Sprite[] _playerIcon;
	internal static Sprite[] playerIcon
	{
		get
		{
			if (_playerIcon == null)
			{
				_playerIcon = new Sprite[15];
				for (int i = 0; i < _playerIcon.Length; i++)
				{
					_playerIcon[i] = Resources.Load<Sprite>("UI/Shop/" + i);
				}
			}
			return _playerIcon;
		}
	}
	static GameObject _way;
	internal static GameObject way
	{

		get
		{ 
			if (_way == null)
			{
				_way = Resources.Load<GameObject>("Way/way");
			}
			return _way;
		}
	}
	
	static Material[] _wayMaterial;
	internal static Material[] wayMaterial
	{
		get
		{
			if (_wayMaterial == null)
			{
				_wayMaterial = new Material[5];
				for (int i = 0; i < _wayMaterial.Length; i++)
				{
					_wayMaterial[i] = Resources.Load<Material>("Way/" + i);
				}
			}
			return _wayMaterial;
		}
	}
	static GameObject[] _award;
	internal static GameObject[] award
	{
		
		get
		{ 
			if (_award == null)
			{
				_award = new GameObject[2];
				for (int i = 0; i < _award.Length; i++)
				{
					_award[i] = Resources.Load<GameObject>("Award/Award" + i);
				}
			}
			return _award;
		}
	}
	
	static GameObject _score;
	internal static GameObject score
	{
		
		get
		{ 
			if (_score == null)
			{
				_score = Resources.Load<GameObject>("Score");
			}
			return _score;
		}
	}
	
	static Sprite[] _mute;
	internal static Sprite[] mute
	{
		get
		{ 
			if (_mute == null)
			{
				// Entry 0 is the sound-on sprite and entry 1 the muted sprite, as used by
				// UIController.Mute.
				_mute = new Sprite[2];
				for (int i = 0; i < _mute.Length; i++)
				{
					_mute[i] = Resources.Load<Sprite>("Mute/" + i);
				}
			}
			return _mute;
		}
	}
}
