using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A road tile. waylist is the road in order: [0] the tile behind the car, [1] the car's tile, [2] the
/// next one. dswaylist holds passed tiles while they fall away.
/// </summary>
public class Way : MonoBehaviour
{
  internal static List<Transform> waylist = new List<Transform>();
  internal static List<Transform> dswaylist = new List<Transform>();
  // The road always holds this many tiles.
  const int wayNum = 20;

  public static Transform CreateWay(Vector3 position)
  {
    GameObject way = Instantiate(ResManager.way);
    way.transform.position = position;
    way.AddComponent<Way>();
    waylist.Add(way.transform);
    return way.transform;
  }

  void Start()
  {
    // The first tile lays the rest of the road; later tiles find it full.
    while (waylist.Count < wayNum)
    {
      AddWay();
    }
  }

  void Update()
  {
    // When the car reaches waylist[2], the tile behind it drops and one is added at the end.
    Vector3 car = Player.instance.transform.position;
    if (waylist[2] == transform && System.Math.Abs(car.x - transform.position.x) <= 0.5f && System.Math.Abs(car.z - transform.position.z) <= 0.5f)
    {
      Transform passed = waylist[0];
      waylist.RemoveAt(0);
      dswaylist.Add(passed);
      passed.GetComponent<Way>().StartCoroutine("IEFall");
      GameController.instance.restartpos = new Vector3(waylist[0].position.x, car.y, waylist[0].position.z);
      AddWay();
    }
  }

  static void AddWay()
  {
    // Each tile is one step forward or left of the last; one in four carries a coin or a boost.
    Transform last = waylist[waylist.Count - 1];
    Transform way = CreateWay(last.position + (Random.Range(0, 2) == 0 ? Vector3.forward : Vector3.left));
    if (Random.Range(0, 4) == 0)
    {
      Award.CreateAward(way);
    }
  }

  IEnumerator IEFall()
  {
    while (transform.position.y > -10)
    {
      transform.position -= Vector3.up * Time.deltaTime * 10;
      yield return 0;
    }
    dswaylist.Remove(transform);
    Destroy(gameObject);
  }
}
