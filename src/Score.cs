using System.Collections;
using UnityEngine;

/// <summary>
/// The "+2" that a coin leaves behind: it rises, slows, shrinks away as a collected award does, and
/// is destroyed.
/// </summary>
public class Score : MonoBehaviour
{
  public static void CreateScore(Vector3 position)
  {
    GameObject score = Instantiate(ResManager.score);
    score.transform.position = position;
    score.AddComponent<Score>();
  }

  void Start()
  {
    StartCoroutine("IEDestroy");
  }

  IEnumerator IEDestroy()
  {
    float riseSpeed = 5;
    while (transform.localScale.x > 0)
    {
      transform.position += Vector3.up * Time.deltaTime * riseSpeed;
      riseSpeed -= 0.2f;
      if (riseSpeed < 0)
      {
        transform.localScale -= Vector3.one * Time.deltaTime * 3;
      }
      yield return 0;
    }
    Destroy(gameObject);
  }
}
