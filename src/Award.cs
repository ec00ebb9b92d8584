/*
 * Spawns a collectible above a given parent, spins it, and when the player touches it applies its
 * effect and plays a rise-and-shrink animation. Type 0 is a coin and type 1 is a boost. Coins are
 * reused through AwardMemoryPool, while boosts are always freshly instantiated and destroyed
 * afterwards. The odds of a boost are 1 in GameController.speedupindex. That value is reset to 25
 * whenever a boost is spawned or collected, and each coin picked up outside a boost lowers it
 * toward 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Award : MonoBehaviour
{
  internal int awardNum;

  void Start()
  {

  }

  void Update()
  {
    // Spins 30 degrees per second about the vertical axis.
    transform.eulerAngles += Vector3.up * Time.deltaTime * 30;
  }

  public static void CreateAward(Transform parent)
  {
    Award awardscript;
    GameObject award;
    int awardnum;
    // Random.Range with ints excludes the maximum, so at the reset value 25 the chance is 1 in 25,
    // and at the floor of 10 it is 1 in 10.
    if (GameController.instance.score >= 30 && Random.Range(0, GameController.instance.speedupindex) == 0)
    {
      awardnum = 1;
      GameController.instance.speedupindex = 25;
      award = Instantiate(ResManager.award[awardnum]);
      awardscript = award.AddComponent<Award>();
    }
    else
    {
      awardnum = 0;
      // A pooled coin comes back with its collider off and its scale at or below zero from
      // IEDestroy, so the shared setup below re-enables and rescales it.
      if (AwardMemoryPool.instance.OutMemoryPool(out awardscript))
      {
        award = awardscript.gameObject;
      }
      else
      {
        award = Instantiate(ResManager.award[awardnum]);
        awardscript = award.AddComponent<Award>();
      }
    }
    award.GetComponent<CapsuleCollider>().enabled = true;
    award.name = "Award";
    award.transform.parent = parent;
    award.transform.localScale = Vector3.one * 0.8f;
    awardscript.awardNum = awardnum;
    // Position is set after parenting so the award sits 1.7 units above the parent in world space.
    award.transform.position = parent.position + Vector3.up * 1.7f;
  }

  void OnTriggerEnter(Collider collision)
  {
    if (collision.tag == "Player")
    {
      switch (awardNum)
      {
        case 0:
          GameController.instance.score += 2;
          GameController.instance.goldNum++;
          if (Player.instance.speedUpTime > 0)
          {
            // Counts coins collected while a boost is running.
            GameController.instance.speedUpGoldNum++;
          }
          Score.CreateScore(transform.position);
          SourceController.instance.audiosource.PlayOneShot(SourceController.instance.getGold);
          // Coins lower speedupindex only outside a boost and stop at 10, e.g. 11 becomes 10 and
          // 10 stays 10.
          if (GameController.instance.speedupindex > 10 && Player.instance.speedUpTime <= 0)
          {
            GameController.instance.speedupindex--;
          }
          break;
        case 1:
          Player.instance.speedUpTime = 5;
          GameController.instance.gasoline++;
          GameController.instance.speedupindex = 25;
          SourceController.instance.audiosource.PlayOneShot(SourceController.instance.speedUp);
          break;
      }
      StartCoroutine("IEDestroy");
    }
  }

  IEnumerator IEDestroy()
  {
    // Turning off the collider first keeps a second trigger from applying the effect again during
    // the animation.
    GetComponent<CapsuleCollider>().enabled = false;
    float riseSpeed = 5;
    while (true)
    {
      transform.position += Vector3.up * Time.deltaTime * riseSpeed;
      // riseSpeed drops 0.2 per frame, so the rise slows and reverses after 25 frames. Shrinking
      // starts only once riseSpeed is negative.
      riseSpeed -= 0.2f;
      transform.eulerAngles += Vector3.up * 10;
      if (riseSpeed < 0)
      {
        transform.localScale -= Vector3.one * Time.deltaTime * 3;
      }
      if (transform.localScale.x <= 0)
      {
        // Only coins go back to the pool; boosts are destroyed.
        if (awardNum == 0)
        {
          AwardMemoryPool.instance.InMemoryPool(this);
        }
        else
        {
          Destroy(gameObject);
        }
        break;
      }

      yield return 0;
    }
  }
}
