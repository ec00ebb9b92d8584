using System.Collections.Generic;
using UnityEngine;

public class AwardMemoryPool : MonoBehaviour
{
  List<Award> memoryPoolList = new List<Award>();
  public static AwardMemoryPool instance;
  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    // Deactivating the pool hides every coin parented under it until it is taken out.
    gameObject.SetActive(false);
  }

  public void InMemoryPool(Award award)
  {
    memoryPoolList.Add(award);
    award.transform.parent = transform;
  }

  /// <summary>
  /// Returns false with award null when empty. Otherwise it hands out the oldest coin and unparents
  /// it.
  /// </summary>
  public bool OutMemoryPool(out Award award)
  {
    bool isRight = false;
    award = null;
    if (memoryPoolList.Count != 0)
    {
      award = memoryPoolList[0];
      memoryPoolList[0].transform.parent = null;
      memoryPoolList.RemoveAt(0);
      isRight = true;
    }
    return isRight;
  }
}
